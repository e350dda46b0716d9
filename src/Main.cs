/*
 * Runs the level-select screen. OnOpen loads the saved max level and gold, puts a pulsing marker
 * on the last chosen level and applies the stored music state. It also copies the level database
 * to writable storage when needed, loads levels, foods and customers into the shared TemDic, and
 * sets up shop unlocks, bought marks and buying. Start relies on fields that OnOpen sets. It
 * paints medals and unlocked buttons and wires the level buttons, which move the marker and open
 * the BBQ screen through GameStart. Level numbers start at 1 and map to button index number minus
 * one.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Main : UIBase
{
    Button[] buts;
    int max_level;
    /// <summary>
    /// Number of the chosen level, starting at 1, so its button index is tem_Level - 1; the level
    /// button handler treats 0 as no earlier choice.
    /// </summary>
    int tem_Level;
    /// <summary>
    /// Marker object on the chosen level button; it is reassigned whenever a new marker is created.
    /// </summary>
    GameObject select;
    /// <summary>
    /// Pulse tween of the most recently created marker; GameStart and OnClose kill only this one.
    /// </summary>
    Tweener selectAni;
    GameObject m_Notice;
    GameObject m_Shop;
    Button m_Music;
    Button m_Home;

    public override void OnOpen()
    {
        AudioManager.Instance.BGMPlay("封面+关卡", 1f);
        // Both values come from the Game row with Init=1 and are read again on every open, so
        // TemDic holds the saved progress and gold.
        SimpleSingleton<TemDic>.instance.maxlevel = Convert.ToInt32(SimpleSingleton<SQLiteMgr>.instance.SQLDataBaseSelectOneFiled("select MaxLevel from  Game where Init=1"));
        SimpleSingleton<TemDic>.instance.gold = Convert.ToInt32(SimpleSingleton<SQLiteMgr>.instance.SQLDataBaseSelectOneFiled("select Gold from  Game where Init=1"));
        m_Music = transform.GetChild(3).GetComponent<Button>();
        m_Notice = transform.GetChild(5).gameObject;
        m_Shop = transform.GetChild(6).gameObject;
        m_Home = transform.GetChild(7).GetComponent<Button>();

        //查找资源生成select
        select = Instantiate(Resources.Load<GameObject>("Prefabs/select"));
        //判断是否选择过关卡，默认为第一关
        if (SimpleSingleton<TemDic>.instance.guan != null)
        {
            // guan holds the chosen level as text, e.g. "3", so the marker goes under the third
            // level button, at child index 2.
            select.transform.SetParent(transform.GetChild(1).GetChild(int.Parse(SimpleSingleton<TemDic>.instance.guan) - 1));
            tem_Level = int.Parse(SimpleSingleton<TemDic>.instance.guan);
        }
        else
        {
            select.transform.SetParent(transform.GetChild(1).GetChild(0));
            //tem_Level为1
            tem_Level = 1;
        }
        //设置相同的转换--基础动作
        select.transform.localScale = Vector3.one;
        // Scale and position are reset after SetParent so the marker sits centred on the button at
        // its own size.
        select.transform.localPosition = Vector3.zero;
        //设置调至倒数第二位
        select.transform.SetSiblingIndex(select.transform.parent.childCount - 2);
        //重名成固定
        select.name = "select";
        //缩小到0.92比例值并循环动画
        selectAni = select.transform.DOScale(0.92f, 0.5f).SetLoops(-1, LoopType.Yoyo);

        // ButScal reads tem_Level, so it has to run after tem_Level is set above.
        ButScal();

        // Applies the stored music flag to the audio and the button icon; MusicControl flips the
        // same flag when the button is pressed.
        if (SimpleSingleton<TemDic>.instance.musicOn)
        {
            AudioManager.Instance.OpenAllAudio();

            SimpleSingleton<TemDic>.instance.musicOn = true;

            m_Music.GetComponent<Image>().sprite = Resources.Load<Sprite>("Pictures/音乐");
        }
        else
        {
            AudioManager.Instance.StopAllAudio();

            SimpleSingleton<TemDic>.instance.musicOn = false;

            m_Music.GetComponent<Image>().sprite = Resources.Load<Sprite>("Pictures/关闭音乐");
        }



        // UIManager makes the screen afresh at each open, so this and the other buttons wired here
        // get their listeners once.
        m_Music.onClick.AddListener(() =>
        {
            MusicControl();
        });

        // The level data lives in its own database file, opened through a new SQLiteMgr rather
        // than the shared instance used for saves.
        SQLiteMgr sqliteManager = new SQLiteMgr();
        //连接数据库
        if (File.Exists(Application.persistentDataPath + "/guan.sqlite"))
        {
            sqliteManager.SQLConnect("URI=file:" + Application.persistentDataPath + "/guan.sqlite");
        }
        else
        {
            // On first run the file is read from inside the application package through a jar:file
            // URL, waiting in a loop until loading is done. It is then written to persistent
            // storage, so later opens take the branch above.
            WWW load = new WWW("jar:file://" + Application.dataPath + "!/assets/guan.sqlite");
            while (!load.isDone) { }
            File.WriteAllBytes(Application.persistentDataPath + "/guan.sqlite", load.bytes);
            sqliteManager.SQLConnect("URI=file:" + Application.persistentDataPath + "/guan.sqlite");
        }


        //将关卡、食物和顾客加载到内存
        SimpleSingleton<TemDic>.instance.guanka = sqliteManager.SQLBaseSelectMore("select * from level", 0);
        SimpleSingleton<TemDic>.instance.foods = sqliteManager.SQLBaseSelectMore("select * from food", 0);
        SimpleSingleton<TemDic>.instance.gukes = sqliteManager.SQLDataBaseSelectMoreFiled("select * from guke");
        //读取Shop数据库
        List<ArrayList> shop = SimpleSingleton<SQLiteMgr>.instance.SQLDataBaseSelectMoreFiled("select * from  Shop");

        //加入shop判断解锁
        if (SimpleSingleton<TemDic>.instance.maxlevel > 5)
        {
            //关闭原有锁，打开按钮
            m_Shop.transform.GetChild(0).GetChild(0).GetChild(0).gameObject.SetActive(false);
            m_Shop.transform.GetChild(0).GetChild(0).GetComponent<Button>().enabled = true;
        }
        if (SimpleSingleton<TemDic>.instance.maxlevel > 10)
        {
            //关闭原有锁，打开按钮
            m_Shop.transform.GetChild(0).GetChild(1).GetChild(0).gameObject.SetActive(false);
            m_Shop.transform.GetChild(0).GetChild(1).GetComponent<Button>().enabled = true;
        }
        if (SimpleSingleton<TemDic>.instance.maxlevel > 3)
        {
            //关闭原有锁，打开按钮
            m_Shop.transform.GetChild(0).GetChild(2).GetChild(0).gameObject.SetActive(false);
            m_Shop.transform.GetChild(0).GetChild(2).GetComponent<Button>().enabled = true;
        }
        if (SimpleSingleton<TemDic>.instance.maxlevel > 6)
        {
            //关闭原有锁，打开按钮
            m_Shop.transform.GetChild(0).GetChild(3).GetChild(0).gameObject.SetActive(false);
            m_Shop.transform.GetChild(0).GetChild(3).GetComponent<Button>().enabled = true;
        }
        if (SimpleSingleton<TemDic>.instance.maxlevel > 9)
        {
            //关闭原有锁，打开按钮
            m_Shop.transform.GetChild(0).GetChild(4).GetChild(0).gameObject.SetActive(false);
            m_Shop.transform.GetChild(0).GetChild(4).GetComponent<Button>().enabled = true;
        }
        //判断是否购买过
        for (int i = 0; i < shop.Count; i++)
        {
            // This loop runs after the unlocks, so a bought item shows its mark, switches to the
            // bought picture and has its button disabled even if its threshold was met above.
            if (Convert.ToInt32(shop[i][2]) == 1)
            {
                //激活购买的标记物体
                m_Shop.transform.GetChild(0).GetChild(i).GetChild(1).gameObject.SetActive(true);
                //更改图片为已解锁
                m_Shop.transform.GetChild(0).GetChild(i).GetComponent<Image>().sprite = Resources.Load<Sprite>("Pictures/yigoumai");
                //关闭按钮
                m_Shop.transform.GetChild(0).GetChild(i).GetComponent<Button>().enabled = false;
            }
        }
        //打开商店
        transform.GetChild(2).GetComponent<Button>().onClick.AddListener(() =>
        {
            AudioManager.Instance.SoundPlay("button", 1f);
            m_Shop.SetActive(true);
        });
        //展示金币
        m_Shop.transform.GetChild(1).GetComponent<Text>().text = SimpleSingleton<TemDic>.instance.gold.ToString();
        //购买方法内容
        for (int i = 0; i < m_Shop.transform.GetChild(0).childCount; i++)
        {
            var i2 = i;
            m_Shop.transform.GetChild(0).GetChild(i).GetComponent<Button>().onClick.AddListener(() =>
            {
                //进行购买
                if (SimpleSingleton<TemDic>.instance.gold > Convert.ToInt32(shop[i2][1]))
                {
                    AudioManager.Instance.SoundPlay("button", 1f);
                    //金币减少
                    SimpleSingleton<TemDic>.instance.gold -= Convert.ToInt32(shop[i2][1]);
                    //展示金币
                    m_Shop.transform.GetChild(1).GetComponent<Text>().text = SimpleSingleton<TemDic>.instance.gold.ToString();
                    //激活购买的标记物体
                    m_Shop.transform.GetChild(0).GetChild(i2).GetChild(1).gameObject.SetActive(true);
                    //修改按钮可使用状态
                    m_Shop.transform.GetChild(0).GetChild(i2).GetComponent<Button>().enabled = false;
                    //存储购买行为   shop  1
                    SimpleSingleton<SQLiteMgr>.instance.SQLDataBaseCreateTable_AddDeleteUpdate("Update Shop set Buy=1 where Name='" + m_Shop.transform.GetChild(0).GetChild(i2).name + "'");
                    //记录金币
                    SimpleSingleton<SQLiteMgr>.instance.SQLDataBaseCreateTable_AddDeleteUpdate("Update Game set Gold='" + SimpleSingleton<TemDic>.instance.gold + "'");

                    AudioManager.Instance.SoundPlay("button", 1f);
                }
                else
                {
                    // Shows the not-enough-gold notice, which CloseShopNotice hides again after
                    // 1.5 seconds.
                    m_Shop.transform.GetChild(2).gameObject.SetActive(true);
                    StartCoroutine(CloseShopNotice());
                }
            });
        }
        //关闭商店
        m_Shop.transform.GetChild(3).GetComponent<Button>().onClick.AddListener(() =>
        {
            AudioManager.Instance.SoundPlay("button", 1f);
            m_Shop.SetActive(false);
        });
    }

    /// <summary>
    /// Start uses m_Notice and m_Home, which OnOpen assigns, so OnOpen must have run before Unity
    /// calls Start.
    /// </summary>
    void Start()
    {
        //赋值
        buts = transform.GetChild(1).GetComponentsInChildren<Button>();
        //通关公告控制
        m_Notice.GetComponent<Button>().onClick.AddListener(() =>
        {
            m_Notice.SetActive(false);
            // Changing 1 to 22 stops the completion picture from being set up again at the end of
            // Start.
            if (PlayerPrefs.GetString("通关") == "1")
            {
                PlayerPrefs.SetString("通关", "22");
            }
        });

        //读取关卡数据库星数
        List<ArrayList> list = SimpleSingleton<SQLiteMgr>.instance.SQLDataBaseSelectMoreFiled("select * from  Guanka");

        //加入星数
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i][1].ToString() != string.Empty)
            {
                GameObject starCup = Instantiate(Resources.Load<GameObject>("Prefabs/stars"));
                //铜牌、银牌、金牌
                if (list[i][1].ToString() == "tong")
                {
                    starCup.transform.GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>("Pictures/五星");
                }
                else if (list[i][1].ToString() == "yin")
                {
                    for (int l = 0; l < 2; l++)
                    {
                        starCup.transform.GetChild(l).GetComponent<Image>().sprite = Resources.Load<Sprite>("Pictures/五星");
                    }
                }
                else if (list[i][1].ToString() == "jin")
                {
                    for (int j = 0; j < starCup.transform.childCount; j++)
                    {
                        starCup.transform.GetChild(j).GetComponent<Image>().sprite = Resources.Load<Sprite>("Pictures/五星");
                    }
                }
                starCup.transform.SetParent(buts[i].transform);
                starCup.transform.localScale = Vector3.one;
                starCup.transform.localPosition = Vector3.zero;
            }
            //解锁已到达的关卡
            if (i <= SimpleSingleton<TemDic>.instance.maxlevel - 1)
            {
                buts[i].GetComponent<Image>().sprite = Resources.Load<Sprite>("Pictures/anniu");
            }
        }

        //调用方法使跳转场景
        for (int i = 0; i < buts.Length; i++)
        {
            var i2 = i;
            buts[i].onClick.AddListener(() =>
            {
                AudioManager.Instance.SoundPlay("button", 1f);

                // A button's name is its level number. A level is playable when it is not above
                // maxlevel; otherwise the notice shows the reached level, e.g. "3" when button 4
                // is pressed.
                if (SimpleSingleton<TemDic>.instance.maxlevel >= int.Parse(buts[i2].name))
                {
                    //关闭上一个pic
                    if (tem_Level != int.Parse(buts[i2].name) && tem_Level != 0)
                    {
                        // Hides the marker on the previous button, found by name, so only one
                        // marker is visible.
                        buts[tem_Level - 1].transform.Find("select").gameObject.SetActive(false);
                    }
                    //激活子物体   
                    //判断是否已经实例化过
                    if (buts[i2].transform.Find("select") == null)
                    {
                        select = Instantiate(Resources.Load<GameObject>("Prefabs/select"));
                        select.transform.SetParent(buts[i2].transform);
                        select.transform.localScale = Vector3.one;
                        select.transform.localPosition = Vector3.zero;
                        select.name = "select";
                        select.transform.SetSiblingIndex(select.transform.parent.childCount - 2);
                        selectAni = select.transform.DOScale(0.92f, 0.5f).SetLoops(-1, LoopType.Yoyo);
                    }
                    else
                    {
                        buts[i2].transform.Find("select").gameObject.SetActive(true);
                    }
                    //执行
                    tem_Level = int.Parse(buts[i2].name);
                    GameStart();
                }
                else
                {
                    m_Notice.SetActive(true);
                    m_Notice.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = SimpleSingleton<TemDic>.instance.maxlevel.ToString();
                    return;
                }
            });
        }

        // When the preference is 1, the notice shows the completion picture at its native size and
        // hides its level text.
        if (PlayerPrefs.GetString("通关") == "1")
        {
            m_Notice.SetActive(true);
            m_Notice.transform.GetChild(0).GetComponent<Image>().sprite = Resources.Load<Sprite>("notice/tongguan");
            m_Notice.transform.GetChild(0).GetChild(0).gameObject.SetActive(false);
            m_Notice.transform.GetChild(0).GetComponent<Image>().SetNativeSize();
        }

        m_Home.onClick.AddListener(() =>
        {
            //关闭当前页面,打开主页面
            GameManager.Instance.UIManager.OpenUI("Cover");
            GameManager.Instance.UIManager.CloseUI("Main");
        });

        //有网络且非初始化时显示广告
        switch (Application.internetReachability)   //是否有网络
        {
            case NetworkReachability.ReachableViaLocalAreaNetwork:
            case NetworkReachability.ReachableViaCarrierDataNetwork:
                if (PlayerPrefs.GetString("初始化") != "1")
                {
                    Singleton.Instance.ShowPositionAd(Singleton.Main, "main");
                    SimpleSingleton<TemDic>.instance.ad = "scene"; //标记场景广告
                }
                break;
            case NetworkReachability.NotReachable:
                break;
        }
    }

    //子方法
    void GameStart()
    {
        AudioManager.Instance.SoundPlay("button", 1f);

        //记录选择的关卡
        SimpleSingleton<TemDic>.instance.guan = tem_Level.ToString();
        //终止动画
        selectAni.Kill(false);
        //进入游戏场景
        GameManager.Instance.UIManager.OpenUI("BBQ");
        //退出起始页
        GameManager.Instance.UIManager.CloseUI("Main");
    }

    void ButScal()
    {
        //初始化动画
        transform.GetChild(1).GetChild(tem_Level - 1).GetChild(0).DOScale(1f, 0);
        //显示动画
        transform.GetChild(1).GetChild(tem_Level - 1).GetChild(0).DOScale(0.92f, 0.5f).SetLoops(-1, LoopType.Yoyo);
    }

    public override void OnClose()
    {
        base.OnClose();
        //终止动画
        selectAni.Kill(false);
    }

    //关闭商店提示的协程
    IEnumerator CloseShopNotice()
    {
        yield return new WaitForSeconds(1.5f);
        // Hides the not-enough-gold notice shown by a failed purchase.
        m_Shop.transform.GetChild(2).gameObject.SetActive(false);
    }

    /// <summary>
    /// Toggles music: it stops or restores all audio, flips musicOn and swaps the icon. The flag
    /// stays in TemDic, so the next OnOpen applies it.
    /// </summary>
    void MusicControl()
    {
        if (SimpleSingleton<TemDic>.instance.musicOn)
        {
            AudioManager.Instance.StopAllAudio();

            SimpleSingleton<TemDic>.instance.musicOn = false;

            m_Music.GetComponent<Image>().sprite = Resources.Load<Sprite>("Pictures/关闭音乐");
        }
        else 
        {
            AudioManager.Instance.OpenAllAudio();

            SimpleSingleton<TemDic>.instance.musicOn = true;

            m_Music.GetComponent<Image>().sprite = Resources.Load<Sprite>("Pictures/音乐");
        }
    }
}
