/*
 * Clears PlayerSM.isBacking when the animator leaves the state this behaviour sits on.
 */
using UnityEngine;

/// <summary>
/// 后退StateMachineBehaviour组件
/// </summary>
public class BackStateAnim : StateMachineBehaviour
{
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // 退出状态机修改状态标志位
        animator.transform.GetComponent<PlayerSM>().isBacking = false;
    }
}
