// Stand-in for the garlavio ads service: the banner is logged, a reward ad is always ready and is watched to its end.
using System;
using UnityEngine;

namespace garlavio.ad
{
    public static class AdsMaster
    {
        public static void ShowBanner()
        {
            Debug.Log("Ads: banner shown");
        }

        public static bool HasReward()
        {
            return true;
        }

        public static void ShowReward(Action<bool> onFinished)
        {
            onFinished(true);
        }
    }
}
