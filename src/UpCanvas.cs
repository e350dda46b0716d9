/*
 * Runs the in-game HUD: it caches its UI pieces by fixed child index in Awake, then Start wires
 * NotificationCenter messages, its buttons and the Chartboost and Vungle callbacks to handlers.
 * The handlers update the grade, gold and time texts, show grade notices, shake the clock and
 * offer a reward ad. Pause and Continue freeze and resume play through Time.timeScale and the
 * timers on each ingredient. State is shared through the TemDic singleton: isShake, playad, ad,
 * Time, ingredients and playtime. Awake must run before any handler, because every handler uses
 * the cached references.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using ChartboostSDK;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using LitJson;

public class UpCanvas : MonoBehaviour
{
    private GameObject BQItem;

    private Text grade;
    private Text gold;
    private Text time;
    private Image GradeNotice;
    private Button pause;
    private GameObject PauseGB;
    private Tweener clockAni;
    private Transform award;
    private string ad;

    [DllImport("__Internal", EntryPoint = "iosShowAppStoreReView")]
    private static extern void iosShowAppStoreReView();

    void Awake()
    {
        // Every lookup below depends on the exact sibling order of the prefab's children, so
        // reordering them in the hierarchy breaks these references.
        this.BQItem = this.transform.GetChild(0).gameObject;

        this.grade = this.transform.GetChild(0).GetChild(0).GetChild(0).GetChild(0).GetComponent<Text>();
        this.gold = this.transform.GetChild(0).GetChild(0).GetChild(1).GetChild(0).GetComponent<Text>();
        this.time = this.transform.GetChild(0).GetChild(0).GetChild(2).GetChild(0).GetComponent<Text>();
        this.pause = this.transform.GetChild(0).GetChild(0).GetChild(3).GetComponent<Button>();

        // The grade notice, the pause panel and the reward offer are children 2, 3 and 4 of
        // BQItem.
        this.GradeNotice = this.BQItem.transform.GetChild(2).GetComponent<Image>();
        this.PauseGB = this.BQItem.transform.GetChild(3).gameObject;
        this.award = this.BQItem.transform.GetChild(4);

    }

    // Start is called before the first frame update
    IEnumerator Start()
    {
        // Each key must match the string that other code posts; a message posted before Start runs
        // is not received.
        SimpleSingleton<NotificationCenter>.instance.RegisterObserver("ActBQItem", ActBQItem);
        SimpleSingleton<NotificationCenter>.instance.RegisterObserver("UpGrade", UpGrade);
        SimpleSingleton<NotificationCenter>.instance.RegisterObserver("UpGold", UpGold);
        SimpleSingleton<NotificationCenter>.instance.RegisterObserver("UpTime", UpTime);
        SimpleSingleton<NotificationCenter>.instance.RegisterObserver("ShowGrade", ShowGrade);
        SimpleSingleton<NotificationCenter>.instance.RegisterObserver("CloseItem", CloseItem);
        SimpleSingleton<NotificationCenter>.instance.RegisterObserver("ClockShake", ClockShake);
        SimpleSingleton<NotificationCenter>.instance.RegisterObserver("CloseClockAni", CloseClockAni);
        SimpleSingleton<NotificationCenter>.instance.RegisterObserver("CloseShowGrade", CloseShowGrade);
        SimpleSingleton<NotificationCenter>.instance.RegisterObserver("Pause", Pause);
        SimpleSingleton<NotificationCenter>.instance.RegisterObserver("OnCloseAd", OnCloseAd);
        SimpleSingleton<NotificationCenter>.instance.RegisterObserver("Continue", Continue);

        // The pause button freezes the game first and then shows the pause panel; the panel's
        // resume button does the reverse order.
        this.pause.onClick.AddListener(() =>
        {
            this.Pause(null);
            this.PauseGB.SetActive(true);
        });


        this.PauseGB.transform.GetChild(0).GetChild(0).GetComponent<Button>().onClick.AddListener(() =>
        {
            this.PauseGB.SetActive(false);
            this.Continue(null);
        });

        // The quit button puts timeScale back to 1, which Pause had set to 0, posts CloseItem so
        // the HUD hides, and then switches from the BBQ UI to Main.
        this.PauseGB.transform.GetChild(0).GetChild(1).GetComponent<Button>().onClick.AddListener(() =>
        {
            Time.timeScale = 1;
            this.PauseGB.SetActive(false);
            SimpleSingleton<NotificationCenter>.instance.PostNotification("CloseItem", null);
            GameManager.Instance.UIManager.OpenUI("Main");
            GameManager.Instance.UIManager.CloseUI("BBQ");
        });


        // The close button hides the offer and snaps its image back to scale 0.05, ready to grow
        // again. SetUpdate(true) runs the tween on unscaled time, so it still plays while the game
        // is paused.
        this.award.GetChild(2).GetComponent<Button>().onClick.AddListener(() =>
        {
            this.award.gameObject.SetActive(false);
            this.award.GetChild(1).gameObject.SetActive(false);
            this.award.GetChild(0).transform.DOScale(0.05f, 0.00f).SetUpdate(true);
            this.Continue(null);
        });



        // Whenever an interstitial or a Vungle ad starts, the game pauses; whenever one closes,
        // OnCloseAd runs.
        Chartboost.didDismissInterstitial += OnCloseChartBoost;
        Chartboost.shouldDisplayInterstitial += onPlayChartboost;

        Vungle.onAdFinishedEvent += OnCloseVungle;
        Vungle.onAdStartedEvent += OnPlayVungle;
        yield return null;
    }

    


    void ActBQItem(NotData notData)
    {
        this.BQItem.SetActive(true);
    }


    void CloseItem(NotData notData)
    {
        this.BQItem.SetActive(false);
    }

    void UpGrade(NotData notData)
    {
        // Parameter 0 is the grade text and parameter 1 is a sprite name under Resources/Pictures.
        // Resources.Load returns null for a missing name, which leaves the image with no sprite.
        this.grade.text = notData.GetIndexParam(0).ToString();
        string address = notData.GetIndexParam(1).ToString();
        this.BQItem.transform.GetChild(0).GetChild(0).GetChild(1).GetComponent<Image>().sprite = Resources.Load<Sprite>("Pictures/" + address);
    }

    void UpGold(NotData notData)
    {
        this.gold.text = notData.GetIndexParam(0).ToString();
    }

    void UpTime(NotData notData)
    {
        this.time.text = notData.GetIndexParam(0).ToString();
    }

    void ShowGrade(NotData notData)
    {
        string address = notData.GetIndexParam(0).ToString();
        // The notice grows to scale 1 over 0.5 s; CloseShowGrade snaps it back to 0.1 so the next
        // notice grows again.
        this.GradeNotice.sprite = Resources.Load<Sprite>("notice/" + address);
        this.GradeNotice.SetNativeSize();
        this.GradeNotice.gameObject.SetActive(true);
        this.GradeNotice.transform.DOScale(1f, 0.5f);
    }


    void CloseShowGrade(NotData notData)
    {
        this.GradeNotice.gameObject.SetActive(false);
        this.GradeNotice.transform.DOScale(0.1f, 0f);
    }


    void ClockShake(NotData notData)
    {
       
        // Loops -1 repeats forever, and Yoyo swings the clock hand between 0 and 30 degrees every
        // 0.05 s. The tween is stored so that CloseClockAni can kill it.
        clockAni = this.BQItem.transform.GetChild(0).GetChild(2).GetChild(1).DOLocalRotate(new Vector3(0, 0, 30), 0.05f).SetLoops(-1, LoopType.Yoyo);
        SimpleSingleton<TemDic>.instance.isShake = true;
        { 
        // playad becomes true only when ShowAd's pop-in finishes, so once the offer has appeared,
        // later shakes do not offer it again.
        if (!SimpleSingleton<TemDic>.instance.playad)
        {
            StartCoroutine(ShowAd());    
        }
        }
    }

    void CloseClockAni(NotData notData)
    {
        // Killing the tween leaves the hand at whatever angle it had reached, so the rotation is
        // reset to 0 here as well.
        this.BQItem.transform.GetChild(0).GetChild(2).GetChild(1).localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
        this.award.gameObject.SetActive(false);
        SimpleSingleton<TemDic>.instance.isShake = false;
        clockAni.Kill();

    }

    IEnumerator ShowAd()
    {
        // WaitForSeconds counts scaled time, so this 4 s delay stalls while the game is paused.
        // The tweens below use SetUpdate(true) so they keep animating after Pause sets timeScale
        // to 0.
        yield return new WaitForSeconds(4);
        Pause(null);
        this.award.gameObject.SetActive(true);
        this.award.GetChild(0).transform.DOScale(1f, 1f).SetUpdate(true).OnComplete(() =>
        {
            this.award.GetChild(1).gameObject.SetActive(true);
            SimpleSingleton<TemDic>.instance.playad = true;
            // A tap on the offer resumes play. Only on a carrier or LAN connection does it request
            // the reward ad and store "award" in TemDic.ad, which OnCloseAd later reads to grant
            // the bonus.
            this.award.GetChild(0).GetComponent<Button>().onClick.AddListener(() =>
            {
                this.award.gameObject.SetActive(false);
                this.award.GetChild(1).gameObject.SetActive(false);
                this.award.GetChild(0).transform.DOScale(0.05f, 0.00f).SetUpdate(true);
                this.Continue(null);
                switch (Application.internetReachability)
                {
                    case NetworkReachability.ReachableViaCarrierDataNetwork:
                    case NetworkReachability.ReachableViaLocalAreaNetwork:
                        Debug.Log("播放奖励广告");
                        Singleton.Instance.ShowPositionAd(Singleton.Award, "award");
                        SimpleSingleton<TemDic>.instance.ad = "award";
                        break;
                    case NetworkReachability.NotReachable:
                        break;
                    default:
                        break;
                }
            });
        });

    }


    void Pause(NotData notData)
    {
        CloseShowGrade(null);
        CloseClockAni(null);
        // For each non-null ingredient, RecordTime is posted before IsAcess is cleared. timeScale
        // is set to 0 last.
        for (int i = 0; i < SimpleSingleton<TemDic>.instance.ingredients.Count; i++)
        {
            if (SimpleSingleton<TemDic>.instance.ingredients[i] != null)
            {
                SimpleSingleton<NotificationCenter>.instance.PostNotification("RecordTime", new NotData(SimpleSingleton<TemDic>.instance.ingredients[i]));
                SimpleSingleton<TemDic>.instance.ingredients[i].IsAcess = false;
            }
        }
        Time.timeScale = 0;
    }


    void Continue(NotData notData)
    {
        // Date_0 and Date_1 are reset to now, so each ingredient's elapsed time counts again from
        // the moment play resumes.
        Time.timeScale = 1;
        for (int i = 0; i < SimpleSingleton<TemDic>.instance.ingredients.Count; i++)
        {
            if (SimpleSingleton<TemDic>.instance.ingredients[i] != null)
            {
                SimpleSingleton<TemDic>.instance.ingredients[i].IsAcess = true;
                SimpleSingleton<TemDic>.instance.ingredients[i].Date_0 = System.DateTime.Now;
                SimpleSingleton<TemDic>.instance.ingredients[i].Date_1 = System.DateTime.Now;
            }

        }
    }

    void OnCloseAd(NotData notData)
    {
        // An "award" ad hides the offer and adds 15 to TemDic.Time.
        if (SimpleSingleton<TemDic>.instance.ad == "award")
        {
            this.award.gameObject.SetActive(false);
            SimpleSingleton<TemDic>.instance.Time += 15;
        }
        else if (SimpleSingleton<TemDic>.instance.ad == "scene")
        {
            if ((System.DateTime.Now - SimpleSingleton<TemDic>.instance.playtime).TotalMinutes > 3)
            {
            }
        }
        // Clearing ad means a later ad close does not grant the reward a second time; play then
        // resumes.
        SimpleSingleton<TemDic>.instance.ad = string.Empty;
        Continue(null);
    }


    /// <summary>
    /// Chartboost回调暂停
    /// </summary>
    /// <param name="cBLocation"></param>
    /// <returns></returns>
    bool onPlayChartboost(CBLocation cBLocation)
    {
        // Returning true leaves the interstitial free to display once the game has paused.
        this.Pause(null);
        return true;
    }


    /// <summary>
    /// vungle播放回调暂停
    /// </summary>
    /// <param name="obj"></param>
    void OnPlayVungle(string obj)
    {
        this.Pause(null);
    }

    /// <summary>
    /// chartboost关闭回调
    /// </summary>
    /// <param name="cBLocation"></param>
    void OnCloseChartBoost(CBLocation cBLocation)
    {
        // The bonus does not depend on which ad network closed: it depends only on the ad tag that
        // ShowAd stored in TemDic.
        this.OnCloseAd(null);
    }

    /// <summary>
    /// Vungle关闭回调
    /// </summary>
    /// <param name="s"></param>
    /// <param name="g"></param>
    void OnCloseVungle(string s, AdFinishedEventArgs g)
    {
        this.OnCloseAd(null);
    }
}
