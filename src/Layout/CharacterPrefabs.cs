/*
 * 角色和道具预制体: NPCPrefab/*, the Water/Fire/OilCreatPoint elements and bgProp/*, laid out in code with what
 * the scripts on them look up. Grid_script puts a character or an item at cell-local (-0.5, -1): a solid box
 * 0.8 x 0.9 on it rests on the cell's floor (top at -1.45). Layers: Player 10 and pigs 12 (the captain's rays
 * see 10|12|17|22), people, pirate, captain and treasure 9 (their controllers' layer), Bomb 13, chairs, candles
 * and elements 16 (hazard walls ignore it).
 */
using UnityEngine;

/// <summary>
/// Register maps each Resources path to a builder that lays out the object in code: a root from Obj
/// or Npc, children from Child, and colliders from Box.
/// </summary>
public static class CharacterPrefabs
{
    public static void Register()
    {
        EngineHost.RegisterPrefab("NPCPrefab/Player", Player);
        EngineHost.RegisterPrefab("NPCPrefab/Princess", Princess);
        // Enemy, Enemy2 and Enemy3 differ only in name; only the pirate gets the weapon child.
        EngineHost.RegisterPrefab("NPCPrefab/Enemy", () => Enemy("Enemy", false));
        EngineHost.RegisterPrefab("NPCPrefab/Enemy2", () => Enemy("Enemy2", false));
        EngineHost.RegisterPrefab("NPCPrefab/Enemy3", () => Enemy("Enemy3", false));
        EngineHost.RegisterPrefab("NPCPrefab/EnemyPriate", () => Enemy("EnemyPriate", true));
        // The four pig prefabs differ only in name.
        EngineHost.RegisterPrefab("NPCPrefab/EnemyPig", () => Pig("EnemyPig"));
        EngineHost.RegisterPrefab("NPCPrefab/EnemyPig2", () => Pig("EnemyPig2"));
        EngineHost.RegisterPrefab("NPCPrefab/EnemyPig3", () => Pig("EnemyPig3"));
        EngineHost.RegisterPrefab("NPCPrefab/EnemyPig4", () => Pig("EnemyPig4"));
        EngineHost.RegisterPrefab("NPCPrefab/EnemyCaptin", Captin);
        EngineHost.RegisterPrefab("NPCPrefab/Bomb", Bomb);
        EngineHost.RegisterPrefab("NPCPrefab/Fort", Fort);
        EngineHost.RegisterPrefab("NPCPrefab/Bullet", Bullet);
        EngineHost.RegisterPrefab("NPCPrefab/Weapon", () => Item("Weapon", "Weapon", typeof(WeaponControl)));
        EngineHost.RegisterPrefab("NPCPrefab/ChestKey", () => Item("ChestKey", "ChestKey", typeof(ChestKeyControl)));
        // The element points are registered at top-level paths with no folder.
        EngineHost.RegisterPrefab("WaterCreatPoint", () => Element("WaterCreatPoint", "Water", ElementType.Water));
        EngineHost.RegisterPrefab("FireCreatPoint", () => Element("FireCreatPoint", "Fire", ElementType.Fire));
        EngineHost.RegisterPrefab("OilCreatPoint", () => Element("OilCreatPoint", "Oil", ElementType.Oil));
        EngineHost.RegisterPrefab("bgProp/IcePotion", () => Item("IcePotion", "Prop", typeof(IcePotionScript)));
        // OilBombExp, Windows, Table, Door and Barrel are bare named objects with no components.
        EngineHost.RegisterPrefab("bgProp/OilBombExp", () => new GameObject("OilBombExp"));
        EngineHost.RegisterPrefab("bgProp/Chair", Chair);
        EngineHost.RegisterPrefab("bgProp/Candel", Candel);
        EngineHost.RegisterPrefab("bgProp/Vase", () => new GameObject("Vase", typeof(SpriteRenderer)));
        EngineHost.RegisterPrefab("bgProp/Windows", () => new GameObject("Windows"));
        EngineHost.RegisterPrefab("bgProp/Table", () => new GameObject("Table"));
        EngineHost.RegisterPrefab("bgProp/SChain", () => new GameObject("SChain", typeof(Animator)));
        EngineHost.RegisterPrefab("bgProp/Door", () => new GameObject("Door"));
        EngineHost.RegisterPrefab("bgProp/Barrel", () => new GameObject("Barrel"));
    }

    static GameObject Player()
    {
        // The Player sits on layer 10 with tag "Player", and Npc gives it the 0.8 x 0.9 solid box.
        GameObject o = Npc("Player", "Player", 10);
        // 木棒: 拿到后打开; 前方的触发区判断敌人是否从前面来
        GameObject weapon = Child(o, "Weapon", 0.7f, 0);
        weapon.AddComponent<Animator>();
        // With no offset, the 0.5-wide trigger is centred on the child at x 0.7, so it spans 0.45
        // to 0.95 in front of the player's centre.
        Box(weapon, 0.5f, 0.8f, true);
        weapon.AddComponent<PlayerWeapon>();
        o.AddComponent<PlayerControl>();
        o.AddComponent<PlayerAnimCtrl>();
        return o;
    }

    static GameObject Princess()
    {
        GameObject o = Npc("Princess", "Princess", 9);
        // BlueDiamond is an empty child 0.8 above the princess's centre.
        Child(o, "BlueDiamond", 0, 0.8f);
        o.AddComponent<PrincessControl>();
        return o;
    }

    static GameObject Enemy(string name, bool isPriate)
    {
        GameObject o = Npc(name, "Enemy", 9);
        if (isPriate)
        {
            // child 0: 海盗的刀, 前方的触发区
            GameObject weapon = Child(o, "Weapon", 0.7f, 0);
            Box(weapon, 0.5f, 0.8f, true);
            weapon.AddComponent<EnemyPriateWeapon>();
        }
        // isPriate is set on the controller only after the controller has been added.
        o.AddComponent<EnemyController>().isPriate = isPriate;
        o.AddComponent<EnemyAnimCtrl>();
        return o;
    }

    static GameObject Pig(string name)
    {
        // Pigs share the "Enemy" tag with the other enemies but sit on their own layer, 12.
        GameObject o = Npc(name, "Enemy", 12);
        o.AddComponent<EnemyPigControl>();
        o.AddComponent<EnemyPigAnimCtrl>();
        return o;
    }

    static GameObject Captin()
    {
        GameObject o = Npc("EnemyCaptin", "Captin", 9);
        // 锁链: 攻击时打开; 碰撞盒的偏移一直是 (-3, 0): 盖住前方 0.45 到 2.65 (够到邻格站着的角色),
        // 贴着脚下 (-0.42 到 -0.32), 碰不到地板和格子的 FallDown
        GameObject chain = Child(o, "Chain", 4.55f, -0.37f);
        chain.tag = "Enemy";
        chain.AddComponent<Animator>();
        // The child is at 4.55 and the offset is -3, so the box centre is at 1.55; the half-width
        // of 1.1 gives 0.45 to 2.65, and the height 0.1 around -0.37 gives -0.42 to -0.32.
        Box(chain, 2.2f, 0.1f, true).offset = new Vector2(-3, 0);
        chain.AddComponent<EnemyCaptinChainCtrl>();
        o.AddComponent<EnemyCaptinControl>();
        o.AddComponent<EnemyCaptinAnimCtrl>();
        return o;
    }

    static GameObject Bomb()
    {
        // The bomb is the only Npc built without the 0.8 x 0.9 box; a circle of radius 0.45 takes
        // its place.
        GameObject o = Npc("Bomb", "Bomb", 13, false);
        o.AddComponent<CircleCollider2D>().radius = 0.45f;
        // 爆炸范围 (3 x 3), 爆炸时打开; Kill 炸死海盗、船长, 引爆别的炸弹
        GameObject exp = Child(o, "ExpDis", 0, 0);
        exp.tag = "Bomb";
        Box(exp, 3, 3, true);
        GameObject kill = Child(exp, "Kill", 0, 0);
        kill.tag = "Bomb";
        // Kill is a child of ExpDis with the same 3 x 3 area, so deactivating ExpDis also takes
        // Kill out of the hierarchy.
        Box(kill, 3, 3, true);
        o.AddComponent<BombControl>();
        return o;
    }

    static GameObject Fort()
    {
        GameObject o = Npc("Fort", "Untagged", 0);
        // 子弹从炮台外面生成, 不碰到自己
        Child(o, "ShootPoint", -0.7f, 0);
        o.AddComponent<FortControl>();
        return o;
    }

    static GameObject Bullet()
    {
        // The bullet is tagged "Bomb" and sits on layer 0. Its body is kinematic so that gravity
        // does not pull it, and its only collider is a 0.3 x 0.3 trigger.
        GameObject o = Obj("Bullet", "Bomb", 0);
        o.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        Box(o, 0.3f, 0.3f, true);
        o.AddComponent<BulletMove>();
        return o;
    }

    // 木棒、宝箱钥匙、冰冻药水: 会掉落的实心物品
    static GameObject Item(string name, string tag, System.Type script)
    {
        GameObject o = Obj(name, tag, 0);
        o.AddComponent<Rigidbody2D>();
        // Items get the same 0.8 x 0.9 solid box as the characters, so they rest on the cell's
        // floor the same way.
        Box(o, 0.8f, 0.9f, false);
        o.AddComponent(script);
        return o;
    }

    // 水、火、油: 落到地板上的一层, 比两边的墙窄 (火烧掉碰到的物品); 触发区 ElementTrigger 从它下面 0.2
    // 盖到格子中间以上 (油让角色变慢, 水灭蜡烛, 火点着椅子和蜡烛)
    static GameObject Element(string name, string tag, ElementType type)
    {
        GameObject o = Obj(name, tag, 16);
        o.AddComponent<Rigidbody2D>();
        // The offset shifts the 1.8-wide layer to span -1.4 to 0.4 around the object's origin.
        Box(o, 1.8f, 0.2f, false).offset = new Vector2(-0.5f, 0);
        GameObject trigger = Child(o, "ElementTrigger", -0.5f, 0.7f);
        trigger.tag = tag;
        // The child sits at (-0.5, 0.7), so the trigger spans x -1.8 to 0.8 and y -0.3 to 1.7. Its
        // bottom is 0.2 below the layer's bottom edge at -0.1.
        Box(trigger, 2.6f, 2, true);
        o.AddComponent<ElementPixScript>().type = type;
        return o;
    }

    // 椅子: 本体会掉落、被加热; 子物体的触发区碰到火、爆炸、水和油
    static GameObject Chair()
    {
        GameObject o = Obj("Chair", "Untagged", 16);
        o.AddComponent<Animator>();
        o.AddComponent<Rigidbody2D>();
        Box(o, 0.8f, 0.8f, false);
        // Only the root chair script gets IsParent true; the trigger child's instance keeps the
        // default.
        o.AddComponent<bgPropChair_script>().IsParent = true;
        GameObject inner = Child(o, "ChairTrigger", 0, 0);
        // Child does not copy the parent's layer, so the trigger is set to 16 explicitly.
        inner.layer = 16;
        Box(inner, 0.8f, 0.8f, true);
        inner.AddComponent<bgPropChair_script>();
        return o;
    }

    static GameObject Candel()
    {
        GameObject o = Obj("Candel", "Untagged", 16);
        o.AddComponent<Animator>();
        // The candle has only a trigger and no Rigidbody2D, so it does not fall.
        Box(o, 0.4f, 0.8f, true);
        o.AddComponent<bgPropCandel>();
        return o;
    }

    // 角色: 图片 (冰冻时变色)、动画、音效、会掉落的刚体和 0.8 x 0.9 的碰撞盒
    static GameObject Npc(string name, string tag, int layer, bool box = true)
    {
        GameObject o = Obj(name, tag, layer);
        o.AddComponent<SpriteRenderer>();
        o.AddComponent<Animator>();
        o.AddComponent<AudioSource>();
        o.AddComponent<Rigidbody2D>();
        // Bomb is the only caller that passes box = false.
        if (box)
            Box(o, 0.8f, 0.9f, false);
        return o;
    }

    static GameObject Obj(string name, string tag, int layer)
    {
        GameObject o = new GameObject(name);
        o.tag = tag;
        o.layer = layer;
        return o;
    }

    static GameObject Child(GameObject parent, string name, float x, float y)
    {
        GameObject o = new GameObject(name);
        o.transform.SetParent(parent.transform, false);
        // The Vector2 is widened to a Vector3 with z 0.
        o.transform.localPosition = new Vector2(x, y);
        return o;
    }

    static BoxCollider2D Box(GameObject o, float width, float height, bool trigger)
    {
        // No offset is set here; the chain and the elements change the returned box's offset
        // afterwards.
        BoxCollider2D box = o.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = trigger;
        return box;
    }
}
