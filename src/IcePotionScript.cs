using UnityEngine;

/// <summary>
/// 冰冻药水
/// </summary>
public class IcePotionScript : MonoBehaviour
{
}
