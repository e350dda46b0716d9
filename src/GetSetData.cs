/*
 * Declares an empty Food component and plain data classes for ingredients and customers. DishDrag
 * reads and changes a Customer's Name, Life, gb and LifeGB.
 */
using UnityEngine;

public class Food : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }
}
public class Ingredients
{
    /// <summary>
    /// Sets every property from its arguments except SellPrice, DroPrice and OK, which stay 0, 0
    /// and false until assigned.
    /// </summary>
    public Ingredients(string name, GameObject foodgb,int fz, int status1, int status2, System.DateTime date0, System.DateTime date1, 
        float remainTime_0, float remainTime_1,int cooktime,bool isAcess)
    {
       
            Name = name;
            Gb = foodgb;
            FZ = fz;
            Status_0 = status1;
            Status_1 = status2;
            Date_0 = date0;
            Date_1 = date1;
            RemainTime_0 = remainTime_0;
            RemainTime_1 = remainTime_1;
            CookTime = cooktime;
            IsAcess = isAcess;
        
    }
    public string Name { get; set; }
    public GameObject Gb { get; set; }
    public int FZ { get; set; }
    public int Status_0 { get; set; }
    public int Status_1 { get; set; }
    public System.DateTime Date_0 { get; set; }
    public System.DateTime Date_1 { get; set; }
    public float RemainTime_0 { get; set; }
    public float RemainTime_1 { get; set; }
    public int CookTime { get; set; }
    public bool IsAcess { get; set; }
    public int SellPrice { get; set; }
    public int DroPrice { get; set; }
    public bool OK { get; set; }


}
public class Customer
{

   
    public string Name { get; set; }
    public System.DateTime date { get; set; }
    public int Patient { get; set; }
    public int State { get; set; }
    public string food { get; set; }
    public int pay { get; set; }
    public bool Finish { get; set; }
    /// <summary>
    /// DishDrag keeps Life at 5 or below when feeding and shows that many icons under LifeGB.
    /// </summary>
    public int Life { get; set; }
    public bool isCome { get; set; }
    /// <summary>
    /// gb needs an Image and at least three children, because DishDrag animates its child at index
    /// 2.
    /// </summary>
    public GameObject gb { get; set; }
    public GameObject LifeGB { get; set; }

    public Customer()
    {

    }
}
