/*
 * Turns Input System actions into fields that other scripts poll. Movement is read every Update,
 * run stays true from press start until cancel, and roll, fire and weapon pickup are one-frame
 * flags set by performed callbacks and cleared in LateUpdate.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class InputHandle : MonoBehaviour
{
    private PlayerInput input;
    public Vector2 moveInput;//移动输入
    public bool isRun;//冲刺键长按检测
    public bool isRoll;//翻滚键点击检测
    public bool isFire;//开火键点击检测
    public bool isGetWeapon;//拾取武器键点击检测

    private InputAction moveAction;
    private InputAction runAction;
    private InputAction rollAction;
    private InputAction fireAction;
    private InputAction getWeaponAction;

    private void Awake()
    {
        input = GetComponent<PlayerInput>();
        // These strings must match action names in the PlayerInput's action asset.
        moveAction = input.actions["Move"];
        runAction = input.actions["Run"];
        rollAction = input.actions["Roll"];
        fireAction = input.actions["Fire"];
        getWeaponAction = input.actions["GetWeapon"];

        isRun = false;
        isRoll = false;
        isFire = false;
        isGetWeapon = false;
    }

    private void Start()
    {
        //冲刺长按检测
        runAction.started += val =>
        {
            isRun = true;
        };
        runAction.canceled += val =>
        {
            isRun = false;
        };
        //翻滚单击检测
        rollAction.performed += val =>
        {
            isRoll = true;
        };
        //开火单击检测
        fireAction.performed += val =>
        {
            isFire = true;
        };
        //拾取武器单击检测
        getWeaponAction.performed += val =>
        {
            isGetWeapon = true;
        };
    }

    void Update()
    {
        moveInput = moveAction.ReadValue<Vector2>();
    }

    private void LateUpdate()
    {
        // Because the flags are cleared here, a press is seen only by code that reads them between
        // the callback and the end of this frame's LateUpdate.
        isRoll = false;
        isFire = false;
        isGetWeapon = false;
    }
}
