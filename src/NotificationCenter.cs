using System;
using System.Collections.Generic;

/// <summary>
/// Named observers: a post calls every handler registered under its name.
/// </summary>
public class NotificationCenter : SimpleSingleton<NotificationCenter>
{
    public Dictionary<string, Action<NotData>> notDic = new Dictionary<string, Action<NotData>>();

    public void RegisterObserver(string name, Action<NotData> handler)
    {
        Action<NotData> old;
        notDic[name] = notDic.TryGetValue(name, out old) ? old + handler : handler;
    }

    public void PostNotification(string name, NotData notData)
    {
        Action<NotData> handler;
        if (notDic.TryGetValue(name, out handler))
        {
            handler(notData);
        }
    }
}

/// <summary>
/// The values that a notification carries, read by index.
/// </summary>
public class NotData
{
    private object[] m_Params;

    public NotData(params object[] param)
    {
        m_Params = param;
    }

    public object GetIndexParam(int index)
    {
        return m_Params[index];
    }
}
