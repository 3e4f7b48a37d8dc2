/*
 * Maps a screen point into canvas-local coordinates by undoing the canvas position, rotation and
 * scale, and sets z to 0.
 */
using UnityEngine;

/// <summary>
/// 坐标转换工具
/// </summary>
public class TransformMgr
{
    //屏幕坐标转为画布下的本地坐标
    public static Vector3 ScreenToUIPoint(RectTransform canvas, Vector3 screenPoint)
    {
        Vector3 local = Quaternion.Inverse(canvas.rotation) * (screenPoint - canvas.position);
        // For example, (900, 500) on a canvas at (960, 540) with no rotation and scale 1 gives
        // (-60, -40, 0).
        return new Vector3(local.x / canvas.localScale.x, local.y / canvas.localScale.y, 0);
    }
}
