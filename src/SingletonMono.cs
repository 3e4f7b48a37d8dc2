/*
 * Holds the component that last ran Awake; GetInstance returns null until such an object has
 * awoken.
 */
using UnityEngine;

/// <summary>
/// 非热插拔的
/// 
/// 这个是有window控制的单例类型，想要执行这个继承这个类型
/// 但还需要将其挂载在一个物体上
/// </summary>
/// <typeparam name="T"></typeparam>

public class SingletonMono<T> : MonoBehaviour where T :MonoBehaviour
{
    private static T instance;
    public static T GetInstance()
    {
        return instance;
    }

    protected virtual void Awake()
    {
        instance = this as T;
    }
}
