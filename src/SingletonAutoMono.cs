/*
 * Lazily creates one MonoBehaviour of type T on a new GameObject named after the type, kept across
 * scene loads, and returns that same component on later calls.
 */
using UnityEngine;

/// <summary>
/// 这个类型是一个热插拔类型只要挂载到对象上
/// 就可以自动为我们添加层级列表只要执行类型中的内容就会被清空
/// 并且生声明周期内持续存在
/// 
/// 执行过第一次对应脚本，这个对应脚本就会挂载一个新的gameobj
/// 这个对象叫做脚本得类型名字
/// </summary>
/// <typeparam name="T"></typeparam>
public class SingletonAutoMono<T> : MonoBehaviour where T :MonoBehaviour
{
    static T instance;
    public static T GetInstance()
    {
        if (instance == null)
        {
            //在发现丢失物体后，重新生成新的物体，也符合managers的需求
            GameObject obj = new GameObject();
            obj.name = typeof(T).ToString();

            DontDestroyOnLoad(obj);

            instance = obj.AddComponent<T>();
        }

        return instance;
    }
}
