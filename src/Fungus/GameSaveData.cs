/*
 * Bundles one game state with one inventory so both can be saved or loaded together; the
 * parameterless constructor leaves both null.
 */
using Fungus;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using XInputDotNetPure;

namespace Fungus
{ 
    public class GameSaveData
    {
        public GameData current;
        public InventoryData inventory;

        public GameSaveData()
        {
        }

        public GameSaveData(GameData gameData, InventoryData inventoryData)
        {

            current = gameData;
            inventory = inventoryData;
        }

    }
}
