/*
 * Registers item definitions under both an integer index and a string name, and returns either the
 * shared definition or a fresh Item built from it. The name map stores only indexes, so every name
 * lookup goes through the index dictionary. The first definition registered for a given index or
 * name wins.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Fungus
{
    public class ItemDB
    {   
        private Dictionary<int, ItemDefinition> database;
        private Dictionary<string, int> map;
        private string itemNamePrefix = "itemname_";
        private string itemEffectPrefix = "itemeffect_";
        private string itemLorePrefix = "itemlore_";

        public ItemDB()
        {
            database = new Dictionary<int, ItemDefinition>();
            map = new Dictionary<string, int>();
        }

        public void AddItemDef(int index, string name, ItemDefinition item, Sprite icon = null, Sprite alt = null)
        {
            // Passing the name as the xml key gives text keys such as itemname_ followed by the
            // name. Icons are set afterwards even when the add was skipped as a duplicate, and
            // never for passive items.
            AddItemDef(index, name, item, name);
            if(item.Type != ItemType.Passive)
            {
                if (icon != null)
                    item.SetIcon(icon);
                if (alt != null)
                    item.SetIconAlt(alt);
            }
        }

        public void AddItemDef(int index, string name, ItemDefinition item, string xml)
        {
            // A clash on either the index or the name drops the whole add without an error, so the
            // two dictionaries never disagree.
            if (!database.ContainsKey(index) && !map.ContainsKey(name))
            {

                // With a null xml, the definition keeps the text it already had.
                if(xml != null)
                {
                    item.Name = itemNamePrefix + xml;
                    item.Effect = itemEffectPrefix + xml;
                    item.Description = itemLorePrefix + xml;
                }

                database.Add(index, item);
                map.Add(name, index);
            }
        }

        public Item GetItem(int index)
        {
            if (database.ContainsKey(index))
            {
                // Each call builds a new Item, so callers never share one instance; GetItemDef
                // returns the stored definition itself.
                return new Item(database[index]);
            }
            else
            {
                return null;
            }
        }

        public Item GetItem(string name)
        {
            if (map.ContainsKey(name))
            {
                return GetItem(map[name]);
            }
            else
            {
                return null;
            }
        }

        public ItemDefinition GetItemDef(int index)
        {
            if (database.ContainsKey(index))
            {
                return database[index];
            }
            else
            {
                return null;
            }
        }

        public ItemDefinition GetItemDef(string name)
        {
            if (map.ContainsKey(name))
            {
                return GetItemDef(map[name]);
            }
            else
            {
                return null;
            }
        }

        public int GetItemID(ItemDefinition item)
        {
            // Scans every entry and compares with ==; returns -1 when the definition was never
            // registered.
            foreach(int key in database.Keys)
            {
                if (database[key] == item)
                    return key;
            }

            return -1;
        }
    }
}
