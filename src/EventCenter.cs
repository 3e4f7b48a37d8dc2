/*
 * Event hub keyed by name. Each name holds one multicast delegate, either with one argument
 * (EventInfo<T>) or without (EventInfo). Adding to an existing name combines delegates, removing
 * subtracts them, and triggering invokes whatever remains. A trigger whose argument type differs
 * from the stored one finds no matching EventInfo and does nothing. For example, Program's event
 * command triggers with a float, so only UnityAction<float> listeners respond. Removing the last
 * listener leaves the name in the dictionary with a null delegate.
 */
using System.Collections.Generic;
using UnityEngine.Events;

public interface IEventInfo
{
}

public class EventInfo<T> : IEventInfo
{
    public UnityAction<T> actions;
}

public class EventInfo : IEventInfo
{
    public UnityAction actions;
}

/// <summary>
/// 事件中心：按事件名保存监听，一个事件名可以有多个监听
/// </summary>
public class EventCenter : BaseManager<EventCenter>
{
    private Dictionary<string, IEventInfo> eventDic = new Dictionary<string, IEventInfo>();

    //添加带一个参数的事件监听
    public void AddEventListener<T>(string name, UnityAction<T> action)
    {
        if (eventDic.ContainsKey(name))
        {
            (eventDic[name] as EventInfo<T>).actions += action;
        }
        else
        {
            eventDic.Add(name, new EventInfo<T>() { actions = action });
        }
    }

    //添加无参数的事件监听
    public void AddEventListener(string name, UnityAction action)
    {
        if (eventDic.ContainsKey(name))
        {
            (eventDic[name] as EventInfo).actions += action;
        }
        else
        {
            eventDic.Add(name, new EventInfo() { actions = action });
        }
    }

    //移除带一个参数的事件监听
    public void RemoveEventListener<T>(string name, UnityAction<T> action)
    {
        if (eventDic.ContainsKey(name))
        {
            (eventDic[name] as EventInfo<T>).actions -= action;
        }
    }

    //移除无参数的事件监听
    public void RemoveEventListener(string name, UnityAction action)
    {
        if (eventDic.ContainsKey(name))
        {
            (eventDic[name] as EventInfo).actions -= action;
        }
    }

    //触发带一个参数的事件，参数类型要与监听的类型一致
    public void EventTrigger<T>(string name, T info)
    {
        if (eventDic.ContainsKey(name))
        {
            (eventDic[name] as EventInfo<T>)?.actions?.Invoke(info);
        }
    }

    //触发无参数的事件
    public void EventTrigger(string name)
    {
        if (eventDic.ContainsKey(name))
        {
            (eventDic[name] as EventInfo)?.actions?.Invoke();
        }
    }
}
