/*
 * Declares Android Java object fields and a UI Text reference for this component.
 */
using UnityEngine;
using UnityEngine.UI;

public class test : MonoBehaviour
{
    private AndroidJavaObject jo;

    static AndroidJavaObject _currentActivity = null;

    public Text text;
    void Awake()
    {
    }
    private void getData()
    {
    }
}
