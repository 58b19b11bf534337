using UnityEngine;

/// <summary>
/// 网格元素类型
/// </summary>
public enum MapPixType
{
    None,
    Stone
}

/// <summary>
/// 网格元素
/// </summary>
public class GirdElementScript : MonoBehaviour
{
    public MapPixType Type;
}
