/// <summary>
/// A*结点类型
/// </summary>
public enum E_Node_Type
{
    //可行走
    Walk,
    //不可行走
    Stop,
}
