/*
 * Models item inventories in two shapes over one entry type that carries an _id, an ItemDefID and
 * a stack count. BagData_Item keeps a growable list. Its additions top up partly filled stacks of
 * the same ItemDefID before appending new ones, and TestAddItem works out the same result as
 * copies without touching the list. Its deletions either drain stacks by ItemDefID or act on one
 * position. BagDataConst_Item keeps a fixed array in which null marks an empty slot. Both merge
 * incoming data by _id, copying field values into the stored entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Common
{
    /// <summary>
    /// Entry type for both bags: updates match on _id, stacking and counting group on ItemDefID,
    /// and CurStack is the count held in the entry.
    /// </summary>
    public class ItemDataBase
    {
        public int _id = 0;
        public int ItemDefID = 0;
        public int CurStack = 0;

        /// <summary>
        /// Copies the three values into this object rather than replacing it, so any reference to
        /// the stored entry sees them; a null source leaves it unchanged.
        /// </summary>
        public void Copy(ItemDataBase curItemData)
        {
            if (curItemData == null)
                return;

            _id = curItemData._id;
            ItemDefID = curItemData.ItemDefID;
            CurStack = curItemData.CurStack;
        }
    }

    /// <summary>
    /// Growable bag; MaxNum is read only by CanDoSomething, and entries created here get _id 0, so
    /// several entries can share that _id.
    /// </summary>
    public class BagData_Item<T_ItemDataBase> where T_ItemDataBase : ItemDataBase, new()
    {
        public int MaxNum = 0;
        public List<T_ItemDataBase> items = new List<T_ItemDataBase>();

        public BagData_Item()
        { }
        public BagData_Item(int num)
        {
            MaxNum = num;
        }

        /// <summary>
        /// True if any non-null entry has the given ItemDefID, whatever its stack.
        /// </summary>
        public bool IsHave(int ItemDefID)
        {
            foreach (T_ItemDataBase Item in items)
            {
                if (Item == null)
                    continue;

                if (ItemDefID == Item.ItemDefID)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Matches on _id, not on config type; null slots are skipped.
        /// </summary>
        public bool IsHaveByID(int ItemID)
        {
            foreach (T_ItemDataBase Item in items)
            {
                if (Item == null)
                    continue;

                if (ItemID == Item._id)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Sums CurStack over every entry with the ItemDefID: stacks 4 and 6 give 10, and no match
        /// gives 0.
        /// </summary>
        public int GetItemNum(int ItemDefID)
        {
            int num = 0;
            foreach (T_ItemDataBase Item in items)
            {
                if (ItemDefID == Item.ItemDefID)
                {
                    num += Item.CurStack;
                }
            }
            return num;
        }

        /// <summary>
        /// True while Count is at most MaxNum, so a bag holding exactly MaxNum entries still
        /// passes, as does an empty bag with the default MaxNum of 0.
        /// </summary>
        public bool CanDoSomething()
        {
            return items.Count <= MaxNum;
        }

        /// <summary>
        /// Fills partly filled stacks of the ItemDefID in list order, then appends full stacks of
        /// MaxStack and a last remainder. With MaxStack 10, existing stacks 7 and 10, and 15 added:
        /// the 7 takes 3, the full 10 is skipped, then new stacks of 10 and 2 are appended. MaxNum
        /// is not consulted, and adding 0 changes nothing.
        /// </summary>
        public void AddItem(int ItemDefID, int ItemNum, int MaxStack)
        {
            int OtherItemNum = ItemNum;

            foreach (T_ItemDataBase curItem in items)
            {
                if (curItem.ItemDefID == ItemDefID && curItem.CurStack < MaxStack)
                {
                    int SubNum = MaxStack - curItem.CurStack;
                    if (OtherItemNum > SubNum)
                    {
                        curItem.CurStack = MaxStack;
                        OtherItemNum -= SubNum;
                    }
                    else
                    {
                        curItem.CurStack += OtherItemNum;
                        OtherItemNum = 0;
                    }
                }

                // Checked after every entry, so later stacks are left untouched once the amount is
                // used up.
                if (OtherItemNum <= 0)
                    return;
            }

            while (OtherItemNum > 0)
            {
                if (OtherItemNum >= MaxStack)
                {
                    OtherItemNum -= MaxStack;
                    T_ItemDataBase newItem = new T_ItemDataBase();
                    newItem._id = 0;
                    newItem.ItemDefID = ItemDefID;
                    newItem.CurStack = MaxStack;
                    items.Add(newItem);
                }
                else
                {
                    T_ItemDataBase newItem = new T_ItemDataBase();
                    newItem._id = 0;
                    newItem.ItemDefID = ItemDefID;
                    newItem.CurStack = OtherItemNum;
                    items.Add(newItem);
                    OtherItemNum = 0;
                }
            }
        }

        /// <summary>
        /// Runs the AddItem allocation but leaves items unchanged and appends results to newItems,
        /// which is not cleared first. Each stack it would fill becomes a new object carrying that
        /// entry's _id and the resulting count, and each fresh stack becomes an object with _id 0.
        /// In the AddItem example, newItems gets the first stack's _id with 10, then 0 with 10,
        /// then 0 with 2.
        /// </summary>
        public bool TestAddItem(int ItemDefID, int ItemNum, int MaxStack, List<T_ItemDataBase> newItems)
        {
            int OtherItemNum = ItemNum;

            foreach (T_ItemDataBase curItem in items)
            {
                if (curItem.ItemDefID == ItemDefID && curItem.CurStack < MaxStack)
                {
                    int SubNum = MaxStack - curItem.CurStack;

                    T_ItemDataBase newItem = new T_ItemDataBase();
                    newItem._id = curItem._id;
                    newItem.ItemDefID = curItem.ItemDefID;

                    if (OtherItemNum > SubNum)
                    {
                        newItem.CurStack = MaxStack;
                        OtherItemNum -= SubNum;
                    }
                    else
                    {
                        newItem.CurStack = curItem.CurStack + OtherItemNum;
                        OtherItemNum = 0;
                    }
                    newItems.Add(newItem);
                }

                if (OtherItemNum <= 0)
                    return true;
            }

            while (OtherItemNum > 0)
            {
                if (OtherItemNum >= MaxStack)
                {
                    OtherItemNum -= MaxStack;
                    T_ItemDataBase newItem = new T_ItemDataBase();
                    newItem._id = 0;
                    newItem.ItemDefID = ItemDefID;
                    newItem.CurStack = MaxStack;
                    newItems.Add(newItem);
                }
                else
                {
                    T_ItemDataBase newItem = new T_ItemDataBase();
                    newItem._id = 0;
                    newItem.ItemDefID = ItemDefID;
                    newItem.CurStack = OtherItemNum;
                    newItems.Add(newItem);
                    OtherItemNum = 0;
                }
            }

            if (OtherItemNum > 0)
            {
                newItems.Clear();
                return false;
            }

            return true;
        }

        /// <summary>
        /// Removes DelStack units of an ItemDefID across entries, or nothing: it totals the
        /// matching stacks first and deducts only when the total covers DelStack, otherwise
        /// returning false.
        /// </summary>
        public bool DelItemByCode(int DefId, int DelStack)
        {
            int CurItemCount = DelStack;

            int ItemCount = 0;
            for (int i = 0; i < items.Count; i++)
            {
                T_ItemDataBase savedata = items[i];
                if (savedata.ItemDefID == DefId)
                {
                    ItemCount += savedata.CurStack;
                }
            }

            List<int> newDelItemIndex = new List<int>();
            if (ItemCount >= CurItemCount)
            {
                // In list order, a stack larger than the remainder is reduced, and one equal to or
                // below it is used up and marked for removal. With stacks 4 and 6 and 7 to delete,
                // the 4 is marked and the 6 drops to 3.
                for (int i = 0; i < items.Count; i++)
                {
                    T_ItemDataBase savedata = items[i];
                    if (savedata.ItemDefID == DefId)
                    {
                        if (savedata.CurStack > CurItemCount)
                        {
                            savedata.CurStack -= CurItemCount;
                            CurItemCount = 0;
                        }
                        else
                        {
                            CurItemCount -= savedata.CurStack;
                            newDelItemIndex.Add(i);
                        }

                        if (CurItemCount == 0)
                        {
                            break;
                        }
                    }

                }
            }

            // Also true for a DelStack of 0, which changes nothing.
            if (CurItemCount == 0)
            {
                if (newDelItemIndex.Count > 0)
                {
                    // Removes from the highest index down, so no RemoveAt shifts a position still
                    // waiting to be removed.
                    newDelItemIndex.Sort();
                    newDelItemIndex.Reverse();
                    foreach (int index in newDelItemIndex)
                    {
                        items.RemoveAt(index);
                    }
                }
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Reduces the entry at a position, or removes it when DelStack reaches its stack; any
        /// excess is not taken from other entries, so a stack of 5 with DelStack 8 just removes the
        /// entry and returns true.
        /// </summary>
        public bool DelItemByPos(int iItemPos, int DelStack)
        {
            if (iItemPos >= items.Count)
                return false;

            T_ItemDataBase savedata = items[iItemPos];
            if (savedata.CurStack > DelStack)
            {
                savedata.CurStack -= DelStack;
            }
            else
            {
                items.RemoveAt(iItemPos);
            }
            return true;
        }

        /// <summary>
        /// Removes and returns the entry at a position, or returns null when the position is at or
        /// past Count.
        /// </summary>
        public T_ItemDataBase DelItemByPos(int iItemPos)
        {
            if (iItemPos >= items.Count)
                return default(T_ItemDataBase);

            T_ItemDataBase iteminfo = items[iItemPos];
            items.RemoveAt(iItemPos);
            return iteminfo;
        }

        /// <summary>
        /// Copies NewItemData into the first non-null entry with the same _id and stops; with no
        /// match nothing changes. Because new entries get _id 0, an update with _id 0 lands on the
        /// first of them.
        /// </summary>
        public void UpdateItem(T_ItemDataBase NewItemData)
        {
            foreach (T_ItemDataBase curItem in items)
            {
                if (curItem == null)
                    continue;

                if (curItem._id == NewItemData._id)
                {
                    curItem.Copy(NewItemData);
                    break;
                }
            }
        }

        /// <summary>
        /// Null items are skipped. An unknown _id is added as the given object itself, and a known
        /// one is copied into the first matching entry.
        /// </summary>
        public void UpdateItemList(List<T_ItemDataBase> ItemList)
        {
            foreach (T_ItemDataBase curItem in ItemList)
            {
                if (curItem == null)
                    continue;

                if (IsHaveByID(curItem._id) == false)
                {
                    items.Add(curItem);
                }
                else
                    UpdateItem(curItem);
            }
        }
    }


    /// <summary>
    /// Fixed slot array in which null means empty. The parameterless constructor leaves items null,
    /// and the methods use it unchecked, so build the bag with a size.
    /// </summary>
    public class BagDataConst_Item<T_ItemDataBase> where T_ItemDataBase : ItemDataBase, new()
    {
        public T_ItemDataBase[] items = null;

        public BagDataConst_Item()
        { }
        public BagDataConst_Item(int num)
        {
            items = new T_ItemDataBase[num];
        }

        public bool IsHave(int ItemDefID)
        {
            foreach (T_ItemDataBase Item in items)
            {
                if (Item == null)
                    continue;

                if (ItemDefID == Item.ItemDefID)
                    return true;
            }
            return false;
        }

        public bool IsHaveByID(int ItemID)
        {
            foreach (T_ItemDataBase Item in items)
            {
                if (Item == null)
                    continue;

                if (ItemID == Item._id)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Overwrites the slot, reusing any object already there so references to it see the new
        /// values, and otherwise creating one. It sets _id to 0 and the stack to MaxStack.
        /// Positions at or past Length are ignored.
        /// </summary>
        public void AddItem(int EquipPos, int ItemDefID, int MaxStack)
        {
            if (EquipPos >= items.Length)
                return;

            T_ItemDataBase newItem = items[EquipPos];
            if (newItem == null)
            {
                newItem = new T_ItemDataBase();
            }

            newItem._id = 0;
            newItem.ItemDefID = ItemDefID;
            newItem.CurStack = MaxStack;

            items[EquipPos] = newItem;
        }

        public void UpdateItem(T_ItemDataBase NewItemData)
        {
            foreach (T_ItemDataBase curItem in items)
            {
                if (curItem == null)
                    continue;

                if (curItem._id == NewItemData._id)
                {
                    curItem.Copy(NewItemData);
                    break;
                }
            }
        }

        /// <summary>
        /// Unlike the list bag, items whose _id is not present are skipped rather than added, so
        /// only existing entries are updated.
        /// </summary>
        public void UpdateItemList(List<T_ItemDataBase> ItemList)
        {
            foreach (T_ItemDataBase curItem in ItemList)
            {
                if (curItem == null)
                    continue;

                if (IsHaveByID(curItem._id) == false)
                {
                    continue;
                }
                else
                    UpdateItem(curItem);
            }
        }
    }
}
