/*
 * Wraps Resources.LoadAsync. The callback runs when the request completes and receives null if the
 * asset is missing or not of type T.
 */
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// 资源加载管理器
/// </summary>
public class ResMgr : BaseManager<ResMgr>
{
    //异步加载资源，加载完成后把资源传给回调
    public void LoadAsync<T>(string path, UnityAction<T> callback) where T : Object
    {
        ResourceRequest request = Resources.LoadAsync<T>(path);
        request.completed += (op) =>
        {
            callback(request.asset as T);
        };
    }
}
