// Stand-in for the YoMob TGSDK (Together): ads are a plain stand-in (an ad is always ready and is reported
// watched); the points wallet is billing: zero points and DataPay fails, unless a test sets
// TGSDK.PointsForTests. Callbacks answer on the next frame, as the SDK's do; the rest only logs.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace Together
{
    public enum TGPayingUser { TGNonPayingUser, TGSmallPaymentUser, TGMediumPaymentUser }

    public static class TGSDK
    {
        // Test switch: the points balance that CheckPoints reports and DataPay spends (0 = the stand-in's wallet).
        public static int PointsForTests;

        public static Action<string> PreloadAdSuccessCallback;
        public static Action<string> AdCloseCallback;
        public static Action<string> ReceivePointsCallback;
        public static Action<string, string> OrderCreatedCallback;
        public static Action<string> OrderCreateFailedCallback;

        // A show rewards only when a reward handler was set for it: interstitial shows set just the close handler.
        private static Action<string> s_reward;
        private static bool s_rewardArmed;
        public static Action<string> AdRewardSuccessCallback
        {
            get { return s_reward; }
            set { s_reward = value; s_rewardArmed = value != null; }
        }

        public static void Initialize(string appId) { Log("Initialize " + appId); }
        public static void PreloadAd() { Log("PreloadAd"); }
        public static bool CouldShowAd(string sceneId) { return true; }
        public static string GetCPImagePath(string sceneId) { return null; }
        public static void ShowCPView(string sceneId) { Log("ShowCPView " + sceneId); }
        public static void ReportCPClose(string sceneId) { Log("ReportCPClose " + sceneId); }

        public static void ShowAd(string sceneId)
        {
            Log("ShowAd " + sceneId + ": watched");
            bool reward = s_rewardArmed;
            s_rewardArmed = false;
            Later(() =>
            {
                if (reward && s_reward != null) s_reward(sceneId);
                if (AdCloseCallback != null) AdCloseCallback(sceneId);
            });
        }

        public static void CheckPoints()
        {
            Later(() => { if (ReceivePointsCallback != null) ReceivePointsCallback(PointsForTests.ToString(CultureInfo.InvariantCulture)); });
        }

        public static void DataPay(int price, string userData)
        {
            Later(() =>
            {
                if (price > 0 && PointsForTests >= price)
                {
                    PointsForTests -= price;
                    if (OrderCreatedCallback != null) OrderCreatedCallback(Guid.NewGuid().ToString("N"), userData);
                }
                else
                {
                    Log("DataPay " + price + ": not enough points");
                    if (OrderCreateFailedCallback != null) OrderCreateFailedCallback("not enough points");
                }
            });
        }

        public static void CheckPay(string orderId) { Log("CheckPay " + orderId); }
        public static void SendCounter(string name, string json) { Log("SendCounter " + name + " " + json); }
        public static void TagPayingUser(TGPayingUser user, string currency, float price, int totalCost) { Log("TagPayingUser " + user + " " + currency + " " + price + " " + totalCost); }

        public static void PaymentCounter(string id, string storeId, string transactionId, string currency, float price, int a, int b, int c)
        {
            Log("PaymentCounter " + id + " " + storeId + " " + transactionId + " " + currency + " " + price);
        }

        private static void Log(string message) { UnityEngine.Debug.Log("[TGSDK stand-in] " + message); }

        private static Runner s_runner;

        private static void Later(Action action)
        {
            if (s_runner == null)
            {
                var go = new GameObject("[TGSDK]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                s_runner = go.AddComponent<Runner>();
            }
            s_runner.pending.Add(action);
        }

        internal sealed class Runner : MonoBehaviour
        {
            internal readonly List<Action> pending = new List<Action>();

            private void Update()
            {
                Action[] now = pending.ToArray();
                pending.Clear();
                foreach (Action a in now) a();
            }
        }
    }
}
