/*
 * Bridges the Together SDK to the UI: a scene-wide instance refreshes the points total at start
 * and every 300 seconds, hands each reported total to the data controller, and CheckPay defers a
 * pay check by two seconds.
 */
using UnityEngine;
using Together;

public class GarleVex : MonoBehaviour
{
    private static GarleVex _instance;
    public int shopID;
    public bool isSuccess;
    public UI_DataController dataController;
    private string checkId = string.Empty;
    public static GarleVex Instance
    {
        get { return _instance; }
    }
    void Awake()
    {
        _instance = this;
    }

    public void Add(double num){
        Instance.dataController.Add(num);
    }

    // Use this for initialization
    void Start()
    {
        TGSDK.PreloadAd();
        TGSDK.PreloadAdSuccessCallback = delegate(string msg) {
            TGSDK.CheckPoints();
            Debug.Log("PreloadAdSuccess");
        };

        TGSDK.CheckPoints();
        InvokeRepeating("ReCheck", 2f, 300f);

        TGSDK.ReceivePointsCallback = delegate(string total) {
            // The SDK reports the total as a string, and double.Parse throws if it is not numeric.
            Instance.dataController.init(double.Parse(total));
            Debug.Log("ReceivePoints" + double.Parse(total));
        };

    }

    void ReCheck(){
        TGSDK.CheckPoints();
    }

    public void CheckPay(string id)
    {
        checkId = id;
        Invoke("WaitCheck", 2f);
    }

    void WaitCheck()
    {
        TGSDK.CheckPay(checkId);
    }
}
