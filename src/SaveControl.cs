/*
 * Keeps 512 integer event values in memory and saves or loads them to save.sav under the
 * persistent data path as a count-prefixed list of 32-bit integers, copying through a PlayerData
 * container in both directions.
 */
using System.IO;
using UnityEngine;


public class SaveControl : MonoBehaviour
{
    public int[] momoevent;

    public SaveControl()
    {
        // Zeroes the 512 entries that Save, Load and Reset all index.
        momoevent = new int[512];
        for (int i = 0; i < momoevent.Length; i++)
        {
            momoevent[i] = 0;
        }
    }

    public void Save()
    {
        // File.Create overwrites any existing save.
        FileStream file = File.Create(Application.persistentDataPath + "/save.sav");
        Debug.Log("Save Test; Path: " + Application.persistentDataPath);
        PlayerData data = new PlayerData();
        for (int i = 0; i < 512; i++)
        {
            data.momoevent[i] = momoevent[i];
        }
        WritePlayerData(file, data);
        SaveNotificationScr.mode = "increasing";
        file.Close();
    }

    public void Load()
    {
        // If no save exists the in-memory values are left unchanged.
        if (File.Exists(Application.persistentDataPath + "/save.sav"))
        {
            FileStream file = File.Open(Application.persistentDataPath + "/save.sav", FileMode.Open);
            PlayerData data = ReadPlayerData(file);
            file.Close();

            for (int i = 0; i < 512; i++)
            {
                momoevent[i] = data.momoevent[i];
            }
        }
    }

    public void Reset()
    {
        // Values are zeroed only when a save file exists; the file itself is read but left as is.
        if (File.Exists(Application.persistentDataPath + "/save.sav"))
        {
            FileStream file = File.Open(Application.persistentDataPath + "/save.sav", FileMode.Open);
            PlayerData data = ReadPlayerData(file);
            file.Close();

            for (int i = 0; i < 512; i++)
            {
                momoevent[i] = 0;
            }
        }
    }

    private static void WritePlayerData(Stream stream, PlayerData data)
    {
        BinaryWriter writer = new BinaryWriter(stream);
        writer.Write(data.momoevent.Length);
        for (int i = 0; i < data.momoevent.Length; i++)
        {
            writer.Write(data.momoevent[i]);
        }
        // Flushed so the buffered data reaches the file before the caller closes it.
        writer.Flush();
    }

    private static PlayerData ReadPlayerData(Stream stream)
    {
        PlayerData data = new PlayerData();
        BinaryReader reader = new BinaryReader(stream);
        int count = reader.ReadInt32();
        // Every stored value is read, but only the first 512 are kept; a shorter file leaves the
        // remaining entries at 0.
        for (int i = 0; i < count; i++)
        {
            int value = reader.ReadInt32();
            if (i < data.momoevent.Length)
            {
                data.momoevent[i] = value;
            }
        }
        return data;
    }

}

[System.Serializable]
class PlayerData
{
    public int[] momoevent;
    public PlayerData()
    {
        momoevent = new int[512];
    }
}
