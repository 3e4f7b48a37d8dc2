/// <summary>
/// A*寻路的结点类，
/// 要使用A*寻路必须构建地图也就是构建地图点阵，
/// 不过A*点阵使用的是上下左右得到的四边形，
/// 而不是小正方形点阵
/// F = G + H
///
/// 目前需要的：
/// 
/// 1.结点前一个结点记录      这个结点是从哪一个结点更新过来得
/// 2.结点自身依据当前终点的曼哈顿距离，也就是H
/// 3.这个结点自身距离起点的距离，也就是G，但这个具体计算以结点为类型来执行
/// 
/// </summary>

public class AStarNode
{
    /// <summary>
    /// Grid coordinates of this node.
    /// </summary>
    public int x;
    public int y;



    /// <summary>
    /// 三个计算量
    /// f g h
    /// </summary>
    public float f;
    public float g;
    public float h;

    /// <summary>
    /// 父辈结点
    /// </summary>
    public AStarNode father;

    /// <summary>
    /// 记录这个结点的类型
    /// </summary>
    public E_Node_Type type;

    /// <summary>
    /// 构造方法
    /// </summary>
    /// <param name="x"></param>
    /// <param name="y"></param>
    /// <param name="type"></param>
    public AStarNode(int x,int y,E_Node_Type type)
    {
        // f, g and h start at 0 and father at null until a search fills them.
        this.x = x;
        this.y = y;
        this.type = type;
    }
}
