// The scenes and prefabs of the game, built in code from its own components, with their serialized
// fields wired as the scripts need them. Objects are named after the fields that hold them; art and
// sound are blank placeholders named after their fields.
using System.Linq;
using Mirror;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.UI;

public static partial class Host
{
    /// <summary>
    /// The object is parented first and only then given its local position, so x, y and z are
    /// offsets from the parent: Obj("door", door, 0.5f, 1.5f) under the door_system at (-0.5, 0, 3)
    /// ends at world (0, 1.5, 3).
    /// </summary>
    static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0, bool active = true, string tag = "Untagged")
    {
        var g = new GameObject(name) { tag = tag };
        g.transform.SetParent(parent?.transform);
        g.transform.localPosition = new Vector3(x, y, z);
        g.transform.localRotation = Quaternion.identity;
        // A new GameObject starts active, so active: false deactivates it here and true changes
        // nothing.
        g.SetActive(active);
        return g;
    }

    // A template kept out of every scene, for Instantiate.
    static GameObject Prefab(string name)
    {
        // The constructor has just listed the object among the scene's objects, so it is taken out
        // again; asset makes SetParent drop its children too, and Instantiate clears the mark on
        // each copy and lists the copies.
        var g = new GameObject(name) { asset = true };
        Engine.objects.Remove(g);
        return g;
    }

    // Adds a component and sets its fields, given as name, value pairs.
    static T Add<T>(GameObject go, params object[] fields) where T : Component
    {
        var c = go.AddComponent<T>();
        for (int i = 0; i < fields.Length; i += 2)
        {
            // Names are looked up among the fields of T; a name that T lacks makes First throw,
            // and the pairs are read two at a time. Fit lets a GameObject, or an array of them
            // from Row, fill a field typed as a component or an array of components. The fields
            // are set only after AddComponent has already called Engine.Wake.
            var f = Engine.Fields(typeof(T)).First(f => f.Name == (string)fields[i]);
            f.SetValue(c, Fit(fields[i + 1], f.FieldType));
        }
        return c;
    }

    /// <summary>
    /// Returns the object, not the component, so calls nest, as in
    /// With&lt;Animator&gt;(With&lt;Image&gt;(...)), and the object can go to Add, where Fit picks
    /// the component the field needs.
    /// </summary>
    static GameObject With<T>(GameObject go) where T : Component
    {
        go.AddComponent<T>();
        return go;
    }

    static GameObject Label(string name, GameObject parent, string text = "", bool active = true)
    {
        return Add<Text>(Obj(name, parent, active: active), "text", text).gameObject;
    }

    /// <summary>
    /// Always five objects, name0 to name4, placed step apart along the parent's x:
    /// Row("Innocent_point", spawns, 3) gives x = 0, 3, 6, 9, 12, and a step of 0 stacks them.
    /// </summary>
    static GameObject[] Row(string name, GameObject parent, float step = 0, bool active = true)
    {
        return Enumerable.Range(0, 5).Select(i => Obj(name + i, parent, i * step, active: active)).ToArray();
    }

    static Sprite Art(string name) { return new Sprite(name); }
    static AudioClip Sound(string name, float length = 1) { return new AudioClip(name, length); }

    static void Intro()
    {
        var intro = Obj("intro");
        Add<PlayableDirector>(intro, "duration", 3.0);
        intro.AddComponent<intro>();
        With<Background>(Obj("Background"));
    }

    static void Connecting()
    {
        // Player() builds a new prefab each time this scene loads; the manager's Awake keeps it
        // across loads, and StartClient loads "Menu" and spawns the local player from
        // playerPrefab.
        Add<ServerNetworkManager>(Obj("ServerNetworkManager"), "playerPrefab", Player(), "onlineScene", "Menu");
        With<AutoConnect>(Obj("AutoConnect"));
        With<Matchmaker>(Obj("Matchmaker", active: false));
    }

    static void Menu()
    {
        var ui = Obj("UIManager");
        // Each InputField is a child named after the UIManager field it fills, so the type command
        // can find it by that name.
        Add<UIManager>(ui, "room_name", With<InputField>(Obj("room_name", ui)), "room_id", With<InputField>(Obj("room_id", ui)), "player_name", With<InputField>(Obj("player_name", ui)));
        With<AutoConnect>(Obj("AutoConnect"));
    }

    static void Lobby()
    {
        var spawns = Obj("LobbySpawnPointmanager");
        Add<LobbySpawnPointmanager>(spawns, "SpawnPoint", Row("SpawnPoint", spawns, 2));
        var ui = Obj("LobbyUIToStart");
        var button = With<Image>(Obj("ready_button", ui));
        Add<LobbyUIToStart>(ui, "Room_id", Label("Room_id", ui), "count_down", Label("count_down", ui, active: false),
            "background", With<Image>(Obj("background", ui, active: false)), "ready", Label("ready", button, "READY"));
    }

    // Innocents stand in a row facing +z, a door 3 ahead of the first; the killer starts behind the
    // second, the portal opens behind the first.
    static void Level()
    {
        var spawns = Obj("GameSpawnpointManager");
        // Killer_point at (3, 0, -3) is behind the innocent at x = 3; point_hide is 10 below the
        // spawn manager; player_status_list starts with no children.
        Add<GameSpawnpointManager>(spawns, "Innocent_point", Row("Innocent_point", spawns, 3), "Killer_point", Obj("Killer_point", spawns, 3, 0, -3),
            "point_hide", Obj("point_hide", spawns, 0, -10), "cam_ingame", With<Camera>(Obj("cam_ingame", tag: "MainCamera")),
            "player_status_prefab", Status(), "player_status_list", Obj("player_status_list"));
        // The door_system stands 0.5 left of the doorway as the hinge: its SyncVar hook turns this
        // object, so the child door swings about x = -0.5.
        var door = With<door_system>(Obj("door_system", null, -0.5f, 0, 3));
        Add<Collider>(Obj("door", door, 0.5f, 1.5f, tag: "door"), "radius", 0.6f);

        // The portal is 4 behind the origin and starts inactive, with a trigger sphere of radius 1
        // raised 1 above it; GameSystemManager gets this same object.
        var portalSpawn = With<PortalSpawn>(Obj("PortalSpawn", null, 0, 0, -4));
        var portal = Obj("portal", portalSpawn, active: false);
        Add<Collider>(portal, "radius", 1f, "isTrigger", true, "center", new Vector3(0, 1, 0));
        Add<AudioSource>(portal, "clip", Sound("portal"));
        Add<PortalToWin>(portal, "warp", Sound("warp"));

        var ui = Obj("UI_ingame_manager");
        ui.AddComponent<AudioSource>();
        Add<GameSystemManager>(Obj("GameSystemManager"), "timer", Label("timer", ui), "time", 60f, "portal", portal);
        var status = With<Animator>(With<Image>(Obj("status", ui, active: false)));
        var end = Obj("end_menu", ui, active: false);
        var spectator = Obj("spectator", ui, active: false);
        // The spectator camera is a root object, not under the UI, and starts hidden; its
        // player_name label sits in the hidden spectator panel.
        var cam = With<Camera>(Obj("cam_spectattor", active: false));
        Add<cam_spectator>(cam, "player_name", Label("player_name", spectator), "offset", new Vector3(0, 3, -4));
        Add<UI_ingame_manager>(ui, "killer", Art("killer"), "innocent", Art("innocent"), "dead", Art("dead"), "escaped", Art("escaped"),
            "killer_win", Art("killer_win"), "killer_miss", Art("killer_miss"), "killer_color", Color.red, "Innocent_color", new Color(1, 1, 1), "Escaped_color", Color.green,
            "status", status, "background", With<Image>(Obj("background", ui)), "blood_overlay", With<Image>(Obj("blood_overlay", ui, active: false)),
            "Impact", Sound("Impact"), "dead_audio", Sound("dead_audio"), "fade_in", Obj("fade_in", ui, active: false),
            "fade_in_green", Obj("fade_in_green", ui, active: false), "end_menu", end, "spectator", spectator, "cam_spectattor", cam,
            "btn_spectator", With<Image>(Obj("btn_spectator", end)));
    }

    static GameObject Status()
    {
        var row = Prefab("player_status");
        // Five icon sprites, player_icon0 to player_icon4, one per player slot; the children built
        // under the prefab stay out of the scene with it.
        Add<player_status>(row, "dead", Art("dead"), "escape", Art("escape"), "player_icon", Enumerable.Range(0, 5).Select(i => Art("player_icon" + i)).ToArray(),
            "icon", With<Image>(Obj("icon", row)), "status", With<Image>(Obj("status", row, active: false)), "player_name", Label("player_name", row));
        return row;
    }

    static GameObject Player()
    {
        var player = Prefab("Player");
        player.tag = "Player";
        Add<CharacterController>(player, "center", new Vector3(0, 1, 0));
        With<Movement>(With<NetworkMatch>(With<AudioSource>(player)));
        // These materials lie outside the prefab's hierarchy, so every instantiated player gets
        // new arrays that hold these same five materials.
        var materials = Enumerable.Range(0, 5).Select(i => new Material("player_material" + i)).ToArray();

        var lobby = Obj("model_lobby", player);
        // Five hidden models are stacked at model_lobby's origin, each with a canvas 2.2 above it
        // and a mesh whose Renderer uses material i.
        var models = Row("player_model", lobby, 0, false);
        var canvases = models.Select((m, i) => Obj("player_canvas" + i, m, 0, 2.2f)).ToArray();
        for (int i = 0; i < models.Length; i++)
            With<SpawnEffet>(Add<Renderer>(Obj("model_mesh" + i, models[i]), "material", materials[i]).gameObject);

        var innocent = Obj("Innocent", player, active: false);
        var innocentMesh = With<Animator>(With<Renderer>(Obj("innocent_mesh", innocent)));
        var killer = With<AudioSource>(Obj("Killer", player, active: false));
        Add<KIllerLoopSound>(killer, "killer_sound", new[] { Sound("killer_sound0", 2), Sound("killer_sound1", 3) });
        var killerMesh = With<Animator>(With<Renderer>(Obj("killer_anim", killer)));
        var canvas = Obj("Canvas", player, 0, 2.2f);
        var name = With<name_to_view>(Label("ui_name", canvas, active: false));

        // The first-person camera is hidden at eye height 1.6 with its Animator disabled; the
        // killer's hand hangs off it at (0.3, -0.2, 0.5), also hidden.
        var cam = With<Camera>(Obj("cam", player, 0, 1.6f, active: false, tag: "MainCamera"));
        Add<Animator>(cam, "enabled", false);
        var hand = Obj("killer_hand", cam, 0.3f, -0.2f, 0.5f, false);
        Add<Animator>(hand).events["IsAttack"] = new[] { (0.2f, "Take"), (0.6f, "NotTake") };
        Add<AudioSource>(hand, "clip", Sound("swing"));
        Add<Collider>(hand, "radius", 0.3f, "isTrigger", true);
        Add<EnableDamage>(hand, "movement", player);
        var deadScene = Obj("dead_scene", player, active: false);
        var killerDead = With<Animator>(Obj("killer_dead_scene", deadScene, 0, 0, 1));

        // Label i of text_names and of text_ready sits on canvas i, so it floats above lobby model
        // i; ready labels start as "Not Ready".
        Add<PlayerManager>(player, "text_names", canvases.Select((c, i) => Label("text_name" + i, c)).ToArray(),
            "text_ready", canvases.Select((c, i) => Label("text_ready" + i, c, "Not Ready")).ToArray());
        Add<PlayerInLobby>(player, "player_models", models, "player_materials", materials, "player_canvas", canvases, "spawn", Sound("spawn"));
        // model_mat lists the innocent mesh before the killer mesh, and "movement", player passes
        // the player's own component of that field's type.
        Add<IngameManager>(player, "Innocent", innocent, "Killer", killer, "killer_hand", hand, "cam", cam, "movement", player, "model_lobby", lobby,
            "materials", materials, "model_mat", new[] { innocentMesh, killerMesh }, "ui_name", name);
        Add<DoorInteract>(player, "playerCamera", cam);
        Add<KillerAttack>(player, "killer_anim", killerMesh, "knife", Sound("knife"));
        Add<DeadSystem>(player, "anim", innocentMesh, "movement", player, "dead_scene", deadScene, "Canvas", canvas, "cam", cam,
            "killer_dead_scene", killerDead, "head_killer", Obj("head_killer", killerDead, 0, 1.7f), "character_controller", player, "scream", Sound("scream"));
        return player;
    }
}
