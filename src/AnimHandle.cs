/*
 * Wraps the character's Animator. It caches the parameter hashes, sets the moveSpeed float and the
 * fall bool, and reads the root-motion offset. While enabled, it swaps the controller whenever
 * EventCenter raises "ChangeAnim" with a RuntimeAnimatorController. The weapon methods only
 * rebroadcast events.
 */
using UnityEngine;

public class AnimHandle : MonoBehaviour
{
   private int moveSpeedHash;// 移动速度参数
   private int fallHash;//下落状态参数
   public Animator anim;

    private void OnEnable()
    {
        // Adding the listener here and removing it in OnDisable keeps ChangeAnim subscribed only
        // while the component is enabled.
        BaseManager<EventCenter>.GetInstance().AddEventListener<RuntimeAnimatorController>("ChangeAnim",ChangeAnim);
    }

    private void OnDisable()
    {
        BaseManager<EventCenter>.GetInstance().RemoveEventListener<RuntimeAnimatorController>("ChangeAnim", ChangeAnim);

    }

    private void Start()
    {
        // The hashes are filled in Start, so a SetSpeed or SetFall call made earlier would still
        // use the default value 0.
        moveSpeedHash = Animator.StringToHash("moveSpeed");
        fallHash = Animator.StringToHash("fall");

    }

    /// <summary>
    /// 设置是否渐变速度区间
    /// </summary>
    /// <param name="val"></param>
    /// <param name="isFade"></param>
    public void SetSpeed(float val,bool isFade=false)
    {
        if (isFade)
        {
            // With damping, the value moves toward val over about 0.1 seconds, so the call has to
            // repeat every frame to arrive.
            anim.SetFloat(moveSpeedHash,val,0.1f,Time.deltaTime);
        }
        else
        {
            anim.SetFloat(moveSpeedHash, val );

        }
    }
    /// <summary>
    /// 设置跌落动画为true
    /// </summary>
    public void SetFall()
    {
        // fall stays true until ResetFall clears it.
        anim.SetBool(fallHash,true);
    }

    public void ResetFall()
    {
        anim.SetBool(fallHash, false);
    }

    /// <summary>
    /// 获取当前动画帧移动偏移距离
    /// </summary>
    /// <returns></returns>
    public Vector3 GetDeltaMove()
    {
        return anim.deltaPosition;
    }

    //强制动画融合
    public void CrossFadeAnim(string name,float duration)
    {
        anim.CrossFade(name,duration);
    }

    public void ChangeAnim(RuntimeAnimatorController controller)
    {
        anim.runtimeAnimatorController = controller;
    }

    //绘制武器
    public void DrawingWeapon()
    {
        BaseManager<EventCenter>.GetInstance().EventTrigger("DrawingWeapon");

    }

    //收起武器
    public void PutAwayWeapons()
    {
        BaseManager<EventCenter>.GetInstance().EventTrigger("PutAwayWeapons");
    }

   

}
