using UnityEngine;

/// <summary>
/// 网格的落地判定
/// </summary>
public class FallDown_script : MonoBehaviour
{
    public Grid_script grid;//所在网格的脚本
    public bool ToBeStone;//变成石头
}
