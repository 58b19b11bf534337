/*
 * 棋盘预制体: the grid cell, the key, the wall, the level button, the retry timer and MapPrefab/* (chest, road
 * block, balanced pedal, hazard walls), laid out in code with what the scripts on them look up. A cell is 3 x 3
 * centred on its transform. Walls, pins and hazard walls are on layer 17 (the captain's rays see them), con hazard
 * walls on 20 (their 1 << 20 rays find the next one); triggers and props stay on 0.
 */
using UnityEngine;
using UnityEngine.UI;

public static class BoardPrefabs
{
    // 代码不按路径加载的预制体, 场景用这些路径接上
    public const string GridPath = "Layout/Grid";
    public const string KeyPath = "Layout/Key_obj";
    public const string WallPath = "Layout/wall_obj";
    public const string LevelButtonPath = "Layout/LevelButton";
    public const string ReCTimerPath = "Layout/ReCTimer";

    public static void Register()
    {
        EngineHost.RegisterPrefab(GridPath, Grid);
        EngineHost.RegisterPrefab(KeyPath, Key);
        EngineHost.RegisterPrefab(WallPath, Wall);
        EngineHost.RegisterPrefab(LevelButtonPath, LevelButton);
        EngineHost.RegisterPrefab(ReCTimerPath, ReCTimer);
        EngineHost.RegisterPrefab("MapPrefab/ChestProp", () => FallingProp("ChestProp", "Enemy"));
        EngineHost.RegisterPrefab("MapPrefab/RoadBlock", () => FallingProp("RoadBlock", "Bomb"));
        EngineHost.RegisterPrefab("MapPrefab/BalancedPedal", Pedal);
        EngineHost.RegisterPrefab("MapPrefab/HazardWall_Bottom/HazardWall_0", () => HazardWall<HazardWall_script>("HazardWall_0", false, 17,
            (wall, scotch, touch) => { wall.Scotch = scotch; touch.hazardWall_Script = wall; }));
        EngineHost.RegisterPrefab("MapPrefab/HazardWall_Bottom/ShankeHazardWall", () => HazardWall<ShankeHazardWall_script>("ShankeHazardWall", false, 17,
            (wall, scotch, touch) => { wall.Scotch = scotch; touch.shankeHazardWall_Script = wall; }));
        EngineHost.RegisterPrefab("MapPrefab/HazardWall_Bottom/ConHazardWall", () => HazardWall<ConHazardWall>("ConHazardWall", false, 20,
            (wall, scotch, touch) => { wall.Scotch = scotch; touch.ConHazardWall = wall; }));
        EngineHost.RegisterPrefab("MapPrefab/HazardWall_Left/HazardWall_1_0", () => HazardWall<HazardWall_Left_script>("HazardWall_1_0", true, 17,
            (wall, scotch, touch) => { wall.Scotch = scotch; touch.hazardWall_Left_Script = wall; }));
        EngineHost.RegisterPrefab("MapPrefab/HazardWall_Left/ShankeHazardWall_Left", () => HazardWall<ShankeHazardWall_Left_script>("ShankeHazardWall_Left", true, 17,
            (wall, scotch, touch) => { wall.Scotch = scotch; touch.shankeHazardWall_Left_Script = wall; }));
        EngineHost.RegisterPrefab("MapPrefab/HazardWall_Left/ConHazardWall_Left", () => HazardWall<ConHazardWall_Left_script>("ConHazardWall_Left", true, 20,
            (wall, scotch, touch) => { wall.Scotch = scotch; touch.ConHazardWall_Left = wall; }));
    }

    /// <summary>
    /// 格子: tagged "Grid" with a small trigger in its lower-left corner (a key's triggerAxis, 2.5 across its pin,
    /// reaches it only in the cell whose edge the pin closes), and a "FallDown" trigger that the characters in the
    /// cell overlap.
    /// </summary>
    static GameObject Grid()
    {
        GameObject go = new GameObject("Grid", typeof(RectTransform));
        go.tag = "Grid";
        go.GetComponent<RectTransform>().sizeDelta = new Vector2(3, 3);
        go.AddComponent<SpriteRenderer>();
        Box(go, -0.8f, -0.8f, 0.8f, 0.8f, true);
        Grid_script grid = go.AddComponent<Grid_script>();
        grid.Pos_text = Child(go, "Pos_text", 0, 1).AddComponent<Text>();
        grid.Center_text = new Text[3];
        for (int i = 0; i < 3; i++)
            grid.Center_text[i] = Child(go, "Center_text_" + i, i - 1, -1).AddComponent<Text>();
        grid.ThisSprites = Sprites("floor_0", "floor_1", "floor_2", "floor_3", "floor_4");
        grid.VaseSprites = Sprites("vase_0", "vase_1", "vase_2");
        grid.Key_obj = Resources.Load<GameObject>(KeyPath);
        grid.Wall_obj = Resources.Load<GameObject>(WallPath);
        grid.LeftUpPoint = Child(go, "LeftUpPoint", -1.5f, 1.5f).transform;
        grid.RightBottomPoint = Child(go, "RightBottomPoint", 1.5f, -1.5f).transform;
        grid.wallLeftPoint = Child(go, "wallLeftPoint", -1.5f, 0).transform;
        grid.wallBottomPoint = Child(go, "wallBottomPoint", 0, -1.5f).transform;

        // 左下角的挡块, 隐藏格子的数据有两段时打开
        GameObject coll = Child(go, "LeftBottomColl", -1.5f, -1.5f);
        coll.tag = "Respawn";
        coll.layer = 17;
        Box(coll, 0, 0, 0.7f, 0.7f, false);
        coll.SetActive(false);
        grid.LeftBottomColl = coll;

        GameObject fallDown = Child(go, "FallDown", 0, 0);
        fallDown.tag = "FallDown";
        Box(fallDown, 0, 0, 1.6f, 2.6f, true);
        fallDown.AddComponent<FallDown_script>().grid = grid;
        return go;
    }

    /// <summary>
    /// 钥匙: the pin LenPoint (1 x 1 sprites, so InsThis makes it 1 x Len) takes the touch and carries the solid
    /// collider that InsThis adds; triggerAxis, a direct child, has its own body so that it meets the cells'
    /// triggers and the walls.
    /// </summary>
    static GameObject Key()
    {
        GameObject go = new GameObject("Key_obj");
        go.AddComponent<AudioSource>();
        Key_script key = go.AddComponent<Key_script>();
        key.sprites = Sprites("key_up", "key_down", "key_left", "key_right", "key_number");

        GameObject pin = Child(go, "LenPoint", 0, 0);
        pin.tag = "Key";
        pin.layer = 17;
        pin.AddComponent<SpriteRenderer>();
        pin.AddComponent<KeyAxis_script>().Key_obj = key;
        key.LenPoint = pin.transform;

        key.Animat_sprite = Child(go, "Animat_sprite", 0, 0).AddComponent<SpriteRenderer>().transform;
        key.Animat_sprite2 = Child(go, "Animat_sprite2", 0, 0).AddComponent<SpriteRenderer>().transform;

        GameObject axis = Child(go, "triggerAxis", 0, 0);
        key.triggerAxis = Box(axis, 0, 0, 1, 1, true);
        axis.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        axis.AddComponent<TriggerAxis_script>();

        key.ThisText = Child(go, "ThisText", 0, 0).AddComponent<Text>();
        return go;
    }

    /// <summary>
    /// 墙: Wall_script adds the collider at run time, sized by the sprite: the floor 3 x 0.1 (its top at -1.45 in
    /// the cell, where the characters' boxes rest), the left wall 1 x 3 (narrowed to 0.7).
    /// </summary>
    static GameObject Wall()
    {
        GameObject go = new GameObject("wall_obj");
        go.tag = "Respawn";
        go.layer = 17;
        Wall_script wall = go.AddComponent<Wall_script>();
        wall.spriteRenderer = go.AddComponent<SpriteRenderer>();
        wall.sprites = new Sprite[] { new Sprite("wall_bottom", 3, 0.1f), new Sprite("wall_left", 1, 3) };
        return go;
    }

    // 选关按钮: ChooseALevel_script names it, writes child 0's Text and sets its Image
    static GameObject LevelButton()
    {
        GameObject go = new GameObject("LevelButton", typeof(RectTransform));
        go.AddComponent<Image>();
        go.AddComponent<Button>();
        GameObject text = new GameObject("Text", typeof(RectTransform));
        text.transform.SetParent(go.transform, false);
        text.AddComponent<Text>();
        return go;
    }

    static GameObject ReCTimer()
    {
        GameObject go = new GameObject("ReCTimer");
        go.AddComponent<ReCTimer_script>();
        return go;
    }

    // 宝箱和路障: a 1 x 1 box that falls onto its cell's floor
    static GameObject FallingProp(string name, string tag)
    {
        GameObject go = new GameObject(name);
        go.tag = tag;
        go.AddComponent<Rigidbody2D>();
        Box(go, 0, 0, 1, 1, false);
        return go;
    }

    /// <summary>
    /// 平衡踏板, at (0, 1) of its cell: the root is the left board, child 0 the right one (solid 1.5 x 0.1, their
    /// offsets moved by BalancedPedal between -0.6 and 0.47, flush with the floor of the cell above). A trigger on
    /// the root lies over the "Grid" trigger of the cell above, so that cell's floor counts as closed.
    /// </summary>
    static GameObject Pedal()
    {
        GameObject go = new GameObject("BalancedPedal");
        go.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        go.AddComponent<Animator>();
        Box(go, -0.75f, 0, 1.5f, 0.1f, false);
        Box(go, -0.8f, 1.2f, 0.4f, 0.4f, true);
        GameObject right = Child(go, "RightPedal", 0, 0);
        right.AddComponent<Animator>();
        Box(right, 0.75f, 0, 1.5f, 0.1f, false);
        go.AddComponent<BalancedPedal>();
        return go;
    }

    /// <summary>
    /// 陷阱墙: a solid box as the wall it stands for (floor 3 x 0.1, left 0.7 x 3), Animator, AudioSource, the
    /// "Scotch" tape child, and a "Switch" child whose collider takes the touch for the wall's script.
    /// </summary>
    static GameObject HazardWall<T>(string name, bool left, int layer, System.Action<T, GameObject, MouseDownSwitch_script> wire) where T : MonoBehaviour
    {
        GameObject go = new GameObject(name);
        go.tag = "HazardWall";
        go.layer = layer;
        float w = left ? 0.7f : 3, h = left ? 3 : 0.1f;
        Box(go, 0, 0, w, h, false);
        go.AddComponent<Animator>();
        go.AddComponent<AudioSource>();
        GameObject scotch = Child(go, "Scotch", 0, 0);
        GameObject sw = Child(go, "Switch", 0, 0);
        Box(sw, 0, 0, w, h, true);
        wire(go.AddComponent<T>(), scotch, sw.AddComponent<MouseDownSwitch_script>());
        return go;
    }

    static GameObject Child(GameObject parent, string name, float x, float y)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    static BoxCollider2D Box(GameObject go, float x, float y, float w, float h, bool trigger)
    {
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        box.offset = new Vector2(x, y);
        box.size = new Vector2(w, h);
        box.isTrigger = trigger;
        return box;
    }

    // 空白占位图 (场景也用)
    internal static Sprite[] Sprites(params string[] names)
    {
        Sprite[] sprites = new Sprite[names.Length];
        for (int i = 0; i < names.Length; i++)
            sprites[i] = new Sprite(names[i]);
        return sprites;
    }
}
