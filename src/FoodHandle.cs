/*
 * Lets a player drag a food source out of a menu panel and drop it on a numbered plate, where a
 * new food object is made from the Prefabs/food prefab. Awake maps each RectTransform under the
 * panel by name, and OnBeginDrag picks the one under the pointer. OnDrag moves it and shows or
 * hides the plate background through NotificationCenter. OnEndDrag creates the food and posts
 * CreateFood, then snaps the source back. A drop is accepted only while TemDic.fooddragIndex is 0,
 * that is, while no placed food is being dragged.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class FoodHandle : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    private Vector3 Offset;                             //记录拖拽物体和拖拽开始点的偏差
    private Vector2 Local_Pointer_Position;             //记录位置
    private Vector3 Panel_Local_Position;               //记录位置
    private RectTransform targetObject;                 //目标对象
    private RectTransform parentRectTransform;          //指向父类Panel
    private RectTransform targetRectTransform;          //目标对象坐标
    private RectTransform[] targets;
    private Dictionary<string,RectTransform> objs;
    private void Awake()
    {
        objs = new Dictionary<string, RectTransform>();
        // GetComponentsInChildren also returns this panel's own RectTransform, and Dictionary.Add
        // throws on a repeated name, so every name under the panel must be unique.
        targets = transform.GetComponentsInChildren<RectTransform>();
        for (int i=0;i<targets.Length;i++)
        {
            objs.Add(targets[i].name, targets[i]);
        }
        parentRectTransform = transform as RectTransform;

    }
    public void OnBeginDrag(PointerEventData eventData)
    {
        // A drag starts only when a mapped object is under the pointer.
        if(objs.ContainsKey(eventData.pointerEnter.name))
        {
            AudioManager.Instance.SoundPlay("拿食物");
            targetObject = objs[eventData.pointerEnter.name];
            targetRectTransform = objs[eventData.pointerEnter.name];
            // Child 0's image is made opaque while dragging and made transparent again in
            // OnEndDrag.
            targetObject.GetChild(0).GetComponent<Image>().color = new Color32(255, 255, 255, 255);
            targetObject.GetComponent<Image>().raycastTarget = false;
            Panel_Local_Position = targetRectTransform.localPosition;                       //记录拖动坐标
            RectTransformUtility.ScreenPointToLocalPointInRectangle(                        //求出屏幕坐标用鼠标位置在一个RectTransform的矩形区域内的一个本地位置
                parentRectTransform, eventData.position, eventData.pressEventCamera, out Local_Pointer_Position);
            targetObject.gameObject.transform.SetAsLastSibling();                           //将子对象的sibling索引作为最后一个子项

        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        int flag = 0;
        Vector2 pos;
        if (RectTransformUtility.ScreenPointToLocalPointInRectangle(parentRectTransform, eventData.position, eventData.pressEventCamera, out pos))
        {
            Vector3 Offset = pos - Local_Pointer_Position;
            targetObject.localPosition = Panel_Local_Position + Offset;
        }
        //检测是否是载具板
        try
        {
            // Plates are named "1" to "9". int.Parse throws on any other name, and a null
            // pointerEnter throws too; either case lands in the catch, which hides the background.
            if (1 <= int.Parse(eventData.pointerEnter.name) && int.Parse(eventData.pointerEnter.name) <= 9)
            {
                if (flag == 0)
                {
                    //放置背景呈现
                    SimpleSingleton<NotificationCenter>.instance.PostNotification("ShowGround", null);
                    // flag is local, so it is 0 again on each call, and ShowGround is posted on
                    // every drag event over a plate.
                    flag++;
                }
            }
            else
            {
                SimpleSingleton<NotificationCenter>.instance.PostNotification("CloseGround", null);
                flag = 0;
            }
        }
        catch (Exception)
        {
            SimpleSingleton<NotificationCenter>.instance.PostNotification("CloseGround", null);
        }

    }

    public void OnEndDrag(PointerEventData eventData)
    {
        targetObject.GetChild(0).GetComponent<Image>().color = new Color32(255, 255, 255, 0);
        SimpleSingleton<NotificationCenter>.instance.PostNotification("CloseGround", null);
        try
        {
            // The plate must have no children, meaning it holds no food yet, and fooddragIndex
            // must be 0; a failed parse falls into the empty catch, and no food is made.
            if (1 <= int.Parse(eventData.pointerEnter.name) && int.Parse(eventData.pointerEnter.name) <= 9 
                && eventData.pointerEnter.transform.childCount == 0 && SimpleSingleton<TemDic>.instance.fooddragIndex==0)
            {
                GameObject temp = Instantiate(Resources.Load<GameObject>("Prefabs/food"));
                AudioManager.Instance.SoundPlay("放下食物");
                // The sprite is loaded from Resources/food by the source's name, and the new
                // object sits at the plate's center at scale 1 and takes that same name.
                temp.transform.GetChild(5).GetComponent<Image>().sprite= Resources.Load<Sprite>("food/" + targetObject.name);
                temp.transform.SetParent(eventData.pointerEnter.transform);
                temp.transform.localScale = Vector3.one;
                temp.transform.localPosition = Vector3.zero;
                temp.transform.GetChild(5).GetComponent<Image>().SetNativeSize();
                temp.name = targetObject.name;
                SimpleSingleton<NotificationCenter>.instance.PostNotification("CreateFood", new NotData(temp));
            }

        }
        catch (Exception)
        {

        }
        // The source snaps back to where the drag began, whether or not food was made.
        targetObject.localPosition = Panel_Local_Position;              //reset位置
        targetObject.GetComponent<Image>().raycastTarget = true;        //射线检测的目标
       
    }
  
}
