/*
 * Gives any class with a parameterless constructor one shared instance, made by new T() on the
 * first GetInstance call and reused after that.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// 程序中进场使用的生声明周期内持续存在的管理器的
/// 类型基类，继承自这个基类的管理器都是不依赖MonoBehaviour的单例类
/// 其声明周期跟随程序的启动执行而存在，而并非跟随场景的切换而变化
/// </summary>

public class BaseManager<T> where T:new()
{
    private static T instance;

    public static T GetInstance()
    {
        if (instance == null)
        {
            instance = new T();
        }

        return instance;
    }

    public BaseManager() { }

}
