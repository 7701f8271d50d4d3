using UnityEngine;

namespace Player
{
    /// <summary>
    /// The area scenes: a room is a camera boundary box (SceneProperties and SceneExits on it, its
    /// position the room centre and its scale the room size, whole 16x9 map cells), a floor, walls
    /// and a SpawnPoint, then what the room holds. Solids stand at the player's depth, z = -100.
    /// </summary>
    public static partial class Scenes
    {
        const float Z = -100f;

        static void ChurchA()
        {
            Room("ChurchA", 2, 1, "area_church");
            Obj("SpawnPoint", null, new Vector3(1f, 1f, Z));
            Solid("Platform", new Vector3(12f, 2.5f, Z), new Vector3(4f, 0.5f, 4f));
        }

        static void ChurchC()
        {
            Room("ChurchC", 1, 1, "area_church");
            Obj("SpawnPoint", null, new Vector3(2f, 1f, Z));
        }

        /// <summary>The boundary box of a room of w by h map cells with its lower-left corner at the
        /// origin, a floor along its bottom and walls at its sides.</summary>
        static void Room(string name, int w, int h, string areaName)
        {
            Vector2 cell = MainScr.AreaGridSize;
            float width = w * cell.x, height = h * cell.y;
            GameObject b = Obj("CameraBoundary", null, new Vector3(width / 2, height / 2, 0f), typeof(SceneExits), typeof(SceneProperties));
            b.transform.localScale = new Vector3(width, height, 1f);
            SceneProperties sp = b.GetComponent<SceneProperties>();
            sp.areaName = areaName;
            Solid("Floor", new Vector3(width / 2, -0.5f, Z), new Vector3(width + 2f, 1f, 10f));
            Solid("WallL", new Vector3(-0.5f, height / 2, Z), new Vector3(1f, height + 2f, 10f));
            Solid("WallR", new Vector3(width + 0.5f, height / 2, Z), new Vector3(1f, height + 2f, 10f));
        }

        /// <summary>A solid box (collider of the given size) with a blank renderer.</summary>
        static GameObject Solid(string name, Vector3 pos, Vector3 size)
        {
            GameObject go = Obj(name, null, pos, typeof(BoxCollider), typeof(MeshRenderer));
            go.GetComponent<BoxCollider>().size = size;
            go.GetComponent<MeshRenderer>().sharedMaterial = BlankMaterial(name);
            return go;
        }
    }
}
