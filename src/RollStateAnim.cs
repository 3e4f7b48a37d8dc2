/*
 * Clears PlayerSM.isRolling when the animator leaves the state this behaviour sits on.
 */
using UnityEngine;

/// <summary>
/// 翻滚StateMachineBehaviour组件
/// </summary>
public class RollStateAnim : StateMachineBehaviour
{
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // 退出状态机修改状态标志位
        animator.transform.GetComponent<PlayerSM>().isRolling = false;
    }
}
