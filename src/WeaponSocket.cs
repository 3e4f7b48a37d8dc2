using UnityEngine;

/// <summary>
/// 武器收起时挂载的位置
/// </summary>
public class WeaponSocket : MonoBehaviour
{
}
