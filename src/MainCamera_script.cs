/*
 * Level builder and hub for all units. Awake picks the level JSON from the saved "Next" index, or
 * from a DIY file path when one is saved. Start turns that JSON into grid cells through InsGrid,
 * then shows the timer and click counter only when they hold values. Cells are stored in mapDic by
 * Pos so the neighbour lookups can find them, and unit scripts sit in the lists that OpenKey walks
 * to start every unit's move.
 */
using UnityEngine;
using UnityEngine.UI;

using System;
using System.IO;
using System.Collections.Generic;

using LitJson;

public class MainCamera_script : UnitySingleton<MainCamera_script> {

	public GameObject Grid;		 //格子
    public Dictionary<Vector2, Grid_script> mapDic = new Dictionary<Vector2, Grid_script>();

    public List<EnemyController> enemyList = new List<EnemyController>();   //敌人管理
    public List<EnemyPigControl> pigList = new List<EnemyPigControl>();   //Pig管理
    public List<EnemyCaptinControl> captinList = new List<EnemyCaptinControl>();   //Captin管理
    public List<FortControl> fortList = new List<FortControl>();   //Fort管理
    public List<BombControl> bombList = new List<BombControl>();   //Bomb管理

    public string TheCloseTimer = "";   //收缩计时器时间.
    public TextAsset JsonFile;  //Json数据.

    public Camera MainCamera;   //场景中的摄像机.
	public Transform GridS;  //格子的父类.
	public bool IsStartScene;   //是否是StartScene.
	public GameObject Test_0;   //角色死亡时显示的物体.
    public Timer_obj_script Timer_obj_script;   //计时器.
	public Text ClickKeyNumberText;	//点击次数.

    private PlayerControl player;   //角色
    public PlayerControl Player {
        get {
            return player;
        }
        set {
            player = value;
        }
    }	//角色

    private PrincessControl princess;   //公主
    public PrincessControl Princess {
        get {
            return princess;
        }
        set {
            princess = value;
        }
    }	//公主

    private WeaponControl weapon;   //武器
    public WeaponControl Weapon {
        get {
            return weapon;
        }
        set {
            weapon = value;
        }
    }   //武器

    private ChestKeyControl chestKey;   //宝箱钥匙
    public ChestKeyControl ChestKey {
        get {
            return chestKey;
        }
        set {
            chestKey = value;
        }
    }	//宝箱钥匙

    private JsonData jsonData;  //Json数据
    private Vector2 pos;    //坐标.
    private Vector2 size;   //大小.

    private float thisX;    //当前X坐标.
    private float thisY;    //当前Y坐标.

    private Grid_script OnAOnAGrid;   //上一个Grid_script脚本.
	private GameObject ClickKeyNumber_obj;	//该文本对象.

    private Camera waterCamera;	//水相机.

    private Transform textureMesh;	//水面.

    void Awake () {
		// A stored 0 for Next, as on a first run, starts play at level 1, with max also set to 1.
		if(PlayerPrefs.GetInt("Next") == 0) {
			PlayerPrefs.SetInt("Next", 1);
			PlayerPrefs.SetInt("max", 1);
		}
		if(!IsStartScene){
			ClickKeyNumber_obj = ClickKeyNumberText.transform.parent.gameObject;
			if(PlayerPrefs.GetInt("Next") == 0) {
				PlayerPrefs.SetInt("Next", 1);
				PlayerPrefs.SetInt("max", 1);
			}
			JsonFile = Resources.Load<TextAsset>("Json/Checkpoint_" + PlayerPrefs.GetInt("Next", 0));
			// No resource for the index means every level is done: Next goes back to 1, Clear is
			// set, the clear scene loads, and this component stops before any grid is built.
			if(JsonFile == null) {
				PlayerPrefs.SetInt("Next", 1);
                PlayerPrefs.SetInt("Clear", 1);
                UnityEngine.SceneManagement.SceneManager.LoadScene("Scenes/ClearScene");
				enabled = false;
				return;
			}
			// A non-empty DIY value is read as a file path whose text replaces the level resource.
			// The resource for Next must still exist to pass the check above.
			if(PlayerPrefs.GetString("DIY") != "") {
				jsonData = JsonMapper.ToObject(File.ReadAllText(PlayerPrefs.GetString("DIY")));
			} else {
				jsonData = JsonMapper.ToObject(JsonFile.text);  //生成jsonData对象.
			}
			pos = Vector2.zero;
		} else {
			jsonData = JsonMapper.ToObject(JsonFile.text);
			pos = Vector2.zero;
		}
    }
	
	void Start () {
        InsGrid (Grid, jsonData);    //调用"InsGrid"方法
		if(!IsStartScene) {
			// An empty string hides the timer; otherwise the value must parse as a float for
			// StartUp.
			if(TheCloseTimer != "") {   //若不为空
				Timer_obj_script.gameObject.SetActive(true);    //激活计时器物体
				Timer_obj_script.StartUp(float.Parse(TheCloseTimer));   //初始化计时器
			} else {
				Timer_obj_script.gameObject.SetActive(false);
			}
			if(ClickKeyNumberText.text != "") {		//若初值不为空
				ClickKeyNumber_obj.SetActive(true);	//设置激活状态为TRUE
			} else {
				ClickKeyNumber_obj.SetActive(false);	//设置激活状态为FALSE
			}
		}
    }
	
	void Update () {


    }

    void FixedUpdate() {

    }

    void InsGrid(GameObject grid, JsonData jsondata) {
        string[] rowCol;
        int i = 0;
        string strI = i.ToString();
        int maxlen = 0;
		// Entries are read in order and must be grouped by row, with rows numbered 0, 1, 2 and no
		// gaps. Each time the row text differs from strI, i moves on by one and pos.y steps by one
		// cell height, whatever the row number is.
		for(int x = 0; x < jsondata.Count; x++) {
			rowCol = jsondata[x][0].ToString().Split(',');
			if(rowCol[0] == strI) {
				int ipos = int.Parse(rowCol[1]) + 1;
				if(ipos > maxlen) maxlen = ipos;
			} else {
				// Resetting the link gives the first cell of each row no OnAGrid.
				OnAOnAGrid = null; i++;
				strI = i.ToString();
				pos.y += size.y;
			}
			int j = int.Parse(rowCol[1]);
			pos.x = j * size.x;
			GameObject gridObj = Instantiate (grid, pos, Quaternion.identity);
			gridObj.GetComponent<Grid_script>().mainCamera_Script = this;		//获取Grid_script脚本的mainCamera_Script变量
            gridObj.name = "grid_obj_" + x;
			gridObj.transform.parent = GridS;
			// OnAGrid is the previous entry in the same row.
			if(x != 0) gridObj.GetComponent<Grid_script>().OnAGrid = OnAOnAGrid;
            Grid_script gridScript = gridObj.GetComponent<Grid_script>();
            OnAOnAGrid = gridScript;
            gridScript.InitData(jsonData[x]);
            // Dictionary.Add throws if two cells report the same Pos.
            mapDic.Add(gridScript.Pos, gridScript);
            // Cell size is read from the first cell. That cell is therefore placed at (0,0) while
            // size is still zero, and every later position uses this size.
            if (x < 1) size = gridObj.GetComponent<RectTransform>().sizeDelta;
        }

        if (!IsStartScene) {
            // Centres the camera on the grid, offset by a third of a cell. For example, maxlen 5,
            // 8 rows (i is 7) and 1×1 cells give x 1.67, y 3.17 and size 20, plus 2 because 7 < 8.
            thisX = (maxlen - 1) * size.x / 2f - size.x / 3f * 1;
            thisY = i * size.y / 2f - size.y / 3f * 1;
            MainCamera.transform.position = new Vector3(thisX, thisY, MainCamera.transform.position.z);
            MainCamera.orthographicSize = (maxlen - 1) * 5;
            if (maxlen + 2 < i + 1) {
                MainCamera.orthographicSize += 2;
            }
        }
    }

    public Grid_script getRightPix(Grid_script pix) {  //获取右侧的Grid_script.
        Vector2 point = new Vector2(pix.Pos.x + 1, pix.Pos.y);
        // Returns null when no cell sits at the neighbouring Pos, e.g. at the board edge.
        if(mapDic.ContainsKey(point)) {
            return mapDic[point];
        }
        return null;
    }

    public Grid_script getLeftPix(Grid_script pix) {   //获取左侧的Grid_script.
        Vector2 point = new Vector2(pix.Pos.x - 1, pix.Pos.y);
        if (mapDic.ContainsKey(point)) {
            return mapDic[point];
        }
        return null;
    }

    public Grid_script getDownPix(Grid_script pix) {   //获取下方的Grid_script.
        Vector2 point = new Vector2(pix.Pos.x, pix.Pos.y - 1);
        if (mapDic.ContainsKey(point)) {
            return mapDic[point];
        }
        return null;
    }

    public Grid_script getUpPix(Grid_script pix) { //获取上方的Grid_script.
        Vector2 point = new Vector2(pix.Pos.x, pix.Pos.y + 1);
        if (mapDic.ContainsKey(point)) {
            return mapDic[point];
        }
        return null;
    }

	/// <summary>
	/// 触发当前关卡的所有角色.
	/// </summary>
	/// <param name="type">Type.</param>
	public void OpenKey(string type) {
		// Flags units as moving, which blocks wall and key clicks, and resets the controller's
		// Timer. The null check covers scenes without a controller.
		if(UnitySingleton<GameController>.instance != null) {
			UnitySingleton<GameController>.instance.OnNPCMove = true;
			UnitySingleton<GameController>.instance.Timer = 0;
		}
		if(player != null) {
			player.OpenKey(type);
		}
		for(int i = 0; i < enemyList.Count; i++)
			enemyList[i].OpenKey(type);
		for(int n = 0; n < pigList.Count; n++)
			pigList[n].OpenKey(type);
		for(int n = 0; n < captinList.Count; n++)
			captinList[n].OpenKey(type);
		// Forts and bombs react only to "Key"; other types such as "All" reach just the player and
		// the enemy, pig and captin lists.
		if(type == "Key") {
			for(int k = 0; k < fortList.Count; k++)
				fortList[k].OpenKey();
			for(int k = 0; k < bombList.Count; k++)
				bombList[k].OpenKey();
		}
	}
}
