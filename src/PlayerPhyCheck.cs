/*
 * Each physics step tests a sphere at groundCheckPoint against Ground-layer colliders and stores
 * the result in isGrounded; the editor draws that same sphere.
 */
using UnityEngine;

public class PlayerPhyCheck : MonoBehaviour
{
    public Transform groundCheckPoint;//地面检测点
    public float groundCheckRadius;//地面检测范围
    public bool isGrounded;//地面检测判定

    private void FixedUpdate()
    {
        //地面球形检测
        isGrounded = Physics.CheckSphere(groundCheckPoint.position, groundCheckRadius, 1 << LayerMask.NameToLayer("Ground"));
    }

    private void OnDrawGizmos()//绘制地面检测的检测范围
    {
        Gizmos.DrawSphere(groundCheckPoint.position, groundCheckRadius);
    }
}
