/*
 * Shows the "award" ad from Singleton when the first child's button is clicked and the device has
 * a local-area or carrier data connection.
 */
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class AdTest : MonoBehaviour
{
    private void Awake()
    {
        Button btn = transform.GetChild(0).GetComponent<Button>();
        btn.onClick.AddListener(() =>
        {
              // With no network connection the click does nothing.
              switch (Application.internetReachability)
              {
               case NetworkReachability.ReachableViaLocalAreaNetwork:
               case NetworkReachability.ReachableViaCarrierDataNetwork:
                    Singleton.Instance.ShowPositionAd(Singleton.Award, "award");
                    break;
        
               case NetworkReachability.NotReachable:
                break;
            }
            });
    }
    void Start()
    {

    }

    void Update()
    {
        
    }

}
