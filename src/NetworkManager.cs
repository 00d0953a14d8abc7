/*
 * Reports network reachability from Unity's reachability flag, and offers a coroutine that starts
 * a ping and waits five seconds.
 */
using System.Collections;
using System.Net.NetworkInformation;
using UnityEngine;

public class NetworkManager
{

	public static bool IsInternetConnection()
	{
        bool isReachable = false;
        if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork || Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
        {
            isReachable = true;

        }
        return isReachable;
    }

    public static IEnumerator CheckForConnection()
    {

        UnityEngine.Ping png = new UnityEngine.Ping("8.8.8.8");
        float startTime = Time.time;
        // Time.time and WaitForSeconds both use scaled time, so a time scale of zero keeps this
        // loop waiting.
        while(Time.time < startTime + 5.0f)
        {
             yield return new WaitForSeconds(0.1f);
        }
       
        if (png.isDone)
        {
            
        }


    }

   
}
