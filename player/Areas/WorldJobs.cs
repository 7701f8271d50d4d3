using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    /// <summary>
    /// Moving between areas and what the world holds for it: ChurchA plays song 1 and opens on its
    /// left to ChurchC (map.txt's exit), where the music crossfades to song 2 at the entry, a door
    /// bars the way, and the New Game+ keeper, a lift, a debug spawner with a test speaker (DebugNPC)
    /// and, between the entry and the door, a slug New Game+ brings (ExtraEnemy) stand. The
    /// Persistent scene gets the in-game map overlay (Map button) and the debug shortcuts (Y, debug
    /// mode on).
    /// </summary>
    public static partial class Scenes
    {
        static GameObject Made(string name) { return made.Find(g => g.name == name); }

        /// <summary>Cuts a passage the player's height into a side wall: the wall starts at y = 4.</summary>
        static void Opening(string wall)
        {
            Transform w = Made(wall).transform;
            float top = w.position.y + w.GetComponent<BoxCollider>().size.y / 2;
            w.position = new Vector3(w.position.x, (top + 4f) / 2, w.position.z);
            w.GetComponent<BoxCollider>().size = new Vector3(1f, top - 4f, 10f);
        }

        static void WorldA()
        {
            Made("CameraBoundary").GetComponent<SceneProperties>().bgm = 1; // the song the intro ends on
            Opening("WallL");
        }

        static void WorldC()
        {
            Opening("WallR");
            GameObject music = Obj("MusicCrossfade", null, new Vector3(14.5f, 2f, Z), typeof(BoxCollider), typeof(MusicCrossfadeTrigger));
            music.GetComponent<BoxCollider>().isTrigger = true;
            music.GetComponent<BoxCollider>().size = new Vector3(3f, 4f, 4f);
            music.GetComponent<MusicCrossfadeTrigger>().musicID = 2;
            DoorAt(new Vector3(12f, 0f, Z));
            Npc<NGPlusNPC>("NGPlusKeeper", new Vector3(9.5f, 0f, Z), new Vector3(2f, 3f, 4f), "prompt_01");
            // A lift going up and down between the floor and 2 units (starts halfway, rising).
            MovingPlatform lift = Solid("Lift", new Vector3(6f, 0.75f, Z), new Vector3(2f, 0.5f, 4f)).AddComponent<MovingPlatform>();
            lift.preScriptedMovement = ScriptedMovements.VerticalOscillation;
            lift.preScriptedSpeed = 0.05f;
            lift.preScriptedRadius = 1f;
            DebugSpawner s = Obj("DebugSpawner", null, new Vector3(4f, 6f, Z), typeof(DebugSpawner)).GetComponent<DebugSpawner>();
            s.prefab = Prefab("DebugSpark", typeof(ParticleSystem), typeof(ParticleSelfDestroy));
            s.freq = 120;
            s.amt = 2;
            s.random_offset = 1f;
            Npc<DebugNPC>("DebugNPC", new Vector3(4f, 0f, Z), new Vector3(2f, 3f, 4f), "prompt_01");
            // A slug by the entry that only New Game+ (or a debug build) brings.
            ExtraEnemy extra = Obj("ExtraEnemy", null, new Vector3(13.5f, 0f, Z), typeof(ExtraEnemy)).GetComponent<ExtraEnemy>();
            extra.EnemyPrefab = Slug(Vector3.zero, true);
            extra.SpawnOnNGPlus = true;
        }

        /// <summary>A door opened by talking to it (Interact): its solid rises away after a second.</summary>
        static void DoorAt(Vector3 pos)
        {
            Door d = Npc<Door>("Door", pos, new Vector3(3f, 3f, 4f), "prompt_03");
            d.doorMesh = Obj("DoorMesh", d.transform, new Vector3(0f, 2f, 0f), typeof(MeshRenderer));
            d.collision = Solid("DoorCollision", pos + new Vector3(0f, 2f, 0f), new Vector3(1f, 4f, 4f));
            d.collision.transform.SetParent(d.transform, true);
            d.MoveFx = Obj("MoveFx", d.transform, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
            d.GetComponent<AudioSource>().clip = BlankClip("door");
            d.DestroyFlag = 501;
        }

        static void WorldPersistent(GameObject hud, MapData mapData)
        {
            Obj("DebugShortcuts", null, typeof(DebugShortcuts));
            GameObject go = UI("InGameMap", hud.transform, typeof(CanvasGroup), typeof(MapMenuController));
            MapMenuController m = go.GetComponent<MapMenuController>();
            m.ingameMap = true;
            m.mapData = mapData;
            m.subText = UI<TMPro.TextMeshProUGUI>("SubText", go.transform);
            m.mapZoom = UI("Zoom", go.transform);
            m.mapTiles = UI("Tiles", m.mapZoom.transform, typeof(CanvasGroup));
            m.mapParent = UI("Parent", m.mapTiles.transform);
            m.mapBackgroundRT = (RectTransform)UI("Background", m.mapParent.transform, typeof(Image)).transform;
            m.mapMarker = UI("Marker", m.mapTiles.transform, typeof(Image));
            m.textOverlay = UI("NoMap", go.transform, typeof(Text));
            m.mapTilePrefab = Prefab("MapTile", typeof(RectTransform), typeof(Image));
            go.GetComponent<CanvasGroup>().alpha = 0;
        }
    }
}
