/*
 * Runs the cover screen. OnOpen starts the cover music. Start moves the title to y 650 at once,
 * waits one second, then drops it back to its recorded spot over one second. When the drop ends,
 * the start button appears with a looping pulse. Pressing start opens the main screen and closes
 * this one.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Cover : UIBase
{
    Button m_Start;
    Transform m_Title;
    Vector3 StartPos;
    Tweener startAni;

    public override void OnOpen()
    {
        AudioManager.Instance.BGMPlay("封面+关卡", 1f);
    }

    void Start()
    {
        //赋值
        m_Start = transform.GetChild(3).GetComponent<Button>();
        m_Title = transform.GetChild(2);
        //记录
        StartPos = m_Title.localPosition;
        //瞬间移动标题位置
        m_Title.DOLocalMoveY(650f, 0f);
        //交给协程
        StartCoroutine(WaitDrop());
        //开始按钮事件
        m_Start.onClick.AddListener(() =>
        {
            GameManager.Instance.UIManager.OpenUI("Main");
            GameManager.Instance.UIManager.CloseUI("Cover");
            AudioManager.Instance.SoundPlay("button", 1f);
        });
    }

    //等待掉落的协程
    IEnumerator WaitDrop()
    {
        //等待
        yield return new WaitForSeconds(1f);
        //使下落
        m_Title.DOLocalMoveY(StartPos.y, 1f).OnComplete(() =>
        {
            //显示按钮
            m_Start.gameObject.SetActive(true);
            //开启动画
            startAni = m_Start.transform.DOScale(0.95f, 1f).SetLoops(-1, LoopType.Yoyo);
        });
    }

    public override void OnClose()
    {
        //按钮动画关闭
        startAni.Kill(true);
    }
}
