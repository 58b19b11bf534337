/*
 * Dismiss button for an info panel. It labels itself from the Languages singleton and, when
 * clicked, resumes game time and hides its parent panel.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 知道了按钮.
/// </summary>
public class IKnow_script : MonoBehaviour {

    private AudioSource ThisSource; //AudioSource组件.

    void Awake () {
        ThisSource = gameObject.GetComponent<AudioSource>();    //获取AudioSource组件.
        ThisSource.clip = AudioClips.BtnClick;   //从数组中获取AudioClip.
    }
    
    void Start () {
        transform.GetChild(0).gameObject.GetComponent<Text>().text = UnitySingleton<Languages>.Instance.IKnow;
    }
    
    void Update () {
    
    }

    /// <summary>
    /// 按钮被点击.
    /// </summary>
    public void BtnClick() {
        if (PlayerPrefs.GetInt("Music") != 1) ThisSource.Play();  //播放AudioSource组件上的声音.
        // Time must resume before Invoke, because Invoke runs on scaled time and would not fire
        // while timeScale is 0.
        Time.timeScale = 1;
        Invoke("StaticPar", .2f);
    }

    /// <summary>
    /// 关闭IKnow界面.
    /// </summary>
    void StaticPar() {
        transform.parent.gameObject.SetActive(false);
    }
}
