/*
 * Plain holder for one pending purchase: item name, definition id, price and stack count.
 */
using UnityEngine;

public class PayData {

    public string ItemName = string.Empty;
    public int DefID;
    public int Price;
    public int CurStack;
}
