/*
 * Key placed on the board that opens grid walls when clicked. InsThis sets it up from an angle and
 * a length string: the angle picks one of four directions and sprites, and the length sizes the
 * key, its collider and the trigger strip. OnMouseDown first spends one of the level's limited
 * clicks shown in the camera's ClickKeyNumberText. It then either pulls the key out, flagging
 * walls of the cells in grid_Scripts open and starting unit moves, or, in number mode, counts
 * Number down and shifts the key each click until the last click removes it.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 点击触发的钥匙.
/// </summary>
public class Key_script : MonoBehaviour {

    public Sprite[] sprites;    //精灵数组.
    public SpriteRenderer ThisSprite;   //SpriteRenderer组件.
    public Transform LenPoint;  //点.
    public Transform Animat_sprite, Animat_sprite2;     //动画点.
    public Grid_script ThisGridScript;  //Grid_script脚本.
    public BoxCollider2D triggerAxis;   //BoxCollider2D组件.

    public float Len;   //长度.
    /// <summary>
    /// 0 up, 1 down, 2 left, 3 right; also the index into sprites. Set by MathDir.
    /// </summary>
    public int Dir; //方向.
    public bool IsPullOut;  //出钥匙.
    public bool IsStartScene;   //是否是StartScene.

    public Grid_script[] grid_Scripts;  //Grid_script数组.

    public Text ThisText;   //文本.
	public bool IsNumberMode;	//是否是数字模式.
	public bool IsDonDown;	//是否能够点击.

    private float Speed;    //出钥匙速度.
    private int Number; //序列数.
    private AudioSource KeySource;  //AudioSource组件.


    void Awake() {
		IsDonDown = IsPullOut = false;
        Dir = 0;
        Speed = 40;
        Number = 0;
        KeySource = gameObject.GetComponent<AudioSource>();
        KeySource.clip = AudioClips.clickKey;
    }

    void Start() {

    }

    void Update() {

    }

    void FixedUpdate() {
        if(IsPullOut) {   //若已拔出.
            // Moves along the sprite's own up axis at 40 units per second; inside FixedUpdate,
            // Time.deltaTime returns the fixed step.
            Animat_sprite.transform.Translate(Vector3.up * Speed * Time.deltaTime);
        }
    }

    /// <summary>
    /// 初始化钥匙.
    /// </summary>
    public void InsThis(float angle , string  len, bool isNumberMode) {
		IsNumberMode = isNumberMode;
        Dir = MathDir(angle);    //根据角度获取方向.
        Len = float.Parse(len);
        // Two slots per unit of length, e.g. Len 2.5 gives 5. Only the array is allocated here,
        // and the click loops skip null slots.
        grid_Scripts = new Grid_script[(int)(Len * 2)]; //初始化Grid_script数组.
        LenPoint.localScale = new Vector3(1, Len, 1);   //根据长度设置点的缩放.
        Animat_sprite2.GetComponent<SpriteRenderer>().sprite = LenPoint.gameObject.GetComponent<SpriteRenderer>().sprite = sprites[Dir];    //根据方向设置点的精灵.
        Animat_sprite.rotation = transform.rotation = Quaternion.Euler(0, 0, angle);    //设置旋转角度与父物体相同.
        LenPoint.rotation = Quaternion.Euler(0, 0, angle);
        Animat_sprite2.position = triggerAxis.transform.position = LenPoint.position;   //设置触发线的位置,旋转和缩放同Animat_sprite2和LenPoint同步.
        Animat_sprite2.rotation = triggerAxis.transform.rotation = LenPoint.rotation;
        Animat_sprite2.localScale = triggerAxis.transform.localScale = LenPoint.localScale;
        BoxCollider2D box = LenPoint.gameObject.AddComponent<BoxCollider2D>();  //添加BoxCollider2D组件.
        // Width is forced to 1 while the height keeps the auto-fitted value; the trigger strip is
        // made 2.5 times wider at the same offset.
        box.size = new Vector2(1, box.size.y);  //改变BoxCollider2D的Size.
        triggerAxis.size = new Vector2(box.size.x * 2.5f, box.size.y);  //改变triggerAxis的Size.
        triggerAxis.offset = box.offset;    //改变triggerAxis的偏移量.
        ThisText.gameObject.SetActive(IsNumberMode);   //设置该Text激活状态.
		if(ThisText.gameObject.active) {
			ThisText.text = len;    //设置Text文本.
			// In number mode len must be a whole number, since int.Parse throws on text like
			// "2.5".
			Number = int.Parse(len);	//解析数字字符串，获取序列数.
			ThisText.transform.rotation = Quaternion.Euler(0, 0, Dir);
			Animat_sprite.GetComponent<SpriteRenderer>().sprite = sprites[4];	//设置精灵.
		}
		// IsDonDown keys show only their text, because the moving sprite is made fully
		// transparent.
		if(IsDonDown) {
			ThisText.transform.rotation = Quaternion.Euler(0, 0, Dir);
			Animat_sprite.GetComponent<SpriteRenderer>().color = Color.clear;    //隐藏精灵.
		}
    }

    /// <summary>
    /// 钥匙被点击.
    /// </summary>
    [System.Obsolete]
    public void OnMouseDown() {	
		// Start-scene keys and IsDonDown keys ignore clicks, as does any click while units are
		// moving or the game is paused.
		if(!IsStartScene && !IsDonDown) {  //若不是StartScene.
            if (UnitySingleton<GameController>.Instance.OnNPCMove || Time.timeScale == 0)  //按键冷却|游戏暂停时.
                return;
            if (PlayerPrefs.GetInt("Music") != 1) KeySource.Play();  //播放AudioSource组件上的声音.
            // An empty counter means no click limit. Otherwise "3" becomes "2", and a click made
            // at "0" ends the game with GameOver(0) instead of acting.
            if (ThisGridScript.mainCamera_Script.ClickKeyNumberText.text != "")    //若点击次数不为空.
            {
                int clicksLeft = int.Parse(ThisGridScript.mainCamera_Script.ClickKeyNumberText.text);    //记录点击次数.
                if (clicksLeft != 0) {
                    clicksLeft--;  //点击次数-1.
                    ThisGridScript.mainCamera_Script.ClickKeyNumberText.text = clicksLeft.ToString();
                }else {
                    UnitySingleton<GameController>.Instance.GameOver(0);    //游戏失败.
                    return;
                }
            }
            if(!IsNumberMode) {
                if(!IsPullOut) { //若未出钥匙.
                    UnitySingleton<MainCamera_script>.Instance.OpenKey("Key");  //触发单位行动.
                    IsPullOut = true;   //出钥匙.
                    // Destruction is scheduled before the wall loop, so the key goes after 0.35 s
                    // even when a Stone cell returns early.
                    Destroy(gameObject, .35f);  //延时销毁自身.
                    switch(Dir) {   //获取Dir方向.
                    case 0: //UP.
						// Up and down keys open each listed cell's left side and its OnAGrid
						// neighbour's right side. The first Stone cell ends the method, leaving
						// later cells and the LenPoint collider unchanged.
						for(int i = 0; i < grid_Scripts.Length; i++) {
							if(grid_Scripts[i] != null) {
								if(grid_Scripts[i].Element == MapPixType.Stone)
									return;
								if(grid_Scripts[i] != null) {
									grid_Scripts[i].left = true;
									if(grid_Scripts[i].OnAGrid != null) grid_Scripts[i].OnAGrid.right = true;
								}
							}
						}
                        break;
			        case 1: //Down.
						for(int i = 0; i < grid_Scripts.Length; i++) {
							if(grid_Scripts[i] != null) {
								if(grid_Scripts[i].Element == MapPixType.Stone)
									return;
								if(grid_Scripts[i] != null) {
									grid_Scripts[i].left = true;
									if(grid_Scripts[i].OnAGrid != null) grid_Scripts[i].OnAGrid.right = true;
								}
							}
						}
				        break;
			        case 2: //Left.
						// Left and right keys open the down side of each listed cell, stopping at
						// the first Stone cell the same way.
						for(int i = 0; i < grid_Scripts.Length; i++) {
							if(grid_Scripts[i] != null) {
								if(grid_Scripts[i].Element == MapPixType.Stone)
									return;
								if(grid_Scripts[i] != null)
									grid_Scripts[i].down = true;
							}
						}
				        break;
			        case 3: //Right.
						for(int i = 0; i < grid_Scripts.Length; i++) {
							if(grid_Scripts[i] != null) {
								if(grid_Scripts[i].Element == MapPixType.Stone)
									return;
								if(grid_Scripts[i] != null)
									grid_Scripts[i].down = true;
							}
						}
				        break;
                    }
                    LenPoint.GetComponent<BoxCollider2D>().enabled = false; //关闭碰撞器.
                }
            } else {
            	// The last count hides the key at once, and destroy triggers the unit move after
            	// 0.35 s. Earlier counts trigger the move now, lower Number and shift the key 5
            	// units vertically or 4 horizontally, opposite to the direction its Dir names.
            	if(Number == 1) {
            		LenPoint.GetComponent<BoxCollider2D> ().enabled = false; // 关闭碰撞器
            		Animat_sprite.GetComponent<SpriteRenderer> ().enabled = false; //禁用SpriteRenderer组件
					Animat_sprite2.GetComponent<SpriteRenderer> ().enabled = false; //禁用SpriteRenderer组件
            		ThisText.enabled = false;
            		Invoke ("destroy", .35f); //调用延迟销毁方法
            	} else {
                	UnitySingleton<MainCamera_script>.Instance.OpenKey("Key"); //开钥匙
                	Number--; //数量-1
                	ThisText.text = Number.ToString(); //重新设置
                	switch (Dir) { //对钥匙的旋转方向进行判断 （根据方向不同 x,y坐标偏移）
                	case 0:
                		transform.position = new Vector2 (transform.position.x, transform.position.y - 5); //Up（y轴-5）
                		break;
                	case 1:
                		transform.position = new Vector2 (transform.position.x, transform.position.y + 5); //Down（y轴+5）
                		break;
                	case 2:
                		transform.position = new Vector2 (transform.position.x + 4, transform.position.y); //Left（x轴+4）
                		break;
                	case 3:
                		transform.position = new Vector2 (transform.position.x - 4, transform.position.y); //Right（x轴-4）
                		break;
                	}
            } 
            }
        }
    }

    void destroy() {
        UnitySingleton<MainCamera_script>.Instance.OpenKey("Key");
        Destroy(gameObject);
    }
    /// <summary>
    /// Maps degrees to Dir: 0 to under 45 gives 1, 45 to under 135 gives 3, 135 to under 270 gives
    /// 0, and 270 and above give 2. For example, 90 gives 3, and negative angles keep the default
    /// 0.
    /// </summary>
    int MathDir(float angle)    //根据角度获取方向.
    {
        int dir = 0;
        if (angle >= 270) {
            dir = 2;
        }
        else if (angle >= 225) {
            dir = 2;
        }
        else if (angle >= 180) {
            dir = 0;
        }
        else if (angle >= 135) {
            dir = 0;
        }
        else if (angle >= 90) {
            dir = 3;
        }
        else if (angle >= 45) {
            dir = 3;
        }
        else if (angle >= 0) {
            dir = 1;
        }
        return dir;
    }
}
