/*
 * Object pool keyed by resource path. GetObj reactivates the oldest stored object for that path,
 * or otherwise instantiates the prefab at that path and names it after the path. PushObj
 * deactivates an object and appends it to its path's list. In both cases the callback runs before
 * GetObj returns.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// 缓存池管理器：按路径保存用完的对象，再次取用时不必重新创建
/// </summary>
public class PoolMgr : BaseManager<PoolMgr>
{
    private Dictionary<string, List<GameObject>> poolDic = new Dictionary<string, List<GameObject>>();

    //取出对象，池中没有时创建路径对应预设体的新实例
    public void GetObj(string path, UnityAction<GameObject> callback)
    {
        GameObject obj;
        if (poolDic.ContainsKey(path) && poolDic[path].Count > 0)
        {
            obj = poolDic[path][0];
            poolDic[path].RemoveAt(0);
            obj.SetActive(true);
        }
        else
        {
            obj = Object.Instantiate(Resources.Load<GameObject>(path));
            obj.name = path;
        }
        callback(obj);
    }

    //放回对象，隐藏后保存
    public void PushObj(string path, GameObject obj)
    {
        obj.SetActive(false);
        if (!poolDic.ContainsKey(path))
        {
            poolDic.Add(path, new List<GameObject>());
        }
        poolDic[path].Add(obj);
    }
}
