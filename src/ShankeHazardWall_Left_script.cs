/*
 * Left-side wall piece that a click arms and a later hit breaks. Breaking opens the cell's left
 * side and its OnAGrid neighbour's right side, and starts every unit with OpenKey("All").
 * Collisions and "ExpDis" triggers both pass the hitting transform to BreakAge, which decides the
 * turn itself.
 */
using UnityEngine;

/// <summary>
/// ShankeHazardWall_Left.
/// </summary>
public class ShankeHazardWall_Left_script : MonoBehaviour {

	public bool IsHazard;   //是否是HazardWall.
	public Grid_script ThisGrid;    //Grid_script脚本.
	public GameObject Scotch;   //包裹Wall_Left的"胶带".
	public bool IsBreakAge;     //是否被打碎了.

	private Animator ThisAnimat;    //Animator组件.
	private Collider2D ThisColl;    //Collider2D组件.
	private AudioSource ThisSource; //AudioSource组件.


	void Awake () {
		ThisAnimat		= gameObject.GetComponent<Animator>();      //获取Animator组件.
		ThisColl		= gameObject.GetComponent<Collider2D>();    //获取Collider2D组件.
		ThisSource		= gameObject.GetComponent<AudioSource>();   //获取AudioSource组件.
		ThisSource.clip	= AudioClips.WallBreakAge;      //获取"WallBroken"AudioClip
		// IsHazard is cleared here, so Start shows the hazard state only when IsHazard is set true
		// after Awake.
		IsBreakAge = IsHazard = false;
	}
	
	void Start () {
		if(IsHazard) {  //若是HazardWall.
			ThisAnimat.SetBool("IsHazard", IsHazard);   //设置Animator组件的bool参数为IsHazard，以播放相应的动画.
			Scotch.SetActive(false);    //去掉"包装胶带".
		}
	}
	
	void Update () {
	}

	/// <summary>
	/// 被点击.
	/// </summary>
	public void OnMouseDown() {
        if (UnitySingleton<GameController>.Instance.OnNPCMove || Time.timeScale == 0) //按键冷却|游戏暂停时.
            return;
		IsHazard = true;    //使墙变成HazardWall.
		ThisAnimat.SetBool("IsHazard", IsHazard);   //设置Animator组件的bool参数为IsHazard，以播放相应的动画.
		Scotch.SetActive(false);    //去掉"包装胶带".
	}

	//与障碍物碰撞时.
	void OnCollisionEnter2D(Collision2D collision) {  
		// Hits count only after half a second from level load, and not from layer 16, an object
		// under the same parent, or a collider named TopRoad.
		if(Time.timeSinceLevelLoad > .5f) {
			if(IsHazard) {
				if(collision.gameObject.layer == 16) return;
				if(transform.parent != collision.transform.parent && collision.collider.name != "TopRoad") {
					BreakAge(collision.transform);
				}
			}
		}
	}

	//进入扩散剂时.
	void OnTriggerEnter2D(Collider2D collision) {  
		if(IsHazard) {
			if(collision.gameObject.name == "ExpDis") {
				BreakAge(collision.transform);
			}
		}
	}

	/// <summary>
	/// 碰撞销毁.
	/// </summary>
	public void BreakAge(Transform hitter) {
		// Runs once. Because the turn sits inside this guard, a later hit from the other side
		// cannot rotate a wall that is already breaking.
		if(!IsBreakAge) {
            if (PlayerPrefs.GetInt("Music") != 1) ThisSource.Play();  //播放AudioSource组件上的声音.
            // A hitter to the right of the wall turns it 180 degrees about z before the break
            // animation flag is set.
            if (hitter.position.x > transform.position.x)
				transform.rotation = Quaternion.Euler(0, 0, 180f);
			ThisAnimat.SetBool("IsBreakAge", true);
			IsBreakAge = true;
			ThisColl.enabled = false;
			ThisGrid.left = true;
			if(ThisGrid.OnAGrid != null) ThisGrid.OnAGrid.right = true;
			UnitySingleton<MainCamera_script>.Instance.OpenKey("All");
		}
	}
	
	void Decade() {
		Destroy(gameObject);    //销毁自身.
	}

}
