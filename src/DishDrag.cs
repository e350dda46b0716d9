/*
 * Lets a dish image be dragged onto a customer to restore that customer's life, then runs a
 * cooldown before the dish can feed again. OnBeginDrag records the dish's start position and the
 * pointer in the original parent and turns off the dish's raycasts. OnDrag moves the dish under
 * UpCanvas and keeps it under the pointer. OnEndDrag always puts the dish back under its original
 * parent at its start position. A successful drop raises Life, updates the customer's sprite and
 * life icons, plays a smile effect and sets CD, which Update counts down through a fill bar.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;
using System;
public class DishDrag : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler {
    private Vector3 Offset;
    private Vector2 Local_Pointer_Position;
    private Vector3 Panel_Local_Position;
    private RectTransform targetObject;
    private RectTransform parentRectTransform;
    private RectTransform targetRectTransform;
    private RectTransform UpCanvas;
    /// <summary>
    /// Cooldown flag: set after a successful feed, and it blocks further feeding until Update fills
    /// the bar and clears it.
    /// </summary>
    private bool CD;

    void Awake()
    {
        // Requires a GameObject named UpCanvas in the scene, because the dish is moved under it
        // while dragged.
        UpCanvas = GameObject.Find("UpCanvas").transform as RectTransform;
        targetObject = gameObject.transform as RectTransform;
        if (targetObject == null)
        {
            targetObject = transform as RectTransform;
        }
        parentRectTransform = targetObject.parent as RectTransform;
        targetRectTransform = targetObject;
    }
    public void OnBeginDrag(PointerEventData eventData)
    {
        // With raycasts off, eventData.pointerEnter at drop time names the object under the dish
        // rather than the dish itself.
        targetObject.GetComponent<Image>().raycastTarget = false;

        // Start position and pointer are both taken in the original parent's space, and OnDrag and
        // OnEndDrag rely on these values.
        Panel_Local_Position = targetRectTransform.localPosition;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(parentRectTransform, eventData.position, eventData.pressEventCamera, out Local_Pointer_Position);
        targetObject.gameObject.transform.SetAsLastSibling();

    }

    public void OnDrag(PointerEventData eventData)
    {
            targetObject.transform.SetParent(UpCanvas);

        Vector2 Local_Drag_Position;
        if (RectTransformUtility.ScreenPointToLocalPointInRectangle(UpCanvas, eventData.position, eventData.pressEventCamera, out Local_Drag_Position))
        {
            // The pointer is read in UpCanvas, where the dish now is, against its start in the
            // original parent, so the offset also carries the start position into UpCanvas and the
            // dish keeps its grab offset.
            Vector3 offset = Local_Drag_Position - Local_Pointer_Position;
            targetObject.localPosition = Panel_Local_Position + offset;
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (eventData.pointerEnter != null && TemDic.instance.customers.Count > 0)
        {
            for (int i = 0; i < TemDic.instance.customers.Count; i++)
            {
                // A customer is matched by the name of the object the pointer ended over, and is
                // fed only if its Life is below 5 and no cooldown is running.
                if (eventData.pointerEnter.name == TemDic.instance.customers[i].Name && TemDic.instance.customers[i].Life < 5&&!CD)
                {
                    TemDic.instance.customers[i].Life += TemDic.instance.lifenum;
                    // Clamp to 5: for example, Life 4 with lifenum 2 gives 6, which is stored as
                    // 5.
                    if (TemDic.instance.customers[i].Life > 5)
                    {
                        TemDic.instance.customers[i].Life = 5;
                    }
                    // The sprite suffix follows life: 4 to 5 uses _0, 2 to 3 uses _1, and 1 or
                    // less uses _2. The path uses the customer name up to its first underscore.
                    if (TemDic.instance.customers[i].Life > 3)
                    {
                        TemDic.instance.customers[i].gb.GetComponent<Image>().sprite = Resources.Load<Sprite>("guke/" + TemDic.instance.customers[i].Name.Split('_')[0] + "_0");
                    }
                    else if (TemDic.instance.customers[i].Life > 1 && TemDic.instance.customers[i].Life <= 3)
                    {
                        TemDic.instance.customers[i].gb.GetComponent<Image>().sprite = Resources.Load<Sprite>("guke/" + TemDic.instance.customers[i].Name.Split('_')[0] + "_1");

                    }
                    else
                    {
                        TemDic.instance.customers[i].gb.GetComponent<Image>().sprite = Resources.Load<Sprite>("guke/" + TemDic.instance.customers[i].Name.Split('_')[0] + "_2");

                    }
                    // Turns on the first Life icons under LifeGB, so LifeGB needs at least Life
                    // children. Icons past Life are left as they are.
                    for (int j = 0; j < TemDic.instance.customers[i].Life; j++)
                    {
                        TemDic.instance.customers[i].LifeGB.transform.GetChild(j).gameObject.SetActive(true);
                    }

                    StartCoroutine(ShowSmile(TemDic.instance.customers[i].gb));


                    targetObject.transform.SetParent(parentRectTransform);
                    targetObject.localPosition = Panel_Local_Position;
                    targetObject.GetComponent<Image>().raycastTarget = true;
                    CD = true;
                }
                else
                {
                    // Customers that don't match also reset the dish, and each pass of the loop
                    // sets the same parent, position and raycast state.
                    targetObject.transform.SetParent(parentRectTransform);
                    targetObject.localPosition = Panel_Local_Position;
                    targetObject.GetComponent<Image>().raycastTarget = true;

                }
            }

        }
        else
        {
            targetObject.transform.SetParent(parentRectTransform);
            targetObject.localPosition = Panel_Local_Position;
            targetObject.GetComponent<Image>().raycastTarget = true;

        }
    }

    /// <summary>
    /// Places child 2 of the customer at v1, moves it to v2 over 0.4 s three times, then hides it.
    /// The coroutine ends after one frame while the tween keeps running.
    /// </summary>
    IEnumerator ShowSmile(GameObject cus)
    {
        Vector3 v1 = new Vector3(61f, 73f, 0);
        Vector3 v2 = new Vector3(96f, 93f, 0);

        cus.transform.GetChild(2).transform.localPosition = v1;
        cus.transform.GetChild(2).gameObject.SetActive(true);
        cus.transform.GetChild(2).DOLocalMove(v2, 0.4f).SetLoops(3).OnComplete(() =>
        {
            cus.transform.GetChild(2).gameObject.SetActive(false);
        });
        yield return null;
    }
    void Update()
    {
        if (CD)
        {
            transform.GetChild(0).gameObject.SetActive(true);
            // The cooldown length follows lifenum: 1 fills in 5 s, 2 in 7 s and 3 in 8 s.
            if (TemDic.instance.lifenum == 1)
            {
                transform.GetChild(0).GetChild(0).GetComponent<Image>().fillAmount += Time.deltaTime / 5;
            }
            else if (TemDic.instance.lifenum == 2)
            {
                transform.GetChild(0).GetChild(0).GetComponent<Image>().fillAmount += Time.deltaTime / 7;

            }
            else if (TemDic.instance.lifenum == 3)
            {
                transform.GetChild(0).GetChild(0).GetComponent<Image>().fillAmount += Time.deltaTime / 8 ;

            }
            // Image clamps fillAmount to 1, so this exact comparison is reached. Resetting it to 0
            // readies the bar for the next cooldown.
            if (transform.GetChild(0).GetChild(0).GetComponent<Image>().fillAmount == 1)
            {
                transform.GetChild(0).gameObject.SetActive(false);
                CD = false;
                transform.GetChild(0).GetChild(0).GetComponent<Image>().fillAmount = 0;
            }
        }
    }
}
