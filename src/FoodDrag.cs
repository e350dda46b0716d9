/*
 * Lets a player drag a placed food item to a customer or to the trash bin, keeping the shared game
 * state in TemDic in step. The item's name holds its kind before '_' and its slot in
 * TemDic.ingredients after it. A customer's food string holds one or two kinds split by '_', where
 * "xx" marks a delivered part. OnBeginDrag raises fooddragIndex, locks the slot and makes matching
 * customers' hints bounce, and OnDrag makes the item follow the pointer on UpCanvas. OnEndDrag
 * then destroys the item into the bin or a customer, lowering fooddragIndex, or sends it home
 * through FoodBack, which lowers it only while the slot is still filled; every path closes the
 * hints with CloseNotice.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;
using Random = UnityEngine.Random;

public class FoodDrag : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    private Vector3 Offset;                             //记录拖拽物体和拖拽开始点的偏差
    private Vector2 Local_Pointer_Position;             //记录位置
    private Vector3 Panel_Local_Position;               //记录位置
    private RectTransform targetObject;                 //目标对象
    private RectTransform parentRectTransform;          //指向父类Panel
    private RectTransform targetRectTransform;          //目标对象坐标
    /// <summary>
    /// The item is moved under this canvas while dragged so it draws above the panel; FoodBack puts
    /// it back under its panel.
    /// </summary>
    private RectTransform UpCanvas;                     //拖拽跳跃画布
    private Transform trash;                            //垃圾桶
    private int testgold;                             //代测试金币
   
    private List<Tweener> noticeAnis;
    private void Awake()
    {
        // GameObject.Find needs an active object named UpCanvas at Awake, and the first child of
        // that canvas must have the bin as its second child.
        UpCanvas = GameObject.Find("UpCanvas").transform as RectTransform;
        trash = UpCanvas.GetChild(0).GetChild(1);
        targetObject = gameObject.transform as RectTransform;
        if (targetObject == null)
        {
            targetObject = transform as RectTransform;
        }
        // This is the home panel that FoodBack reparents to, and OnBeginDrag measures the drag
        // start point against it.
        parentRectTransform = targetObject.parent as RectTransform;
        targetRectTransform = targetObject;
        noticeAnis = new List<Tweener>();
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        AudioManager.Instance.SoundPlay("拿食物");
        // Turning off raycastTarget lets pointerEnter report what lies under the item, such as the
        // bin or a customer, instead of the item itself.
        targetObject.GetComponent<Image>().raycastTarget = false;
        Panel_Local_Position = targetRectTransform.localPosition;                       //记录拖动坐标
        RectTransformUtility.ScreenPointToLocalPointInRectangle(                        //求出屏幕坐标用鼠标位置在一个RectTransform的矩形区域内的一个本地位置
            parentRectTransform, eventData.position, eventData.pressEventCamera, out Local_Pointer_Position);          
        targetObject.gameObject.transform.SetAsLastSibling();                           //将子对象的sibling索引作为最后一个子项
       
        //提交全局食物拖拽数量
        SimpleSingleton<TemDic>.instance.fooddragIndex++;

        //关闭食物背景显示
        SimpleSingleton<NotificationCenter>.instance.PostNotification("CloseAni", new NotData(targetObject.gameObject));
        //开始计时
        SimpleSingleton<NotificationCenter>.instance.PostNotification("RecordTime", new NotData(SimpleSingleton<TemDic>.instance.ingredients[int.Parse(targetObject.name.Split('_')[1])]));
        //锁定拖拽对象
        SimpleSingleton<TemDic>.instance.ingredients[int.Parse(targetObject.name.Split('_')[1])].IsAcess = false;

        // The slot index is read from the name after '_', so "cola_3" reads ingredients[3]; hints
        // are shown only when that ingredient's OK flag is set.
        Ingredients temIn = SimpleSingleton<TemDic>.instance.ingredients[Convert.ToInt32(targetObject.gameObject.name.Split('_')[1])];
        if (temIn.OK)
        {
            for (int i = 0; i < SimpleSingleton<TemDic>.instance.customers.Count; i++)
            {
                // A two-part order such as "burger_cola" shows a hint when the dragged
                // ingredient's name before '_' matches either part, while a one-part order must
                // match its only part.
                if (SimpleSingleton<TemDic>.instance.customers[i].food.Split('_').Length > 1)
                {
                    if (temIn.Name.Split('_')[0] == SimpleSingleton<TemDic>.instance.customers[i].food.Split('_')[0] ||
                        temIn.Name.Split('_')[0] == SimpleSingleton<TemDic>.instance.customers[i].food.Split('_')[1])
                    {
                        // Child 3 of the customer object serves as the hint, and CloseNotice hides
                        // it again.
                        SimpleSingleton<TemDic>.instance.customers[i].gb.transform.GetChild(3).gameObject.SetActive(true);
                        SimpleSingleton<TemDic>.instance.customers[i].gb.transform.GetChild(3).localPosition = new Vector3(0, 88, 0);

                        // Bounces child 3 between y 88 and 120 forever; the tween is kept in
                        // noticeAnis so CloseNotice can kill it.
                        noticeAnis.Add(SimpleSingleton<TemDic>.instance.customers[i].gb.transform.GetChild(3).DOLocalMoveY(120, 0.4f).SetLoops(-1, LoopType.Yoyo));
                    }
                }
                else if (temIn.Name.Split('_')[0] == SimpleSingleton<TemDic>.instance.customers[i].food.Split('_')[0])
                {
                    SimpleSingleton<TemDic>.instance.customers[i].gb.transform.GetChild(3).gameObject.SetActive(true);
                    SimpleSingleton<TemDic>.instance.customers[i].gb.transform.GetChild(3).localPosition = new Vector3(0, 88, 0);

                    noticeAnis.Add(SimpleSingleton<TemDic>.instance.customers[i].gb.transform.GetChild(3).DOLocalMoveY(120, 0.4f).SetLoops(-1, LoopType.Yoyo));
                }
            }
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        // Reparenting runs on every drag event and lifts the item out of the panel's layout and
        // draw order.
        targetObject.transform.SetParent(UpCanvas);                         //不跟随父类,临时置顶
        Vector2 pos;
        if (RectTransformUtility.ScreenPointToLocalPointInRectangle(UpCanvas, eventData.position, eventData.pressEventCamera, out pos))
        {
            // The new position is the start position plus the pointer's shift since the drag
            // began; for example, a start of (100,0) and a pointer moving from (10,10) to (40,-20)
            // gives (130,-30).
            Vector3 Offset = pos - Local_Pointer_Position;
            targetObject.localPosition = Panel_Local_Position + Offset;
        }
        //检测是否是垃圾桶
        if(eventData.pointerEnter != null)
        {
            if (eventData.pointerEnter.name == "trash")
            {
                // The open or closed bin sprite is loaded from Resources on each drag event that
                // has a pointer target.
                trash.GetComponent<Image>().sprite = Resources.Load<Sprite>("Pictures/trashopen");
            }
            else
            {
                trash.GetComponent<Image>().sprite = Resources.Load<Sprite>("Pictures/trashclose");
            }
        }
        
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (eventData.pointerEnter != null)
        {
            if (eventData.pointerEnter.name == "trash")
            {
                //放到垃圾桶删除方法
                var t = SimpleSingleton<TemDic>.instance.ingredients[Convert.ToInt32(targetObject.gameObject.name.Split('_')[1])];
                // The ingredient is kept in t before its slot is cleared, because DropFood and the
                // bin label still need its DroPrice.
                SimpleSingleton<TemDic>.instance.ingredients[Convert.ToInt32(targetObject.gameObject.name.Split('_')[1])] = null;
                Destroy(targetObject.gameObject);
                SimpleSingleton<NotificationCenter>.instance.PostNotification("DropFood", new NotData(t.DroPrice));

                // A label still rising from an earlier throw is finished first, so it is back home.
                trash.GetChild(0).DOKill(true);
                // Opos is read after the kill, so it is the label's resting spot; the label shows
                // a text such as "-5", rises to y 170 over one second, then hides and returns to
                // Opos.
                Vector3 Opos = trash.GetChild(0).localPosition;
                trash.GetChild(0).GetComponent<Text>().text = "-" + t.DroPrice;
                trash.GetChild(0).gameObject.SetActive(true);
                AudioManager.Instance.SoundPlay("垃圾桶");
                trash.GetChild(0).DOLocalMoveY(170, 1).OnComplete(() =>
                {
                    trash.GetChild(0).gameObject.SetActive(false);
                    trash.GetChild(0).localPosition = Opos;
                });

                // The bin is shown closed again, since OnDrag last left it open.
                trash.GetComponent<Image>().sprite = Resources.Load<Sprite>("Pictures/trashclose");
                //修改全局食物拖拽减少
                SimpleSingleton<TemDic>.instance.fooddragIndex--;
                //关闭
                CloseNotice();
                return;
            }

            // A customer is chosen by matching its Name to the drop target's name, and the
            // ingredient must also be OK to be accepted.
            for (int i = 0; i < SimpleSingleton<TemDic>.instance.customers.Count; i++)
            {
                var t = SimpleSingleton<TemDic>.instance.ingredients[Convert.ToInt32(targetObject.gameObject.name.Split('_')[1])];
                if (SimpleSingleton<TemDic>.instance.customers[i].Name == eventData.pointerEnter.name && t.OK)
                {
                    for (int j = 0; j < SimpleSingleton<TemDic>.instance.customers[i].food.Split('_').Length; j++)
                    {
                        // Each part of the order is compared with the dragged kind; the first
                        // match is consumed and the method returns, so one item fills at most one
                        // part.
                        if (SimpleSingleton<TemDic>.instance.customers[i].food.Split('_')[j] == targetObject.gameObject.name.Split('_')[0])
                        {
                            AudioManager.Instance.SoundPlay("给顾客食物");
                            // ShowSmile only needs the customer object, so it can start before the
                            // item is destroyed.
                            StartCoroutine(ShowSmile(SimpleSingleton<TemDic>.instance.customers[i].gb));
                            var cus = SimpleSingleton<TemDic>.instance.customers[i];
                            //放到顾客脚本
                            SimpleSingleton<TemDic>.instance.ingredients[Convert.ToInt32(targetObject.gameObject.name.Split('_')[1])] = null;
                            Destroy(targetObject.gameObject);
                            //食物没了
                            if (SimpleSingleton<TemDic>.instance.customers[i].food.Split('_').Length == 1)
                            {
                                SimpleSingleton<TemDic>.instance.customers[i].food = "xx";
                                SimpleSingleton<NotificationCenter>.instance.PostNotification("ChangeFood", new NotData(1, SimpleSingleton<TemDic>.instance.customers[i]));
                                SimpleSingleton<TemDic>.instance.customers[i].pay = t.SellPrice;
                                SimpleSingleton<NotificationCenter>.instance.PostNotification("ExChang", new NotData(SimpleSingleton<TemDic>.instance.customers[i].pay, cus));
                                //修改全局食物拖拽减少
                                SimpleSingleton<TemDic>.instance.fooddragIndex -=1;

                            }
                            else if (j == 0)
                            {
                                // The first part of a two-part order is delivered here:
                                // "burger_cola" becomes "xx_cola" and the price is added to pay;
                                // ExChang fires only once both parts read "xx".
                                SimpleSingleton<TemDic>.instance.customers[i].pay += t.SellPrice;
                                SimpleSingleton<TemDic>.instance.customers[i].food = "xx_" + SimpleSingleton<TemDic>.instance.customers[i].food.Split('_')[1];
                                //食物给完
                                SimpleSingleton<NotificationCenter>.instance.PostNotification("ChangeFood", new NotData(2, SimpleSingleton<TemDic>.instance.customers[i],0));
                                if (SimpleSingleton<TemDic>.instance.customers[i].food.Split('_')[0] == "xx" && SimpleSingleton<TemDic>.instance.customers[i].food.Split('_')[1] == "xx")
                                {


                                    SimpleSingleton<NotificationCenter>.instance.PostNotification("ExChang", new NotData(SimpleSingleton<TemDic>.instance.customers[i].pay, cus));
                                }
                                //修改全局食物拖拽减少
                                SimpleSingleton<TemDic>.instance.fooddragIndex -= 1;
                            }
                            else
                            {
                                // The second part is delivered here: "burger_cola" becomes
                                // "burger_xx", and ChangeFood gets index 1 to say which part
                                // changed.
                                SimpleSingleton<TemDic>.instance.customers[i].pay += t.SellPrice;
                                SimpleSingleton<TemDic>.instance.customers[i].food = SimpleSingleton<TemDic>.instance.customers[i].food.Split('_')[0] + "_xx";
                                //食物给完
                                SimpleSingleton<NotificationCenter>.instance.PostNotification("ChangeFood", new NotData(2, SimpleSingleton<TemDic>.instance.customers[i],1));
                                if (SimpleSingleton<TemDic>.instance.customers[i].food.Split('_')[0] == "xx" && SimpleSingleton<TemDic>.instance.customers[i].food.Split('_')[1] == "xx")
                                {

                                    SimpleSingleton<NotificationCenter>.instance.PostNotification("ExChang", new NotData(SimpleSingleton<TemDic>.instance.customers[i].pay, cus));
                                }
                                //修改全局食物拖拽减少
                                SimpleSingleton<TemDic>.instance.fooddragIndex -= 1;
                            }
                            //关闭通知
                            CloseNotice();

                            return;
                        }
                    }
                }
            }
            //没有找到对应顾客或食物 回到原地
            FoodBack();
            //关闭通知
            CloseNotice();
        }
        else
        {//没有放到一个地方

            // A drop on nothing raycastable returns the item to its start.
            FoodBack();
            CloseNotice();
        }
       }

    /// <summary>
    /// Hides every customer's hint and kills each bounce tween started in OnBeginDrag; clearing the
    /// list makes the next drag start with no tweens.
    /// </summary>
    private void CloseNotice()
    {
        for (int i = 0; i < SimpleSingleton<TemDic>.instance.customers.Count; i++)
        {
            SimpleSingleton<TemDic>.instance.customers[i].gb.transform.GetChild(3).gameObject.SetActive(false);
        }
        for (int i = 0; i < noticeAnis.Count; i++)
        {
            noticeAnis[i].Kill();
        }
        noticeAnis.Clear();
    }
    /// <summary>
    /// Returns the item to its panel and start position and makes it hit-testable again. If its
    /// slot still holds an ingredient, the slot is unlocked, its background hint is reopened, and
    /// Date_0 and Date_1 restart at the current time.
    /// </summary>
    private void FoodBack()
    {
        targetObject.transform.SetParent(parentRectTransform);          //回归父类 Panel
        targetObject.localPosition = Panel_Local_Position;              //reset位置
        targetObject.GetComponent<Image>().raycastTarget = true;        //射线检测的目标
        // When the slot is null, fooddragIndex and the slot are left untouched.
        if (SimpleSingleton<TemDic>.instance.ingredients[int.Parse(targetObject.name.Split('_')[1])] != null)
        {
            //修改全局食物拖拽减少
            SimpleSingleton<TemDic>.instance.fooddragIndex--;
            //打开食物背景展示
            SimpleSingleton<NotificationCenter>.instance.PostNotification("OpenAni", new NotData(SimpleSingleton<TemDic>.instance.ingredients[int.Parse(targetObject.name.Split('_')[1])]));
            //开放拖拽
            SimpleSingleton<TemDic>.instance.ingredients[int.Parse(targetObject.name.Split('_')[1])].IsAcess = true;
            SimpleSingleton<TemDic>.instance.ingredients[int.Parse(targetObject.name.Split('_')[1])].Date_0 = System.DateTime.Now;
            SimpleSingleton<TemDic>.instance.ingredients[int.Parse(targetObject.name.Split('_')[1])].Date_1 = System.DateTime.Now;
        }


    }
    /// <summary>
    /// Moves child 2 of the customer from (61,73) to (96,93) three times at 0.4 s each, 1.2 s in
    /// all, then hides it; the coroutine ends after one frame while the tween runs on its own.
    /// </summary>
    IEnumerator ShowSmile(GameObject cus)
    {
        Vector3 v1 = new Vector3(61, 73, 0);
        Vector3 v2 = new Vector3(96, 93, 0);

        cus.transform.GetChild(2).localPosition=v1;
        cus.transform.GetChild(2).gameObject.SetActive(true);
        cus.transform.GetChild(2).DOLocalMove(v2, 0.4f).SetLoops(3).OnComplete(() =>
        {
            cus.transform.GetChild(2).gameObject.SetActive(false);
        }); ;
        yield return null;
    }
}
