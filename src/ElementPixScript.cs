using UnityEngine;

/// <summary>
/// 元素类型
/// </summary>
public enum ElementType
{
    Water,
    Fire,
    Oil
}

/// <summary>
/// 水、火、油的元素
/// </summary>
public class ElementPixScript : MonoBehaviour
{
    public ElementType type;
}
