/*
 * Builds one cell of a level grid from a JSON row and fills it with walls, arrows, characters,
 * props and random decoration. Awake caches prefabs from Resources, and Start picks a random floor
 * sprite. InitData then walks the row's entries by index (position, bottom edge, left edge, centre
 * contents, hidden flag, timer, click count, hint) and instantiates children under this cell.
 * While it does so it records which sides stay open in left, right and down, and clears the right
 * flag of the cell in OnAGrid whenever this cell's left side closes. Spawned characters and props
 * are registered on MainCamera_script.Instance, and hint keys go to Tests, which can pause the
 * game and show a tutorial image.
 */
using LitJson;
using System;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 每一个网格的生成的脚本
/// </summary>
public class Grid_script : MonoBehaviour
{
    /// <summary>
    /// 网格的坐标
    /// </summary>
    private Vector2 pos = new Vector2(-1, -1);

    /// <summary>
    /// Plain wrapper over pos. The value stays at (-1,-1) until InitData reads entry 0, so reading
    /// it earlier gives that placeholder instead of a real grid coordinate.
    /// </summary>
    public Vector2 Pos
    {
        get
        {
            return pos;
        }

        set
        {
            pos = value;
        }
    }

    public Text Pos_text;//网格的坐标显示
    /// <summary>
    /// Indexed by centre slot in InitData, with slot numbers above 2 clamped to index 2, and by
    /// Random.Range(0, 3) in InsbgProp, so the array needs at least three entries.
    /// </summary>
    public Text[] Center_text;//网格内容显示
    /// <summary>
    /// InsbgProp picks one of these with Random.Range(0, 3), which returns 0, 1 or 2, so at least
    /// three sprites are required.
    /// </summary>
    public Sprite[] VaseSprites;
    /// <summary>
    /// Start indexes this with Random.Range(0, 5), which gives 0 to 4, so five floor sprites must
    /// be assigned or the lookup goes out of range.
    /// </summary>
    public Sprite[] ThisSprites;//图片数组
    public MainCamera_script mainCamera_Script;//相机的脚本
    public GameObject Key_obj;//箭头的预制体
    public Transform LeftUpPoint;//瓷器的生成偏移
    public Transform RightBottomPoint;//蜡烛的生成偏移
    public GameObject Wall_obj;//墙的预制体
    public Transform wallLeftPoint;//墙的偏移
    public Transform wallBottomPoint;//墙的偏移
    /// <summary>
    /// Whenever this cell's left side is closed, the right flag of this neighbour is set false too,
    /// so both cells agree the shared edge is blocked. If it is still null when InitData runs, only
    /// this cell's flag changes.
    /// </summary>
    public Grid_script OnAGrid;//在此网格左侧的网格
    /// <summary>
    /// Stays in its scene state unless entry 4 of the row has more than one comma-separated part,
    /// in which case InitData activates it.
    /// </summary>
    public GameObject LeftBottomColl;
    /// <summary>
    /// 网格元素
    /// </summary>
    public MapPixType Element
    {
        get
        {
            // Looks up the GirdElementScript twice. A cell without that component reports
            // MapPixType.None rather than throwing.
            if (this.GetComponent<GirdElementScript>() != null)
            {
                return this.GetComponent<GirdElementScript>().Type;
            }
            else
            {
                return MapPixType.None;
            }
        }
    }

    /// <summary>
    /// 是否左侧允许链接
    /// </summary>
    public bool left = true;
    /// <summary>
    /// 是否右侧允许链接
    /// </summary>
    public bool right = true;
    /// <summary>
    /// 是否下方允许链接
    /// </summary>
    public bool down = true;

    /// <summary>
    /// Only pos is set here; left, right and down keep their field initialisers of true.
    /// </summary>
    public Grid_script(Vector2 pos) { this.pos = pos; }
    /// <summary>
    /// Awake later assigns true to all three flags, so the side values passed here do not survive
    /// once Awake has run on this component.
    /// </summary>
    public Grid_script(Vector2 pos, bool left, bool right, bool down)
    {
        this.pos = pos;
        this.left = left;
        this.right = right;
        this.down = down;
    }
    #region 各种预制体
    /// <summary>
    /// 海盗预制体
    /// </summary>
    private GameObject player;
    /// <summary>
    /// 公主预制体
    /// </summary>
    private GameObject princess;
    /// <summary>
    /// 游客预制体
    /// </summary>
    private GameObject enemy;
    /// <summary>
    /// 猪预制体
    /// </summary>
    private GameObject enemyPig;
    /// <summary>
    /// 船长预制体
    /// </summary>
    private GameObject enemyCaptin;
    /// <summary>
    /// 炸弹预制体
    /// </summary>
    private GameObject bomb;
    /// <summary>
    /// 炮台预制体
    /// </summary>
    private GameObject fort;
    /// <summary>
    /// 水预制体
    /// </summary>
    private GameObject water;
    /// <summary>
    /// 炎预制体
    /// </summary>
    private GameObject fire;
    /// <summary>
    /// 油预制体
    /// </summary>
    private GameObject oil;
    /// <summary>
    /// 木棒
    /// </summary>
    private GameObject woodenClub;
    /// <summary>
    /// 冰块
    /// </summary>
    private GameObject icePotion;
    /// <summary>
    /// 宝箱
    /// </summary>
    private GameObject chestProp;
    /// <summary>
    /// 路障
    /// </summary>
    private GameObject RoadBlock;
    /// <summary>
    /// 平衡踏板
    /// </summary>
    private GameObject BalancedPedal;
    /// <summary>
    /// 海盗
    /// </summary>
    private GameObject Priate;
    /// <summary>
    /// 宝箱钥匙
    /// </summary>
    private GameObject ChestKey;
    /// <summary>
    /// 椅子
    /// </summary>
    private GameObject Chair;
    /// <summary>
    /// 蜡烛
    /// </summary>
    private GameObject Candel;
    /// <summary>
    /// 花瓶
    /// </summary>
    public GameObject Vase;
    /// <summary>
    /// 窗户
    /// </summary>
    private GameObject window;
    /// <summary>
    /// 桌子
    /// </summary>
    private GameObject Table;
    /// <summary>
    /// 三角铁
    /// </summary>
    private GameObject SChain;
    /// <summary>
    /// 门
    /// </summary>
    private GameObject Door;
    /// <summary>
    /// 陷阱
    /// </summary>
    private GameObject Barrel;
    /// <summary>
    /// 陷阱墙1
    /// </summary>
    private GameObject HazardWall_0;
    /// <summary>
    /// 陷阱墙2
    /// </summary>
    private GameObject ShankeHazardWall;
    /// <summary>
    /// 陷阱墙3
    /// </summary>
    private GameObject ConHazardWall;
    /// <summary>
    /// 左侧陷阱墙1
    /// </summary>
    private GameObject HazardWall_1_0;
    /// <summary>
    /// 左侧，陷阱墙2
    /// </summary>
    private GameObject ShankeHazardWall_Left;
    /// <summary>
    /// 左侧，陷阱墙3
    /// </summary>
    private GameObject ConHazardWall_Left;
    #endregion

    /// <summary>
    /// 初始化
    /// </summary>
    private void Awake()
    {
        #region 自定义
        // Opens every side before any data is read, so InitData starts from an unblocked cell and
        // only needs to close the sides the row describes.
        left = right = down = true;
        // Each prefab is loaded once per cell and kept in a field, and InitData and InsbgProp
        // instantiate copies from these fields. Resources.Load returns null for a path that does
        // not exist, and instantiating that null later throws.
        player = Resources.Load<GameObject>("NPCPrefab/Player");
        princess = Resources.Load<GameObject>("NPCPrefab/Princess");
        enemy = Resources.Load<GameObject>("NPCPrefab/Enemy");
        enemyPig = Resources.Load<GameObject>("NPCPrefab/EnemyPig");
        bomb = Resources.Load<GameObject>("NPCPrefab/Bomb");
        fort = Resources.Load<GameObject>("NPCPrefab/Fort");
        // Water, fire and oil are loaded from the Resources root, not from a subfolder like the
        // character prefabs.
        water = Resources.Load<GameObject>("WaterCreatPoint");
        fire = Resources.Load<GameObject>("FireCreatPoint");
        oil = Resources.Load<GameObject>("OilCreatPoint");
        woodenClub = Resources.Load<GameObject>("NPCPrefab/Weapon");
        enemyCaptin = Resources.Load<GameObject>("NPCPrefab/EnemyCaptin");
        icePotion = Resources.Load<GameObject>("bgProp/IcePotion");
        chestProp = Resources.Load<GameObject>("MapPrefab/ChestProp");
        RoadBlock = Resources.Load<GameObject>("MapPrefab/RoadBlock");
        BalancedPedal = Resources.Load<GameObject>("MapPrefab/BalancedPedal");
        Priate = Resources.Load<GameObject>("NPCPrefab/EnemyPriate");
        ChestKey = Resources.Load<GameObject>("NPCPrefab/ChestKey");
        //背景组件
        Chair = Resources.Load<GameObject>("bgProp/Chair");
        // These background props are mostly used by InsbgProp for random decoration. Door is the
        // exception: InitData places it whenever a PLAYER token is read.
        Candel = Resources.Load<GameObject>("bgProp/Candel");
        Vase = Resources.Load<GameObject>("bgProp/Vase");
        window = Resources.Load<GameObject>("bgProp/Windows");
        Table = Resources.Load<GameObject>("bgProp/Table");
        SChain = Resources.Load<GameObject>("bgProp/SChain");
        Door = Resources.Load<GameObject>("bgProp/Door");
        Barrel = Resources.Load<GameObject>("bgProp/Barrel");
        // The bottom-edge variants are used by entry 1 of the row and the left-edge variants by
        // entry 2, so each hazard wall type needs both a bottom and a left prefab.
        HazardWall_0 =Resources.Load<GameObject>("MapPrefab/HazardWall_Bottom/HazardWall_0");
        ShankeHazardWall = Resources.Load<GameObject>("MapPrefab/HazardWall_Bottom/ShankeHazardWall");
        ConHazardWall = Resources.Load<GameObject>("MapPrefab/HazardWall_Bottom/ConHazardWall");
        HazardWall_1_0 = Resources.Load<GameObject>("MapPrefab/HazardWall_Left/HazardWall_1_0");
        ShankeHazardWall_Left = Resources.Load<GameObject>("MapPrefab/HazardWall_left/ShankeHazardWall_Left");
        ConHazardWall_Left = Resources.Load<GameObject>("MapPrefab/HazardWall_left/ConHazardWall_Left");
        #endregion
    }
    /// <summary>
    /// 开始时设置地面
    /// </summary>
    void Start()
    {
        // The integer overload of Random.Range excludes its upper bound, so a is 0 to 4 and picks
        // one of the first five floor sprites.
        int a = UnityEngine.Random.Range(0, 5);
        this.gameObject.GetComponent<SpriteRenderer>().sprite = ThisSprites[a];
    }

    /// <summary>
    /// These scratch fields are overwritten for every entry in InitData's loop; they hold only the
    /// most recent entry and its comma-split parts.
    /// </summary>
    string str1;//获取字符串
    string[] str2;//暂时存储处理字符串
    /// <summary>
    /// Kept after InitData returns because InsbgProp reads entry 4 again to decide whether to
    /// decorate the cell.
    /// </summary>
    JsonData cellJson;
    /// <summary>
    /// 读取数据生成内容（已经替换过的自定义方法）
    /// 存入读取的json文件
    /// </summary>
    public void InitData(JsonData json)
    {
        // Stored first so the InsbgProp calls at the end of this method can re-read the
        // hidden-flag entry from the same row.
        cellJson = json;
        #region 自定义其他
        // Entries are handled in index order. That order matters because entry 0 sets pos before
        // entry 3 hands it to spawned characters, and entry 1 decides down before entry 2 can
        // close it again. A row shorter than eight entries just skips the missing cases, and
        // entries past index 7 match no case.
        for (int i = 0; i < json.Count; i++)
        {
            // Each entry is turned into a string and split on commas. For example,
            // "KEY,-0.5,0,180,x" becomes the tokens KEY, -0.5, 0, 180 and x, and every branch
            // below reads its arguments from these tokens by position.
            str1 = json[i].ToString();
            str2 = str1.Split(',');
            ///判断传进来的字符串数组
            switch (i)
            {
                #region    0 位置 1 下方  2 左侧  3 中间 4 是否隐藏  5 时间数据
                // Entry 0 is the cell coordinate written as two numbers. The label shows them in
                // the given order.
                case 0:
                    Pos_text.text = "位置:" + str2[0] + "," + str2[1];
                    // The two numbers are swapped when stored. For example, "3,5" shows as
                    // "位置:3,5" but gives pos = (5, 3), so x comes from the second number and y
                    // from the first. float.Parse throws on a non-numeric token.
                    pos = new Vector2(float.Parse(str2[1]), float.Parse(str2[0]));
                    break;
                // Entry 1 describes the bottom edge; its first token chooses what sits there.
                // Walls of any kind close down, while arrows close sides depending on their offset
                // and rotation.
                case 1:
                    #region ***墙
                    // ToUpper makes the keyword match case-insensitive. A plain wall is placed at
                    // wallBottomPoint and gets InsThis(0), whereas the left-edge branch passes 1.
                    if (str2[0].ToUpper() == "WALL")
                    {
                        //生成墙
                        GameObject obj = Instantiate(Wall_obj, wallBottomPoint.position, Quaternion.identity);
                        // Parenting makes the wall move and be destroyed together with the cell.
                        obj.transform.parent = this.transform;
                        obj.GetComponent<Wall_script>().InsThis(0);
                        down = false;
                    }
                    #endregion 
                    #region +++++++++++++
                    #region 火焰墙
                    else if (str2[0].ToUpper() == "HAZARDWALL")
                    {
                        // The second token is read with bool.Parse, which accepts "true" or
                        // "false" in any letter case. It throws a FormatException on other text
                        // and an index error if the token is missing. ThisGrid gives the wall a
                        // reference back to this cell.
                        GameObject obj = Instantiate(HazardWall_0, wallBottomPoint.position, Quaternion.identity);
                        obj.transform.parent = this.transform;
                        obj.GetComponent<HazardWall_script>().ThisGrid = this;
                        obj.GetComponent<HazardWall_script>().IsHazard = bool.Parse(str2[1]);
                        down = false;
                    }
                    #endregion
                    #region 交替火焰墙
                    else if (str2[0].ToUpper() == "SHANKEHAZARDWALL")
                    {
                        // Same pattern as the plain hazard wall, but with the alternating
                        // variant's prefab and script; down is closed in the same way.
                        GameObject obj = Instantiate(ShankeHazardWall, wallBottomPoint.position, Quaternion.identity);
                        obj.transform.parent = this.transform;
                        obj.GetComponent<ShankeHazardWall_script>().ThisGrid = this;
                        obj.GetComponent<ShankeHazardWall_script>().IsHazard = bool.Parse(str2[1]);
                        down = false;
                    }
                    #endregion
                    #region 冰冻火焰墙
                    else if (str2[0].ToUpper() == "CONHAZARDWALL")
                    {
                        // Same pattern as the other hazard walls, using ConHazardWall as the
                        // component type on the bottom edge.
                        GameObject obj = Instantiate(ConHazardWall, wallBottomPoint.position, Quaternion.identity);
                        obj.transform.parent = this.transform;
                        obj.GetComponent<ConHazardWall>().ThisGrid = this;
                        obj.GetComponent<ConHazardWall>().IsHazard = bool.Parse(str2[1]);
                        down = false;
                    }
                    #endregion
                    #endregion
                    #region ***箭头
                    else if (str2[0].ToUpper() == "KEY")
                    {
                        // An arrow line needs at least five tokens. Tokens 1 and 2 are its local
                        // offset inside the cell, token 3 is its rotation in degrees, and token 4
                        // is passed unchanged to Key_script.InsThis.
                        Vector2 keyTrans = new Vector2(float.Parse(str2[1]), float.Parse(str2[2]));
                        float x1 = float.Parse(str2[1]);
                        float y1 = float.Parse(str2[2]);
                        float r = float.Parse(str2[3]);
                        // A horizontal offset together with a rotation of exactly 0 or 180 closes
                        // the side that the offset points to. For example, x = -0.5 with r = 180
                        // closes left and the neighbour's right, while x = 0.5 with r = 0 closes
                        // right. With x = 0 neither side changes. The check uses exact float
                        // equality, so 180 matches but 179.9 does not.
                        if (x1 < 0 )
                        {
                            if (r ==180 || r == 0)
                            {
                                left = false;
                                if (OnAGrid != null) { OnAGrid.right = false; }
                            }
                        }
                        else if (x1 > 0)
                        {
                            if (r == 180 || r == 0)
                            {
                                right = false;
                            }
                        }
                        // A vertical offset together with a rotation of 90 or 270 closes down,
                        // whether the offset is above or below the centre. An arrow at y = 0
                        // leaves down as it was.
                        if (y1 < 0)
                        {
                            if (r == 270 || r == 90)
                            {
                                down = false;
                            }
                        }
                        else if (y1 > 0)
                        {
                            if (r == 270 || r == 90)
                            {
                                down = false;
                            }
                        }
                        // The arrow is created at the origin and then placed with localPosition
                        // after parenting, so the offset from the row is measured from the cell's
                        // own position.
                        GameObject keyobj = Instantiate(Key_obj, Vector2.zero, Quaternion.identity);
                        keyobj.transform.parent = this.transform;
                        keyobj.transform.localPosition = keyTrans;
                        keyobj.GetComponent<Key_script>().ThisGridScript = this;
                        // The third argument is false for plain arrows. The KEY2 branch passes
                        // true, which is the only difference in the call itself.
                        keyobj.GetComponent<Key_script>().InsThis(r,str2[4],false);
                        // The start-scene state is copied from the camera script at creation time,
                        // so a later change on the camera does not reach arrows that already
                        // exist.
                        keyobj.GetComponent<Key_script>().IsStartScene = mainCamera_Script.IsStartScene;
                    }
                    #endregion
                    #region ***花边箭头
                    else if (str2[0].ToUpper() == "KEY2")
                    {
                        // KEY2 applies the same offset and rotation rules as KEY to the side flags
                        // before it spawns its arrow.
                        Vector2 keyTrans = new Vector2(float.Parse(str2[1]), float.Parse(str2[2]));
                        float x1 = float.Parse(str2[1]);
                        float y1 = float.Parse(str2[2]);
                        float r = float.Parse(str2[3]);
                        if (x1 < 0)
                        {
                            if (r == 180 || r == 0)
                            {
                                left = false;
                                if (OnAGrid != null) { OnAGrid.right = false; }
                            }
                        }
                        else if (x1 > 0)
                        {
                            if (r == 180 || r == 0)
                            {
                                right = false;
                            }
                        }
                        if (y1 < 0)
                        {
                            if (r == 270 || r == 90)
                            {
                                down = false;
                            }
                        }
                        else if (y1 > 0)
                        {
                            if (r == 270 || r == 90)
                            {
                                down = false;
                            }
                        }
                        GameObject keyobj = Instantiate(Key_obj, Vector2.zero, Quaternion.identity);
                        keyobj.transform.parent = this.transform;
                        keyobj.transform.localPosition = keyTrans;
                        keyobj.GetComponent<Key_script>().ThisGridScript = this;
                        keyobj.GetComponent<Key_script>().InsThis(r, str2[4], true);
                        keyobj.GetComponent<Key_script>().IsStartScene = mainCamera_Script.IsStartScene ;
                        // Assigning a null parent after localPosition keeps the world position
                        // just computed. The arrow stays where it was placed, but it no longer
                        // moves or gets destroyed with this cell.
                        keyobj.transform.parent = null;
                    }
                    #endregion
                    #region ***非金属箭头（由于之前没写透明金属标识符，所以产生两组非金属箭头，一组可以点击一组不可以代表透明）
                    else if (str2[0].ToUpper() == "Key3")
                    {
                        Vector2 keyTrans = new Vector2(float.Parse(str2[1]), float.Parse(str2[2]));
                        float x1 = float.Parse(str2[1]);
                        float y1 = float.Parse(str2[2]);
                        float r = float.Parse(str2[3]);
                        if (x1 < 0)
                        {
                            if (r == 180 || r == 0)
                            {
                                left = false;
                                if (OnAGrid != null) { OnAGrid.right = false; }
                            }
                        }
                        else if (x1 > 0)
                        {
                            if (r == 180 || r == 0)
                            {
                                right = false;
                            }
                        }
                        if (y1 < 0)
                        {
                            if (r == 270 || r == 90)
                            {
                                down = false;
                            }
                        }
                        else if (y1 > 0)
                        {
                            if (r == 270 || r == 90)
                            {
                                down = false;
                            }
                        }
                        GameObject keyobj = Instantiate(Key_obj, Vector2.zero, Quaternion.identity);
                        keyobj.transform.parent = this.transform;
                        keyobj.transform.localPosition = keyTrans;
                        keyobj.GetComponent<Key_script>().ThisGridScript = this;
                        keyobj.GetComponent<Key_script>().InsThis(r, str2[4], false);
                        keyobj.GetComponent<Key_script>().IsStartScene = mainCamera_Script.IsStartScene;
                        keyobj.GetComponent<Key_script>().IsDonDown = true;
                    }
                    #endregion
                    #region ***硬非金属箭头
                    else if (str2[0].ToUpper() == "KEY3")
                    {
                        // KEY3 follows the same side-closing rules as KEY, and additionally sets
                        // IsDonDown to true on the arrow; here that happens before InsThis is
                        // called.
                        Vector2 keyTrans = new Vector2(float.Parse(str2[1]), float.Parse(str2[2]));
                        float x1 = float.Parse(str2[1]);
                        float y1 = float.Parse(str2[2]);
                        float r = float.Parse(str2[3]);
                        if (x1 < 0)
                        {
                            if (r == 180 || r == 0)
                            {
                                left = false;
                                if (OnAGrid != null) { OnAGrid.right = false; }
                            }
                        }
                        else if (x1 > 0)
                        {
                            if (r == 180 || r == 0)
                            {
                                right = false;
                            }
                        }
                        if (y1 < 0)
                        {
                            if (r == 270 || r == 90)
                            {
                                down = false;
                            }
                        }
                        else if (y1 > 0)
                        {
                            if (r == 270 || r == 90)
                            {
                                down = false;
                            }
                        }
                        GameObject keyobj = Instantiate(Key_obj, Vector2.zero, Quaternion.identity);
                        keyobj.transform.parent = this.transform;
                        keyobj.transform.localPosition = keyTrans;
                        keyobj.GetComponent<Key_script>().ThisGridScript = this;
                        keyobj.GetComponent<Key_script>().IsDonDown = true;
                        keyobj.GetComponent<Key_script>().InsThis(r, str2[4], false);
                        keyobj.GetComponent<Key_script>().IsStartScene = mainCamera_Script.IsStartScene;
                    }
                    #endregion
                    else
                    {
                        // Any other first token, such as NO or an empty field, leaves the bottom
                        // open. An arrow in entry 2 can still set down to false afterwards,
                        // because entry 2 is read later.
                        down = true;
                    }
                    break;
                #endregion
                #region    2  左侧
                // Entry 2 describes the left edge and mirrors entry 1. Walls are placed at
                // wallLeftPoint and close this cell's left side together with the neighbour's
                // right side.
                case 2:
                    #region ***墙
                    if (str2[0].ToUpper() == "WALL")
                    {
                        //生成墙
                        GameObject obj = Instantiate(Wall_obj, wallLeftPoint.position, Quaternion.identity);
                        obj.transform.parent = this.transform;
                        // InsThis receives 1 for a left wall, where the bottom wall receives 0;
                        // both values come from the branch, not from the row.
                        obj.GetComponent<Wall_script>().InsThis(1);
                        left = false;
                        if (OnAGrid != null) { OnAGrid.right = false; }
                    }
                    #endregion
                    #region +++++++++++++
                    #region 火焰墙
                    else if (str2[0].ToUpper() == "HAZARDWALL")
                    {
                        // The left-edge hazard prefabs carry their own _Left script types, so the
                        // component looked up here differs from the bottom-edge branch even though
                        // the fields set are the same.
                        GameObject obj = Instantiate(HazardWall_1_0, wallLeftPoint.position, Quaternion.identity);
                        obj.transform.parent = this.transform;
                        obj.GetComponent<HazardWall_Left_script>().ThisGrid = this;
                        obj.GetComponent<HazardWall_Left_script>().IsHazard = bool.Parse(str2[1]);
                        left = false;
                        if (OnAGrid != null) { OnAGrid.right = false; }
                    }
                    #endregion
                    #region 交替火焰墙
                    else if (str2[0].ToUpper() == "SHANKEHAZARDWALL")
                    {
                        GameObject obj = Instantiate(ShankeHazardWall_Left, wallLeftPoint.position, Quaternion.identity);
                        obj.transform.parent = this.transform;
                        obj.GetComponent<ShankeHazardWall_Left_script>().ThisGrid = this;
                        obj.GetComponent<ShankeHazardWall_Left_script>().IsHazard = bool.Parse(str2[1]);
                        left = false;
                        if (OnAGrid != null) { OnAGrid.right = false; }
                    }
                    #endregion
                    #region 冰冻火焰墙
                    else if (str2[0].ToUpper() == "CONHAZARDWALL")
                    {
                        GameObject obj = Instantiate(ConHazardWall_Left, wallLeftPoint.position, Quaternion.identity);
                        obj.transform.parent = this.transform;
                        obj.GetComponent<ConHazardWall_Left_script>().ThisGrid = this;
                        obj.GetComponent<ConHazardWall_Left_script>().IsHazard = bool.Parse(str2[1]);
                        left = false;
                        if (OnAGrid != null) { OnAGrid.right = false; }
                    }
                    #endregion
                    #endregion
                    #region ***箭头
                    else if (str2[0].ToUpper() == "KEY")
                    {
                        // Arrows on the left edge use exactly the same offset and rotation rules
                        // as those on the bottom edge, so depending on their data they can close
                        // left, right or down.
                        Vector2 keyTrans = new Vector2(float.Parse(str2[1]), float.Parse(str2[2]));
                        float x1 = float.Parse(str2[1]);
                        float y1 = float.Parse(str2[2]);
                        float r = float.Parse(str2[3]);
                        if (x1 < 0)
                        {
                            if (r == 180 || r == 0)
                            {
                                left = false;
                                if (OnAGrid != null) { OnAGrid.right = false; }
                            }
                        }
                        else if (x1 > 0)
                        {
                            if (r == 180 || r == 0)
                            {
                                right = false;
                            }
                        }
                        if (y1 < 0)
                        {
                            if (r == 270 || r == 90)
                            {
                                down = false;
                            }
                        }
                        else if (y1 > 0)
                        {
                            if (r == 270 || r == 90)
                            {
                                down = false;
                            }
                        }
                        GameObject keyobj = Instantiate(Key_obj, Vector2.zero, Quaternion.identity);
                        keyobj.transform.parent = this.transform;
                        keyobj.transform.localPosition = keyTrans;
                        keyobj.GetComponent<Key_script>().ThisGridScript = this;
                        keyobj.GetComponent<Key_script>().InsThis(r, str2[4], false);
                        keyobj.GetComponent<Key_script>().IsStartScene = mainCamera_Script.IsStartScene;
                    }
                    #endregion
                    #region ***花边箭头
                    else if (str2[0].ToUpper() == "KEY2")
                    {
                        Vector2 keyTrans = new Vector2(float.Parse(str2[1]), float.Parse(str2[2]));
                        float x1 = float.Parse(str2[1]);
                        float y1 = float.Parse(str2[2]);
                        float r = float.Parse(str2[3]);
                        if (x1 < 0)
                        {
                            if (r == 180 || r == 0)
                            {
                                left = false;
                                if (OnAGrid != null) { OnAGrid.right = false; }
                            }
                        }
                        else if (x1 > 0)
                        {
                            if (r == 180 || r == 0)
                            {
                                right = false;
                            }
                        }
                        if (y1 < 0)
                        {
                            if (r == 270 || r == 90)
                            {
                                down = false;
                            }
                        }
                        else if (y1 > 0)
                        {
                            if (r == 270 || r == 90)
                            {
                                down = false;
                            }
                        }
                        GameObject keyobj = Instantiate(Key_obj, Vector2.zero, Quaternion.identity);
                        keyobj.transform.parent = this.transform;
                        keyobj.transform.localPosition = keyTrans;
                        keyobj.GetComponent<Key_script>().ThisGridScript = this;
                        keyobj.GetComponent<Key_script>().InsThis(r, str2[4], true);
                        keyobj.GetComponent<Key_script>().IsStartScene = mainCamera_Script.IsStartScene;
                        // As with KEY2 on the bottom edge, the arrow is detached after placement
                        // and keeps its world position but not its parent.
                        keyobj.transform.parent = null;
                    }
                    #endregion
                    #region ***非金属箭头
                    else if (str2[0].ToUpper() == "KEY3")
                    {
                        Vector2 keyTrans = new Vector2(float.Parse(str2[1]), float.Parse(str2[2]));
                        float x1 = float.Parse(str2[1]);
                        float y1 = float.Parse(str2[2]);
                        float r = float.Parse(str2[3]);
                        if (x1 < 0)
                        {
                            if (r == 180 || r == 0)
                            {
                                left = false;
                                if (OnAGrid != null) { OnAGrid.right = false; }
                            }
                        }
                        else if (x1 > 0)
                        {
                            if (r == 180 || r == 0)
                            {
                                right = false;
                            }
                        }
                        if (y1 < 0)
                        {
                            if (r == 270 || r == 90)
                            {
                                down = false;
                            }
                        }
                        else if (y1 > 0)
                        {
                            if (r == 270 || r == 90)
                            {
                                down = false;
                            }
                        }
                        GameObject keyobj = Instantiate(Key_obj, Vector2.zero, Quaternion.identity);
                        keyobj.transform.parent = this.transform;
                        keyobj.transform.localPosition = keyTrans;
                        keyobj.GetComponent<Key_script>().ThisGridScript = this;
                        // The arrow gets IsDonDown before InsThis, matching the KEY3 order used
                        // for the bottom edge.
                        keyobj.GetComponent<Key_script>().IsDonDown = true;
                        keyobj.GetComponent<Key_script>().InsThis(r, str2[4], false);
                        keyobj.GetComponent<Key_script>().IsStartScene = mainCamera_Script.IsStartScene;
                    }
                    #endregion
                    else
                    {
                        // With no wall or arrow here, the left side is marked open again. The
                        // neighbour's right flag mirrors it, so it is set to true as well, which
                        // replaces any false value it already had.
                        left = true;
                        if (OnAGrid != null)
                        {
                            OnAGrid.right = true;
                        }
                    }
                    break;
                #endregion
                #region    3   中间
                // Entry 3 lists the centre contents. j counts item slots and k counts tokens; both
                // advance each pass, but ENEMY, PROP, GUN and BURSTCANNON consume extra tokens
                // with k++. For example, "PLAYER,ENEMY,PIG,NO" puts the player in slot 0, a pig in
                // slot 1 labelled PIG, and the text NO in slot 2's label.
                case 3:
                    for (int j = 0, k = 0; k < str2.Length; j++, k++) //j代表物品的序列
                    {
                        switch (str2[k].ToUpper())
                        {
                            case "NO":
                                // Slot numbers above 2 write to the last label, so a long list
                                // keeps overwriting Center_text[2] instead of indexing past the
                                // array.
                                if (j > 2)
                                {
                                    Center_text[2].text = str2[k];
                                    break;
                                }
                                Center_text[j].text = str2[k];
                                break;
                            #region ---人
                            // Characters stand at local x = -0.5 + j and y = -1. That gives -0.5,
                            // 0.5 and 1.5 for slots 0, 1 and 2, and larger slot numbers keep
                            // moving right.
                            case "PLAYER":
                                {
                                    GameObject obj = Instantiate(player);
                                    obj.transform.SetParent(this.gameObject.transform);
                                    obj.transform.localPosition = new Vector2(-0.5f + j, -1);
                                    if (obj.GetComponent<PlayerControl>() != null)
                                    {
                                        obj.GetComponent<PlayerControl>().Pos = pos;
                                        // The camera holds a single Player reference, so a second
                                        // PLAYER token in any cell replaces the first one.
                                        MainCamera_script.Instance.Player = obj.GetComponent<PlayerControl>();
                                    }
                                    // A door is placed at a fixed local position under every
                                    // PLAYER token, whichever slot the player is in.
                                    GameObject door = Instantiate(Door);
                                    door.transform.parent = this.transform;
                                    door.transform.localPosition = new Vector2(0, -0.9f);
                                    if (j > 2)
                                    {
                                        Center_text[2].text = str2[k];
                                        break;
                                    }
                                    Center_text[j].text = str2[k];
                                }
                                break;
                            // NPC spawns the princess prefab and registers it as the camera's
                            // single Princess, then labels the slot with the raw NPC token.
                            case "NPC":
                                {
                                    GameObject obj = Instantiate(princess);
                                    obj.transform.SetParent(this.gameObject.transform);
                                    obj.transform.localPosition = new Vector2(-0.5f + j, -1);
                                    if (obj.GetComponent<PrincessControl>() != null)
                                    {
                                        obj.GetComponent<PrincessControl>().Pos = pos;
                                        MainCamera_script.Instance.Princess = obj.GetComponent<PrincessControl>();
                                    }
                                    if (j > 2)
                                    {
                                        Center_text[2].text = str2[k];
                                        break;
                                    }
                                    Center_text[j].text = str2[k];
                                }
                                break;
                            case "ENEMY":
                                // ENEMY reads its subtype from the next token, and the slot label
                                // shows that subtype instead of the word ENEMY. If ENEMY is the
                                // last token, reading str2[k] throws an index error. An unknown
                                // subtype gets a label but spawns nothing.
                                k++;
                                if (j > 2)
                                {
                                    Center_text[2].text = str2[k];
                                }
                                else
                                {
                                    Center_text[j].text = str2[k];
                                }
                                switch (str2[k].ToUpper())
                                {
                                    // Every pig variant is added to pigList, and only when its
                                    // prefab actually carries an EnemyPigControl.
                                    case "PIG":
                                        GameObject pigobj = Instantiate(enemyPig);
                                        pigobj.transform.SetParent(this.gameObject.transform);
                                        pigobj.transform.localPosition = new Vector2(-0.5f + j, -1);
                                        if (pigobj.GetComponent<EnemyPigControl>() != null)
                                        {
                                            pigobj.GetComponent<EnemyPigControl>().Pos = pos;
                                            MainCamera_script.Instance.pigList.Add(pigobj.GetComponent<EnemyPigControl>());
                                        }
                                        break;
                                    case "PIG2":
                                        // Unlike the cached prefabs, the numbered variants are
                                        // loaded from Resources each time one is spawned.
                                        GameObject pigobjs2 = Resources.Load<GameObject>("NPCPrefab/EnemyPig2");
                                        GameObject enemyPig2 = Instantiate(pigobjs2);
                                        enemyPig2.transform.SetParent(this.gameObject.transform);
                                        enemyPig2.transform.localPosition = new Vector2(-0.5f + j, -1);
                                        if (enemyPig2.GetComponent<EnemyPigControl>() != null)
                                        {
                                            enemyPig2.GetComponent<EnemyPigControl>().Pos = pos;
                                            MainCamera_script.Instance.pigList.Add(enemyPig2.GetComponent<EnemyPigControl>());
                                        }
                                        break;
                                    case "PIG3":
                                        GameObject pigobjs3 = Resources.Load<GameObject>("NPCPrefab/EnemyPig3");
                                        GameObject enemyPig3 = Instantiate(pigobjs3);
                                        enemyPig3.transform.SetParent(this.gameObject.transform);
                                        enemyPig3.transform.localPosition = new Vector2(-0.5f + j, -1);
                                        if (enemyPig3.GetComponent<EnemyPigControl>() != null)
                                        {
                                            enemyPig3.GetComponent<EnemyPigControl>().Pos = pos;
                                            MainCamera_script.Instance.pigList.Add(enemyPig3.GetComponent<EnemyPigControl>());
                                        }
                                        break;
                                    case "PIG4":
                                        GameObject pigobjs4 = Resources.Load<GameObject>("NPCPrefab/EnemyPig4");
                                        GameObject enemyPig4 = Instantiate(pigobjs4);
                                        enemyPig4.transform.SetParent(this.gameObject.transform);
                                        enemyPig4.transform.localPosition = new Vector2(-0.5f + j, -1);
                                        if (enemyPig4.GetComponent<EnemyPigControl>() != null)
                                        {
                                            enemyPig4.GetComponent<EnemyPigControl>().Pos = pos;
                                            MainCamera_script.Instance.pigList.Add(enemyPig4.GetComponent<EnemyPigControl>());
                                        }
                                        break;
                                    // Visitors and pirates both register through EnemyController
                                    // into enemyList, so other code treats them as the same kind
                                    // of enemy list entry.
                                    case "PEOPLE":
                                        GameObject EnemyObj = Instantiate(enemy);
                                        EnemyObj.transform.SetParent(this.gameObject.transform);
                                        EnemyObj.transform.localPosition = new Vector2(-0.5f + j, -1);
                                        if (EnemyObj.GetComponent<EnemyController>() != null)
                                        {
                                            EnemyObj.GetComponent<EnemyController>().Pos = pos;
                                            MainCamera_script.Instance.enemyList.Add(EnemyObj.GetComponent<EnemyController>());
                                        }
                                        break;
                                    case "PEOPLE2":
                                        GameObject Enemys2 = Resources.Load<GameObject>("NPCPrefab/Enemy2");
                                        GameObject ene2 = Instantiate(Enemys2);
                                        ene2.transform.SetParent(this.gameObject.transform);
                                        ene2.transform.localPosition = new Vector2(-0.5f + j, -1);
                                        if (ene2.GetComponent<EnemyController>() != null)
                                        {
                                            ene2.GetComponent<EnemyController>().Pos = pos;
                                            MainCamera_script.Instance.enemyList.Add(ene2.GetComponent<EnemyController>());
                                        }
                                        break;
                                    case "PEOPLE3":
                                        GameObject Enemys3 = Resources.Load<GameObject>("NPCPrefab/Enemy3");
                                        GameObject ene3 = Instantiate(Enemys3);
                                        ene3.transform.SetParent(this.gameObject.transform);
                                        ene3.transform.localPosition = new Vector2(-0.5f + j, -1);
                                        if (ene3.GetComponent<EnemyController>() != null)
                                        {
                                            ene3.GetComponent<EnemyController>().Pos = pos;
                                            MainCamera_script.Instance.enemyList.Add(ene3.GetComponent<EnemyController>());
                                        }
                                        break;
                                    // Captains are kept in their own captinList.
                                    case "CAPTAIN":
                                        GameObject captinobj = Instantiate(enemyCaptin);
                                        captinobj.transform.SetParent(this.gameObject.transform);
                                        captinobj.transform.localPosition = new Vector2(-0.5f + j, -1);
                                        if (captinobj.GetComponent<EnemyCaptinControl>() != null)
                                        {
                                            captinobj.GetComponent<EnemyCaptinControl>().Pos = pos;
                                            MainCamera_script.Instance.captinList.Add(captinobj.GetComponent<EnemyCaptinControl>());
                                        }
                                        break;
                                    case "PIRATE":
                                        GameObject pirateObj = Instantiate(Priate);
                                        pirateObj.transform.SetParent(this.gameObject.transform);
                                        pirateObj.transform.localPosition = new Vector2(-0.5f + j, -1);
                                        if (pirateObj.GetComponent<EnemyController>() != null)
                                        {
                                            pirateObj.GetComponent<EnemyController>().Pos = pos;
                                            MainCamera_script.Instance.enemyList.Add(pirateObj.GetComponent<EnemyController>());
                                        }
                                        break;
                                }
                                break;
                            // Bare enemy tokens without an ENEMY prefix spawn and register exactly
                            // as the ENEMY forms do, but they consume no extra token and write no
                            // slot label.
                            case "PIG":
                                GameObject pigobj1 = Instantiate(enemyPig);
                                pigobj1.transform.SetParent(this.gameObject.transform);
                                pigobj1.transform.localPosition = new Vector2(-0.5f + j, -1);
                                if (pigobj1.GetComponent<EnemyPigControl>() != null)
                                {
                                    pigobj1.GetComponent<EnemyPigControl>().Pos = pos;
                                    MainCamera_script.Instance.pigList.Add(pigobj1.GetComponent<EnemyPigControl>());
                                }
                                break;
                            case "PIG2":
                                GameObject pigPrefab2 = Resources.Load<GameObject>("NPCPrefab/EnemyPig2");
                                GameObject pigObj2 = Instantiate(pigPrefab2);
                                pigObj2.transform.SetParent(this.gameObject.transform);
                                pigObj2.transform.localPosition = new Vector2(-0.5f + j, -1);
                                if (pigObj2.GetComponent<EnemyPigControl>() != null)
                                {
                                    pigObj2.GetComponent<EnemyPigControl>().Pos = pos;
                                    MainCamera_script.Instance.pigList.Add(pigObj2.GetComponent<EnemyPigControl>());
                                }
                                break;
                            case "PIG3":
                                GameObject pigPrefab3 = Resources.Load<GameObject>("NPCPrefab/EnemyPig3");
                                GameObject pigObj3 = Instantiate(pigPrefab3);
                                pigObj3.transform.SetParent(this.gameObject.transform);
                                pigObj3.transform.localPosition = new Vector2(-0.5f + j, -1);
                                if (pigObj3.GetComponent<EnemyPigControl>() != null)
                                {
                                    pigObj3.GetComponent<EnemyPigControl>().Pos = pos;
                                    MainCamera_script.Instance.pigList.Add(pigObj3.GetComponent<EnemyPigControl>());
                                }
                                break;
                            case "PIG4":
                                GameObject pigPrefab4 = Resources.Load<GameObject>("NPCPrefab/EnemyPig4");
                                GameObject pigObj4 = Instantiate(pigPrefab4);
                                pigObj4.transform.SetParent(this.gameObject.transform);
                                pigObj4.transform.localPosition = new Vector2(-0.5f + j, -1);
                                if (pigObj4.GetComponent<EnemyPigControl>() != null)
                                {
                                    pigObj4.GetComponent<EnemyPigControl>().Pos = pos;
                                    MainCamera_script.Instance.pigList.Add(pigObj4.GetComponent<EnemyPigControl>());
                                }
                                break;
                            case "PEOPLE":
                                GameObject enemyObj1 = Instantiate(enemy);
                                enemyObj1.transform.SetParent(this.gameObject.transform);
                                enemyObj1.transform.localPosition = new Vector2(-0.5f + j, -1);
                                if (enemyObj1.GetComponent<EnemyController>() != null)
                                {
                                    enemyObj1.GetComponent<EnemyController>().Pos = pos;
                                    MainCamera_script.Instance.enemyList.Add(enemyObj1.GetComponent<EnemyController>());
                                }
                                break;
                            case "PEOPLE2":
                                GameObject enemyPrefab2 = Resources.Load<GameObject>("NPCPrefab/Enemy2");
                                GameObject enemyObj2 = Instantiate(enemyPrefab2);
                                enemyObj2.transform.SetParent(this.gameObject.transform);
                                enemyObj2.transform.localPosition = new Vector2(-0.5f + j, -1);
                                if (enemyObj2.GetComponent<EnemyController>() != null)
                                {
                                    enemyObj2.GetComponent<EnemyController>().Pos = pos;
                                    MainCamera_script.Instance.enemyList.Add(enemyObj2.GetComponent<EnemyController>());
                                }
                                break;
                            case "PEOPLE3":
                                GameObject enemyPrefab3 = Resources.Load<GameObject>("NPCPrefab/Enemy3");
                                GameObject enemyObj3 = Instantiate(enemyPrefab3);
                                enemyObj3.transform.SetParent(this.gameObject.transform);
                                enemyObj3.transform.localPosition = new Vector2(-0.5f + j, -1);
                                if (enemyObj3.GetComponent<EnemyController>() != null)
                                {
                                    enemyObj3.GetComponent<EnemyController>().Pos = pos;
                                    MainCamera_script.Instance.enemyList.Add(enemyObj3.GetComponent<EnemyController>());
                                }
                                break;
                            case "CAPTAIN":
                                GameObject captinobj2 = Instantiate(enemyCaptin);
                                captinobj2.transform.SetParent(this.gameObject.transform);
                                captinobj2.transform.localPosition = new Vector2(-0.5f + j, -1);
                                if (captinobj2.GetComponent<EnemyCaptinControl>() != null)
                                {
                                    captinobj2.GetComponent<EnemyCaptinControl>().Pos = pos;
                                    MainCamera_script.Instance.captinList.Add(captinobj2.GetComponent<EnemyCaptinControl>());
                                }
                                break;
                            case "PIRATE":
                                GameObject pirateObj2 = Instantiate(Priate);
                                pirateObj2.transform.SetParent(this.gameObject.transform);
                                pirateObj2.transform.localPosition = new Vector2(-0.5f + j, -1);
                                if (pirateObj2.GetComponent<EnemyController>() != null)
                                {
                                    pirateObj2.GetComponent<EnemyController>().Pos = pos;
                                    MainCamera_script.Instance.enemyList.Add(pirateObj2.GetComponent<EnemyController>());
                                }
                                break;
                            #endregion
                            #region ---地面道具
                            // PROP reads its kind from the next token and labels the slot with it
                            // before spawning. Water, fire, oil and the club write that same label
                            // a second time. An unknown kind gets a label and nothing else.
                            case "PROP":
                                {
                                    k++;
                                    if (j > 2)
                                    {
                                        Center_text[2].text = str2[k];
                                    }
                                    else
                                    {
                                        Center_text[j].text = str2[k];
                                    }
                                    switch (str2[k].ToUpper())
                                    {
                                        case "BOMB":
                                            GameObject bombObj = Instantiate(bomb);
                                            // Bombs are added to bombList before parenting and
                                            // without the null check that the character branches
                                            // use.
                                            MainCamera_script.Instance.bombList.Add(bombObj.GetComponent<BombControl>());
                                            bombObj.transform.SetParent(this.gameObject.transform);
                                            bombObj.transform.localPosition = new Vector2(-0.5f + j, -1);
                                            break;
                                        case "GUN":
                                            // GUN takes one more token for direction. RIGHT gives
                                            // Init(false, true), and any other word, including
                                            // LEFT, gives Init(true, true). In every fort branch
                                            // the direction sets the first argument and the
                                            // gun-versus-burst choice sets the second.
                                            k++;
                                            if (str2[k].ToUpper() == "RIGHT")
                                            {
                                                GameObject fortObj = Instantiate(fort);
                                                MainCamera_script.Instance.fortList.Add(fortObj.GetComponent<FortControl>());
                                                fortObj.transform.SetParent(this.gameObject.transform);
                                                fortObj.transform.localPosition = new Vector2(-0.5f + j, -1);
                                                fortObj.GetComponent<FortControl>().Init(false, true);
                                            }
                                            else
                                            {
                                                GameObject fortObj = Instantiate(fort);
                                                MainCamera_script.Instance.fortList.Add(fortObj.GetComponent<FortControl>());
                                                fortObj.transform.SetParent(this.gameObject.transform);
                                                fortObj.transform.localPosition = new Vector2(-0.5f + j, -1);
                                                fortObj.GetComponent<FortControl>().Init(true, true);
                                            }
                                            break;

                                        // Same direction handling as GUN, but the second Init
                                        // argument is false, so burst cannons and guns share one
                                        // prefab and differ only in that flag.
                                        case "BURSTCANNON":
                                            {
                                                k++;
                                                if (str2[k].ToUpper() == "RIGHT")
                                                {
                                                    GameObject fortObj = Instantiate(fort);
                                                    MainCamera_script.Instance.fortList.Add(fortObj.GetComponent<FortControl>());
                                                    fortObj.transform.SetParent(this.gameObject.transform);
                                                    fortObj.transform.localPosition = new Vector2(-0.5f + j, -1);
                                                    fortObj.GetComponent<FortControl>().Init(false, false);
                                                }
                                                else
                                                {
                                                    GameObject fortObj = Instantiate(fort);
                                                    MainCamera_script.Instance.fortList.Add(fortObj.GetComponent<FortControl>());
                                                    fortObj.transform.SetParent(this.gameObject.transform);
                                                    fortObj.transform.localPosition = new Vector2(-0.5f + j, -1);
                                                    fortObj.GetComponent<FortControl>().Init(true, false);
                                                }
                                            }
                                            break;
                                        case "WATER":
                                            // Water, fire and oil ignore the slot and are always
                                            // placed at local (0.5, 0.5). Only their label depends
                                            // on j.
                                            GameObject waterobj = Instantiate(water);
                                            waterobj.transform.SetParent(this.transform);
                                            waterobj.transform.localPosition = new Vector2(0.5f, 0.5f);
                                            if (j > 2)
                                            {
                                                Center_text[2].text = str2[k];
                                                break;
                                            }
                                            Center_text[j].text = str2[k];
                                            break;
                                        case "FIRE":
                                            GameObject fireobj = Instantiate(fire);
                                            fireobj.transform.SetParent(this.transform);
                                            fireobj.transform.localPosition = new Vector2(0.5f, 0.5f);
                                            if (j > 2)
                                            {
                                                Center_text[2].text = str2[k];
                                                break;
                                            }
                                            Center_text[j].text = str2[k];
                                            break;
                                        case "OIL":
                                            GameObject oilobj = Instantiate(oil);
                                            oilobj.transform.SetParent(this.transform);
                                            oilobj.transform.localPosition = new Vector2(0.5f, 0.5f);
                                            if (j > 2)
                                            {
                                                Center_text[2].text = str2[k];
                                                break;
                                            }
                                            Center_text[j].text = str2[k];
                                            break;
                                        // The camera holds a single Weapon reference, so the last
                                        // club spawned in the level is the one it keeps.
                                        case "WOODENCLUB":
                                            GameObject WeaponObj = Instantiate(woodenClub);
                                            WeaponObj.transform.SetParent(this.gameObject.transform);
                                            WeaponObj.transform.localPosition = new Vector2(-0.5f + j, -1);
                                            if (WeaponObj.GetComponent<WeaponControl>() != null)
                                            {
                                                WeaponObj.GetComponent<WeaponControl>().Pos = pos;
                                                MainCamera_script.Instance.Weapon = WeaponObj.GetComponent<WeaponControl>();
                                            }
                                            if (j > 2)
                                            {
                                                Center_text[2].text = str2[k];
                                                break;
                                            }
                                            Center_text[j].text = str2[k];
                                            break;
                                        // The ice potion is positioned by slot like a character
                                        // but is not registered anywhere on the camera.
                                        case "ICE":
                                            GameObject insicePotion = Instantiate(icePotion);
                                            insicePotion.transform.SetParent(this.transform);
                                            insicePotion.transform.localPosition = new Vector2(-0.5f + j, -1);
                                            break;
                                        case "CHESTPROP":
                                            // Under PROP the chest sits at local (0.4, 0.5); the
                                            // bare CHESTPROP token further down uses (0.5, 0.5).
                                            GameObject inschestProp = Instantiate(chestProp);
                                            inschestProp.transform.SetParent(this.transform);
                                            inschestProp.transform.localPosition = new Vector2(0.4f, 0.5f);
                                            break;
                                        case "ROADBLOCK":
                                            // Under PROP the roadblock sits half a unit up; the
                                            // bare ROADBLOCK token places it at the cell origin
                                            // instead.
                                            GameObject insRoadBlock = Instantiate(RoadBlock);
                                            insRoadBlock.transform.parent = this.transform;
                                            insRoadBlock.transform.localPosition = new Vector2(0, 0.5f);
                                            break;
                                        // Tokens are split only on commas, so the dot stays part
                                        // of the keyword, and the TRUE or FALSE suffix selects the
                                        // argument passed to Init. Init runs before the pedal is
                                        // parented.
                                        case "BALANCEDPEDAL.TRUE":
                                            GameObject insBalancedPedal = Instantiate(BalancedPedal);
                                            insBalancedPedal.GetComponent<BalancedPedal>().Init(true);
                                            insBalancedPedal.transform.parent = this.transform;
                                            insBalancedPedal.transform.localPosition = new Vector2(0, 1);
                                            break;
                                        case "BALANCEDPEDAL.FALSE":
                                            GameObject insBalancedPedal2 = Instantiate(BalancedPedal);
                                            insBalancedPedal2.GetComponent<BalancedPedal>().Init(false);
                                            insBalancedPedal2.transform.parent = this.transform;
                                            insBalancedPedal2.transform.localPosition = new Vector2(0, 1);
                                            break;
                                        case "CHESTKEY":
                                            GameObject instckProp = Instantiate(ChestKey);
                                            instckProp.transform.parent = this.transform;
                                            instckProp.transform.localPosition = new Vector2(-0.5f + j, -1);
                                            if (instckProp.GetComponent<ChestKeyControl>() != null)
                                            {
                                                instckProp.GetComponent<ChestKeyControl>().Pos = pos;
                                                // Like the weapon, the camera keeps one ChestKey
                                                // reference, which each new chest key replaces.
                                                MainCamera_script.Instance.ChestKey = instckProp.GetComponent<ChestKeyControl>();
                                            }
                                            break;
                                    }
                                }
                                break;
                            case "BOMB":
                                GameObject bombObj2 = Instantiate(bomb);
                                MainCamera_script.Instance.bombList.Add(bombObj2.GetComponent<BombControl>());
                                bombObj2.transform.SetParent(this.gameObject.transform);
                                bombObj2.transform.localPosition = new Vector2(-0.5f + j, -1);
                                break;
                            // These single-token forms put the kind and direction into one keyword
                            // with a dot. GUN.RIGHT equals PROP,GUN,RIGHT except that it consumes
                            // one token and writes no label.
                            case "GUN.RIGHT":
                                GameObject fortObj2 = Instantiate(fort);
                                MainCamera_script.Instance.fortList.Add(fortObj2.GetComponent<FortControl>());
                                fortObj2.transform.SetParent(this.gameObject.transform);
                                fortObj2.transform.localPosition = new Vector2(-0.5f + j, -1);
                                fortObj2.GetComponent<FortControl>().Init(false, true);
                                break;
                            case "GUN.LEFT":
                                GameObject fortObj3 = Instantiate(fort);
                                MainCamera_script.Instance.fortList.Add(fortObj3.GetComponent<FortControl>());
                                fortObj3.transform.SetParent(this.gameObject.transform);
                                fortObj3.transform.localPosition = new Vector2(-0.5f + j, -1);
                                fortObj3.GetComponent<FortControl>().Init(true, true);
                                break;
                            case "BURSTCANNON.RIGHT":
                                GameObject fortObj4 = Instantiate(fort);
                                MainCamera_script.Instance.fortList.Add(fortObj4.GetComponent<FortControl>());
                                fortObj4.transform.SetParent(this.gameObject.transform);
                                fortObj4.transform.localPosition = new Vector2(-0.5f + j, -1);
                                fortObj4.GetComponent<FortControl>().Init(false, false);
                                break;
                            case "BURSTCANNON.LEFT":
                                GameObject fortObj5 = Instantiate(fort);
                                MainCamera_script.Instance.fortList.Add(fortObj5.GetComponent<FortControl>());
                                fortObj5.transform.SetParent(this.gameObject.transform);
                                fortObj5.transform.localPosition = new Vector2(-0.5f + j, -1);
                                fortObj5.GetComponent<FortControl>().Init(true, false);
                                break;
                            // The bare WATER, FIRE and OIL tokens use the same fixed placement as
                            // their PROP forms and write the token as the slot label.
                            case "WATER":
                                GameObject waterobj2 = Instantiate(water);
                                waterobj2.transform.SetParent(this.transform);
                                waterobj2.transform.localPosition = new Vector2(0.5f, 0.5f);
                                if (j > 2)
                                {
                                    Center_text[2].text = str2[k];
                                    break;
                                }
                                Center_text[j].text = str2[k];
                                break;
                            case "FIRE":
                                GameObject fireobj2 = Instantiate(fire);
                                fireobj2.transform.SetParent(this.transform);
                                fireobj2.transform.localPosition = new Vector2(0.5f, 0.5f);
                                if (j > 2)
                                {
                                    Center_text[2].text = str2[k];
                                    break;
                                }
                                Center_text[j].text = str2[k];
                                break;
                            case "OIL":
                                GameObject oilobj2 = Instantiate(oil);
                                oilobj2.transform.SetParent(this.transform);
                                oilobj2.transform.localPosition = new Vector2(0.5f, 0.5f);
                                if (j > 2)
                                {
                                    Center_text[2].text = str2[k];
                                    break;
                                }
                                Center_text[j].text = str2[k];
                                break;
                            case "WOODENCLUB":
                                GameObject WeaponObj2 = Instantiate(woodenClub);
                                WeaponObj2.transform.SetParent(this.gameObject.transform);
                                WeaponObj2.transform.localPosition = new Vector2(-0.5f + j, -1);
                                if (WeaponObj2.GetComponent<WeaponControl>() != null)
                                {
                                    WeaponObj2.GetComponent<WeaponControl>().Pos = pos;
                                    MainCamera_script.Instance.Weapon = WeaponObj2.GetComponent<WeaponControl>();
                                }
                                if (j > 2)
                                {
                                    Center_text[2].text = str2[k];
                                    break;
                                }
                                Center_text[j].text = str2[k];
                                break;
                            // The bare ICE token, like its PROP form, is placed by slot and is not
                            // registered on the camera.
                            case "ICE":
                                GameObject insicePotion2 = Instantiate(icePotion);
                                insicePotion2.transform.SetParent(this.transform);
                                insicePotion2.transform.localPosition = new Vector2(-0.5f + j, -1);
                                break;
                            case "CHESTPROP":
                                GameObject inschestProp2 = Instantiate(chestProp);
                                inschestProp2.transform.SetParent(this.transform);
                                inschestProp2.transform.localPosition = new Vector2(0.5f, 0.5f);
                                break;
                            case "ROADBLOCK":
                                GameObject insRoadBlock2 = Instantiate(RoadBlock);
                                insRoadBlock2.transform.parent = this.transform;
                                insRoadBlock2.transform.localPosition = new Vector2(0, 0f);
                                break;
                            case "BALANCEDPEDAL.TRUE":
                                GameObject insBalancedPedal3 = Instantiate(BalancedPedal);
                                insBalancedPedal3.GetComponent<BalancedPedal>().Init(true);
                                insBalancedPedal3.transform.parent = this.transform;
                                insBalancedPedal3.transform.localPosition = new Vector2(0, 1);
                                break;
                            case "BALANCEDPEDAL.FALSE":
                                GameObject insBalancedPedal4 = Instantiate(BalancedPedal);
                                insBalancedPedal4.GetComponent<BalancedPedal>().Init(false);
                                insBalancedPedal4.transform.parent = this.transform;
                                insBalancedPedal4.transform.localPosition = new Vector2(0, 1);
                                break;
                            case "CHESTKEY":
                                GameObject instckProp3 = Instantiate(ChestKey);
                                instckProp3.transform.parent = this.transform;
                                instckProp3.transform.localPosition = new Vector2(-0.5f + j, -1);
                                if (instckProp3.GetComponent<ChestKeyControl>() != null)
                                {
                                    instckProp3.GetComponent<ChestKeyControl>().Pos = pos;
                                    MainCamera_script.Instance.ChestKey = instckProp3.GetComponent<ChestKeyControl>();
                                }
                                break;
                            #endregion
                        }
                    }
                    break;
                #endregion
                #region    4  是否隐藏
                // Entry 4 controls visibility. A first token of YES in any letter case hides the
                // floor sprite and all text, and any second token activates LeftBottomColl. For
                // example, "YES,1" does both, while "NO,1" only activates the collider.
                case 4:
                    if (str2[0].ToUpper() == "YES")
                    {
                        // Alpha 0 makes the floor invisible while the GameObject and its children
                        // stay active.
                        gameObject.GetComponent<SpriteRenderer>().color = new Color(255, 255, 255, 0);
                        Pos_text.enabled = false;
                        for (int j = 0; j < Center_text.Length; j++)
                        {
                            Center_text[j].enabled = false;
                        }
                    }
                    if (str2.Length > 1)
                    {
                        LeftBottomColl.SetActive(true);
                    }
                    break;
                #endregion
                #region    5  更换开启格子的时间
                // Entry 5 either gives a numeric timer or names a hint. "30" is stored on the
                // camera as the string "30", while "noob" fails to parse and goes to Tests as
                // "NOOB" without changing the timer.
                case 5:
                    try
                    {
                        float.Parse(str2[0]);
                    }
                    catch (Exception)
                    {
                        Tests(str2[0].ToUpper());
                        break;
                    }
                    mainCamera_Script.TheCloseTimer = str2[0];
                    break;
                #endregion
                #region    6  更换开启格子的点击次数
                // Entry 6 uses the same parse-or-hint test. A number replaces the click count text
                // on the camera, and anything else is treated as a hint key.
                case 6:
                    try
                    {
                        float.Parse(str2[0]);
                    }
                    catch (Exception)
                    {
                        Tests(str2[0].ToUpper());
                        break;
                    }

                    mainCamera_Script.ClickKeyNumberText.text = str2[0];
                    break;
                #endregion
                #region    7  提示显示
                // Entry 7 is a hint key with no numeric meaning and is passed to Tests in upper
                // case.
                case 7:
                    Tests(str2[0].ToUpper());
                    break;
                    #endregion
            }
        }
        // Decoration runs after the whole row has been read, so the chair and vase checks see the
        // final value of down.
        InsbgProp("Chair");
        InsbgProp("Candel");
        InsbgProp("Vase");
        InsbgProp("Chain");
        #endregion
    }
    void InsbgProp(string name)
    {
        // The whole entry string is compared, so only a bare YES stops decoration here. A value
        // such as "YES,1" does not match and goes on to the next check.
        if (cellJson[4].ToString().ToUpper() != "YES")
        {
            // A comma at index 3 is what "YES,..." produces, so hidden cells that carry a second
            // token are skipped here. "NO,1" has its comma at index 2, so it is still decorated.
            if (cellJson[4].ToString().IndexOf(',') != 3)
            {
                switch (name.ToUpper())
                {
                    #region 椅子
                    case "CHAIR":
                        // Chairs, tables and barrels appear only when the bottom is closed. a
                        // takes 0, 1 or 2 with equal chance: 2 gives a chair, 1 a table and 0 a
                        // barrel, each placed at one of the three slot labels at random.
                        if (!down)
                        {
                            int a = UnityEngine.Random.Range(0, 3);
                            if (a > 1)
                            {
                                int s = UnityEngine.Random.Range(0, 3);
                                GameObject ChairObj = Instantiate(Chair, Center_text[s].transform.position, Quaternion.identity);
                                ChairObj.transform.parent = transform;
                                // Half of the chairs are turned 180 degrees around Y, which flips
                                // them horizontally in a 2D view.
                                int l = UnityEngine.Random.Range(0, 2);
                                if (l > 0)
                                {
                                    ChairObj.transform.rotation = Quaternion.Euler(0, 180, 0);
                                }
                            }
                            else if (a > 0)
                            {
                                int s = UnityEngine.Random.Range(0, 3);
                                GameObject TableObj = Instantiate(Table, Center_text[s].transform.position, Quaternion.identity);
                                TableObj.transform.parent = transform;
                            }
                            else if (a == 0)
                            {
                                #region ddd
                                int s = UnityEngine.Random.Range(0, 3);
                                GameObject BarrelObj = Instantiate(Barrel, Center_text[s].transform.position, Quaternion.identity);
                                BarrelObj.transform.parent = transform;
                                // The barrel is moved to 0.2 above the chosen label's position,
                                // replacing the spawn position used in Instantiate.
                                BarrelObj.transform.position = new Vector2(Center_text[s].transform.position.x, Center_text[s].transform.position.y + 0.2f);
                                #endregion
                            }
                        }
                        break;
                    #endregion
                    #region 蜡烛
                    case "CANDEL":
                        {
                            #region 随机产生蜡烛和窗户
                            // Each decorated cell gets either a candle or a window, with a 50%
                            // chance each.
                            int a = UnityEngine.Random.Range(0, 2);
                            if (a > 0)
                            {
                                //蜡烛
                                float x = UnityEngine.Random.Range(LeftUpPoint.position.x + 1, RightBottomPoint.position.x - 1);
                                Vector2 vector = new Vector2(x, LeftUpPoint.position.y - 1.7f);
                                GameObject candelObj = Instantiate(Candel, vector, Quaternion.identity);
                                candelObj.transform.parent = transform;
                            }
                            else
                            {
                                //窗户
                                Vector2 vector = new Vector2(LeftUpPoint.position.x + 1.3f, LeftUpPoint.position.y - 1.5f);
                                GameObject windowObj = Instantiate(window, vector, Quaternion.identity);
                                windowObj.transform.parent = transform;
                            }
                            #endregion
                        }
                        break;
                    #endregion
                    #region 花瓶
                    case "VASE":
                        if (!down)
                        {
                            // s = 0 means no vase, a one-in-three chance, so vases appear only at
                            // slot labels 1 or 2, and only when down is closed.
                            int s = UnityEngine.Random.Range(0, 3);
                            if (s > 0)
                            {
                                GameObject vaseObj = Instantiate(Vase, Center_text[s].transform.position, Quaternion.identity);
                                vaseObj.transform.parent = transform;
                                int r = UnityEngine.Random.Range(0, 3);
                                vaseObj.GetComponent<SpriteRenderer>().sprite = VaseSprites[r];
                            }
                        }
                        break;
                    #endregion
                    #region 三角铁
                    case "CHAIN":
                        {
                            // Half of the decorated cells get a chain, hung at a random slot's x
                            // position 0.5 below LeftUpPoint.
                            int r = UnityEngine.Random.Range(0, 2);
                            if (r > 0)
                            {
                                int a = UnityEngine.Random.Range(0, 3);
                                Vector2 vector2 = new Vector2(Center_text[a].transform.position.x, LeftUpPoint.position.y - 0.5f);
                                GameObject chainObj = Instantiate(SChain, vector2, Quaternion.identity);
                                chainObj.transform.parent = transform;
                                int w = UnityEngine.Random.Range(0, 3);
                                // w is 0, 1 or 2, so about one in three chains has the Animator
                                // bool IsLog set to true.
                                if (w < 1)
                                {
                                    chainObj.GetComponent<Animator>().SetBool("IsLog", true);
                                }
                            }
                        }
                        break;
                        #endregion
                }
            }
        }
    }
    /// <summary>
    /// 提示的方法
    /// </summary>
    /// <param name="t"></param>
    void Tests(string t)
    {
        // PlayerPrefs.GetInt returns 0 for a key that was never saved, so hints show until Clear
        // is stored as 1.
        if ((PlayerPrefs.GetInt("Clear") != 1))
        {
            // The hint image is the first child of the camera's Test_0 object, and the panel
            // becomes visible when that child's parent is activated.
            GameObject testImage = mainCamera_Script.Test_0.transform.GetChild(0).gameObject;
            bool isChinese = false;
            // Only Chinese selects the CH images; every other language gets the EN versions.
            if (UnitySingleton<Languages>.Instance.language == Language.Chinese)
            {
                isChinese = true;
            }
            switch (t)
            {
                case "NOOB":
                    // Setting timeScale to 0 freezes time-based updates while the hint is shown.
                    // Nothing in this method sets it back, and an unknown hint key falls through
                    // without pausing.
                    Time.timeScale = 0;
                    // The NOOB hint changes only the image size and leaves its position as it is.
                    // The wall hints below also move the image to (0, 100).
                    testImage.GetComponent<RectTransform>().sizeDelta = new Vector2(500, 400);
                    if (isChinese)
                    {
                        testImage.GetComponent<Image>().sprite = Resources.Load<Sprite>("TestImages/NoobCH");
                    }
                    else
                    {
                        testImage.GetComponent<Image>().sprite = Resources.Load<Sprite>("TestImages/NoobEN");
                    }
                    testImage.transform.parent.gameObject.SetActive(true);
                    break;
                case "HAZARDWALL":
                    // The three wall hints use the same 400 by 500 size and position and differ
                    // only in which sprite they load.
                    Time.timeScale = 0;
                    testImage.GetComponent<RectTransform>().sizeDelta = new Vector2(400, 500);
                    testImage.GetComponent<RectTransform>().localPosition = new Vector3(0, 100);
                    if (isChinese)
                    {
                        testImage.GetComponent<Image>().sprite = Resources.Load<Sprite>("TestImages/HazardWallCH");
                    }
                    else
                    {
                        testImage.GetComponent<Image>().sprite = Resources.Load<Sprite>("TestImages/HazardWallEN");
                    }
                    testImage.transform.parent.gameObject.SetActive(true);
                    break;
                case "CONHAZARDWALL":
                    Time.timeScale = 0;
                    testImage.GetComponent<RectTransform>().sizeDelta = new Vector2(400, 500);
                    testImage.GetComponent<RectTransform>().localPosition = new Vector3(0, 100);
                    if (isChinese)
                    {
                        testImage.GetComponent<Image>().sprite = Resources.Load<Sprite>("TestImages/ConHazardWallCH");
                    }
                    else
                    {
                        testImage.GetComponent<Image>().sprite = Resources.Load<Sprite>("TestImages/ConHazardWallEN");
                    }
                    testImage.transform.parent.gameObject.SetActive(true);
                    break;
                case "SHANKEHAZARDWALL":
                    Time.timeScale = 0;
                    testImage.GetComponent<RectTransform>().sizeDelta = new Vector2(400, 500);
                    testImage.GetComponent<RectTransform>().localPosition = new Vector3(0, 100);
                    if (isChinese)
                    {
                        testImage.GetComponent<Image>().sprite = Resources.Load<Sprite>("TestImages/ShankeHazardWallCH");
                    }
                    else
                    {
                        testImage.GetComponent<Image>().sprite = Resources.Load<Sprite>("TestImages/ShankeHazardWallEN");
                    }
                    testImage.transform.parent.gameObject.SetActive(true);
                    break;
            }
        }
    }
}
