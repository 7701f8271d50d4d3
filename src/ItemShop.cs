/*
 * Holds one shop's id, its list of items with prices, and three dialogue lines for purchase, deny
 * and farewell, looked up through MainScr.GetString.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemShop {
    public List<ItemShopStruct> items;
    public int shop_id = -1;
    public string[] dialogue = new string[3];

    public ItemShop(int shop, string purchase, string deny, string bye) {
        items = new List<ItemShopStruct>();

        shop_id = shop;
        string[] d = new string[] { purchase, deny, bye };

        for (int i = 0; i < dialogue.Length; i++) {
            // A null key, or a key for which GetString returns null, leaves that dialogue slot
            // null.
            if (d[i] != null && MainScr.GetString(d[i]) != null) {
                dialogue[i] = MainScr.GetString(d[i]);
            }
        }
    }

    public void AddItem(Item item, int price) {
        items.Add(new ItemShopStruct(item, price));
    }

    public struct ItemShopStruct {
        public Item item;
        public int price;

        public ItemShopStruct(Item i, int p) {
            item = i;
            price = p;
        }
    }
}
