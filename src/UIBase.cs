using UnityEngine;

/// <summary>
/// A screen opened by UIManager: OnAwake and OnOpen when it is made, OnClose before it goes.
/// </summary>
public class UIBase : MonoBehaviour
{
    public virtual void OnAwake()
    {
    }

    public virtual void OnOpen()
    {
    }

    public virtual void OnClose()
    {
    }
}
