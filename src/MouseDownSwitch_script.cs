/*
 * Click relay for walls whose own collider is not the click target. OnMouseDown passes each click
 * to one linked wall script, whose handler then applies its own checks.
 */
using UnityEngine;

/// <summary>
/// 鼠标点击控制.
/// </summary>
public class MouseDownSwitch_script : MonoBehaviour {

    public HazardWall_script hazardWall_Script;   //HazardWall脚本.
    public HazardWall_Left_script hazardWall_Left_Script; //HazardWall_Left脚本.
    public ShankeHazardWall_script shankeHazardWall_Script;   //ShanleHazardWall脚本.
    public ShankeHazardWall_Left_script shankeHazardWall_Left_Script; //ShankeHazardWall_Left脚本.
    public ConHazardWall ConHazardWall; //ConHazardWall脚本.
    public ConHazardWall_Left_script ConHazardWall_Left;  //ConHazardWall_Left脚本.

    void Start() {

    }

    void Update() {

    }

    void OnMouseDown() {
        // Only the first assigned reference in this order gets the click, so any later linked
        // scripts are never reached.
        if (hazardWall_Script != null) {
            hazardWall_Script.OnMouseDown();
        } else if (hazardWall_Left_Script != null) {
            hazardWall_Left_Script.OnMouseDown();
        } else if (shankeHazardWall_Script != null) {
            shankeHazardWall_Script.OnMouseDown();
        } else if (shankeHazardWall_Left_Script != null) {
            shankeHazardWall_Left_Script.OnMouseDown();
        } else if (ConHazardWall != null) {
            ConHazardWall.OnMouseDown();
        } else if (ConHazardWall_Left != null) {
            ConHazardWall_Left.OnMouseDown();
        }
    }
}
