/*
 * Instantiates a screen prefab from Resources UI/, parents it at the origin of the object named
 * Canvas, records it by name and calls its hooks; CloseUI undoes each step.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Opens screens from Resources UI/&lt;name&gt; under the canvas, made afresh at each open, and
/// closes them.
/// </summary>
public class UIManager
{
    private Dictionary<string, UIBase> m_Opened = new Dictionary<string, UIBase>();

    public void OpenUI(string name)
    {
        GameObject ui = Object.Instantiate(Resources.Load<GameObject>("UI/" + name));
        ui.name = name;
        ui.transform.SetParent(GameObject.Find("Canvas").transform);
        ui.transform.localScale = Vector3.one;
        ui.transform.localPosition = Vector3.zero;
        UIBase uiBase = ui.GetComponent<UIBase>();
        m_Opened[name] = uiBase;
        uiBase.OnAwake();
        uiBase.OnOpen();
    }

    public void CloseUI(string name)
    {
        UIBase uiBase;
        if (m_Opened.TryGetValue(name, out uiBase))
        {
            m_Opened.Remove(name);
            uiBase.OnClose();
            //先关闭,使OnDisable立即执行
            uiBase.gameObject.SetActive(false);
            // Unity's Destroy waits until the frame ends, so without the SetActive above the
            // screen would stay active until then.
            Object.Destroy(uiBase.gameObject);
        }
    }
}
