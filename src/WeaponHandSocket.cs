using UnityEngine;

/// <summary>
/// 武器拿在手中时挂载的位置
/// </summary>
public class WeaponHandSocket : MonoBehaviour
{
}
