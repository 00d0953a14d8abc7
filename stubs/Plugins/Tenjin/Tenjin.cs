// Stand-in for the Tenjin SDK (attribution): BaseTenjin/AndroidTenjin components whose calls only log.
using UnityEngine;

public class BaseTenjin : MonoBehaviour
{
    protected string m_apiKey;

    public void Init(string apiKey) { m_apiKey = apiKey; Debug.Log("[Tenjin stand-in] Init " + apiKey); }
    public void Init(string apiKey, string sharedSecret) { m_apiKey = apiKey; Debug.Log("[Tenjin stand-in] Init " + apiKey + " (with secret)"); }
    public void Connect() { Debug.Log("[Tenjin stand-in] Connect " + m_apiKey); }
}

public class AndroidTenjin : BaseTenjin
{
}
