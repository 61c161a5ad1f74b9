using System;
using System.Collections.Generic;
using Common;


#if UNITY
using UnityEngine;

#else
using UnityCore;

#endif



namespace MiteVia
{
	[Serializable]
	public class ItemData:TimeData
	{

		public int _id = 0;
		public int DefId = 0;
		public int CurStack = 0;

        public void Copy(ItemData otherItemData)
        {
            if (otherItemData == null)
                return;
            base.Copy(otherItemData);

            _id = otherItemData._id;
            DefId = otherItemData.DefId;
            CurStack = otherItemData.CurStack;
        }
	}

    /// <summary>
    /// 动态添加背包
    /// </summary>
	[Serializable]
	public class BagData_Item:IData
	{
		public int MaxNum = 0;
		public List<ItemData> items = new List<ItemData>();

		public BagData_Item()
		{
		}

		public BagData_Item(int num)
		{
			MaxNum = num;
		}

        public bool CheckUseTimeItems()
        {
            List<int> removeList = new List<int>();
            for (int i = 0; i < items.Count; i++)
            {
                ItemData data = items[i];
                if (data.IsTimeToDelete() == false)
                    continue;
                removeList.Add(i);
            }
            if (removeList.Count == 0)
                return false;
            removeList.Sort();
            removeList.Reverse();
            foreach (int i in removeList)
            {
                items.RemoveAt(i);
            }
            return true;
        }

		public bool IsHave( int ItemDefId )
		{
			foreach (ItemData itemData in items) 
			{
				if (itemData ==null) 
					continue;
				if (ItemDefId == itemData.DefId) 
				{
					return true;
				}
			}
			return false;
		}

		public bool IsHaveByID( int ItemID )
		{
			foreach (ItemData itemData in items) 
			{
				if (itemData ==null) 
					continue;
				if (ItemID == itemData._id) 
				{
					return true;
				}
			}
			return false;
		}

		public int GetItemNum( int ItemDefId )
		{
			int num = 0;
			foreach (ItemData itemData in items) 
			{
				if (ItemDefId == itemData.DefId){
					num += itemData.CurStack;
				}
			}

			return num;
		}

		public bool CanDoSomething()
		{
			return items.Count <= MaxNum;
		}

		public void AddItem(int ItemDefId,int  ItemNum)
		{
			if(!ItemParser.ItemDefInfos.ContainsKey(ItemDefId))
				return;
			ItemDef itemDef = ItemParser.ItemDefInfos [ItemDefId];
			// A MaxStack of 0 does not stack: each unit is an item of its own.
			int MaxStack =  itemDef.MaxStack > 0 ? itemDef.MaxStack : 1;
			int DelNum = ItemNum;
			foreach (ItemData itemData in items) 
			{
				if (itemData.DefId == ItemDefId&&itemData.CurStack < MaxStack) {
					int AddNum = MaxStack - itemData.CurStack;
					if ( DelNum > AddNum)
					{
						itemData.CurStack = MaxStack;
						DelNum -= AddNum;
					}else{
						itemData.CurStack += DelNum;
						DelNum = 0;
					}
				}
				if(DelNum <= 0 )
					return;
			}

			while ( DelNum > 0 ) {
				if ( DelNum >= MaxStack ){
					DelNum -= MaxStack;
					ItemData itemData = new ItemData ();
					itemData._id = 0;	
					itemData.DefId = ItemDefId;
					itemData.CurStack = MaxStack;
					items.Add (itemData);
				} else {
					ItemData itemData = new ItemData ();
					itemData._id = 0;	
					itemData.DefId = ItemDefId;
					itemData.CurStack = DelNum;
					items.Add (itemData);
					DelNum = 0;
				}

			}
		}

		/// <summary>
	/// 只测试添加加入背包的物品，不实际添加
	/// </summary>
	/// <returns>The add item.</returns>
	/// <param name="ItemDefId">Item def identifier.</param>
	/// <param name="ItemNum">Item number.</param>
		public List<ItemData> TestAddItem(int ItemDefId,int  ItemNum)
		{
            List<ItemData> NewItems = new List<ItemData>();
			if(!ItemParser.ItemDefInfos.ContainsKey(ItemDefId))
                return NewItems;

			ItemDef itemDef = ItemParser.ItemDefInfos [ItemDefId];

			// A MaxStack of 0 does not stack: each unit is an item of its own.
			int MaxStack =  itemDef.MaxStack > 0 ? itemDef.MaxStack : 1;
			int DelNum = ItemNum;
			foreach (ItemData itemData in items) 
			{
				if (itemData.DefId == ItemDefId&&itemData.CurStack < itemDef.MaxStack) {
					int AddNum = itemDef.MaxStack - itemData.CurStack;
					ItemData NewItemData = new ItemData ();
					NewItemData._id = itemData._id;	
					NewItemData.DefId = itemData.DefId;

					if ( DelNum > AddNum)
					{
						NewItemData.CurStack = itemDef.MaxStack;
						DelNum -= AddNum;
					}else{
						NewItemData.CurStack = itemData.CurStack+DelNum;
						DelNum = 0;
					}
					NewItems.Add (NewItemData);
				}
				if (DelNum <= 0)
					return NewItems;
			}

			while ( DelNum > 0 ) {
				if ( DelNum >= MaxStack ){
					DelNum -= MaxStack;
					ItemData itemData = new ItemData ();
					itemData._id = 0;	
					itemData.DefId = ItemDefId;
					itemData.CurStack = MaxStack;
					NewItems.Add (itemData);
				} else {
					ItemData itemData = new ItemData ();
					itemData._id = 0;	
					itemData.DefId = ItemDefId;
					itemData.CurStack = DelNum;
					NewItems.Add (itemData);
					DelNum = 0;
				}
			}
            return NewItems;                                       
        }

    //删除背包里的物品
        public bool DelItemByCode(int DefId, int DelStack)
        {
            int needStack = DelStack;
            int curStack = 0;

            for (int i = 0; i < items.Count; i++)
            {
                ItemData data = items[i];
                if (data.DefId == DefId)
                {
                    curStack += data.CurStack;
                }
            }

            List<int> removeList = new List<int>();
            if (curStack >= needStack)
            {
                for (int i = 0; i < items.Count; i++)
                {
                    ItemData data = items[i];
                    if (data.DefId == DefId)
                    {
                        if (data.CurStack > needStack)
                        {
                            data.CurStack -= needStack;
                            needStack = 0;
                        }
                        else
                        {
                            needStack -= data.CurStack;
                            removeList.Add(i);
                        }

                        if (needStack == 0)
                            break;
                    }
                }
            }

            if (needStack == 0)
            {
                if (removeList.Count > 0)
                {
                    removeList.Sort();
                    removeList.Reverse();
                    foreach (int pos in removeList)
                    {
                        items.RemoveAt(pos);
                    }
                }
                return true;
            }
            return false;
		}

		public bool DelItemByPos( int iItemPos,int DelStack )
		{
			if( iItemPos >= items.Count )
				return false;
			ItemData imData = items [iItemPos];

			if ( imData.CurStack > DelStack )
			{
				imData.CurStack -= DelStack;
			}else{
				items.RemoveAt ( iItemPos );
			}
			return true;
		}

		public ItemData DelItemByPos( int iItemPos  )
		{
			if( iItemPos >= items.Count )
				return null;
			ItemData imData = items [iItemPos];
			items.RemoveAt ( iItemPos );
			return imData;
		}

		public void UpdateItem( ItemData NewItemData )
		{
			foreach (ItemData itemData in items) 
			{
				if (itemData ==null) 
					continue;
				if (itemData._id == NewItemData._id) 
				{
					itemData.Copy (NewItemData);
					break;
				}
			}
		}

		public void UpdateItemList( List<ItemData> ItemList )
		{
			foreach (ItemData itemData in ItemList) 
			{
				if (itemData ==null) 
					continue;
				if (!IsHaveByID (itemData._id)) {
					items.Add (itemData);
				} else {
					UpdateItem (itemData);
				}
			}
		}
		
	}

	/// <summary>
	/// 静态声明背包
	/// </summary>
	[Serializable]
	public class BagDataConst_Item:IData
	{
		public ItemData[] items = null;
		
		public BagDataConst_Item()
		{
		}
		
		public BagDataConst_Item(int num)
		{
			items = new ItemData[num];
		}
		
		public bool IsHave( int ItemDefId )
		{
			foreach (ItemData itemData in items) 
			{
				if (itemData ==null) 
					continue;
				if (ItemDefId == itemData.DefId) 
				{
					return true;
				}
			}
			return false;
		}
		
		public bool IsHaveByID( int ItemID )
		{
			foreach (ItemData itemData in items) 
			{
				if (itemData ==null) 
					continue;
				if (ItemID == itemData._id) 
				{
					return true;
				}
			}
			return false;
		}

		//穿上装备
		public void AddItem(int EquipPos ,int ItemDefId)
		{
			if(!ItemParser.ItemDefInfos.ContainsKey(ItemDefId))
				return;
			ItemDef itemDef = ItemParser.ItemDefInfos [ItemDefId];

			if (EquipPos >= items.Length )
				return;
			ItemData data = items [EquipPos];
			if (data == null)
				data = new ItemData ();
			data._id = 0;
			data.DefId = ItemDefId;
			data.CurStack = itemDef.MaxStack;
			items [EquipPos] = data;
		}
		
		public void UpdateItem( ItemData NewItemData )
		{
			foreach (ItemData itemData in items) 
			{
				if (itemData == null) 
					continue;
				if (itemData._id == NewItemData._id) 
				{
					itemData.Copy (NewItemData);
					break;
				}
			}
		}
		
		public void UpdateItemList( List<ItemData> ItemList )
		{
			foreach (ItemData itemData in ItemList) 
			{
				if (itemData == null) 
					continue;
				if (!IsHaveByID (itemData._id)) {
					continue;
				} 
				UpdateItem (itemData);
			}
		}
	}
}
