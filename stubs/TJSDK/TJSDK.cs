// Stand-in for the channel/ad SDK: the channel name, the remote ad switch, ads that print and
// raise their events at once, toasts and the store rating. It is an ad and store stand-in:
// nothing is bought.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class TJApp
{
    public static string channel = "taptap";

    public static void Quit()
    {
        Application.Quit();
    }
}

public static class TJCfg
{
    public static bool adOpen = true;
}

public static class TJAds
{
    /// <summary>
    /// When false, a rewarded ad raises the no-ad event instead of the reward.
    /// </summary>
    public static bool g_HasAd = true;

    public class Param
    {
        public TJ.TJPlace place;
        public Dictionary<TJ.DevKit.EventType, Action> cbi = new Dictionary<TJ.DevKit.EventType, Action>();
    }

    public static void ShowBanner(Param param)
    {
        Console.WriteLine("ad: banner " + param.place);
    }

    public static void ShowNormal(Param param)
    {
        Console.WriteLine("ad: interstitial");
    }

    public static void ShowReward(Param param)
    {
        Console.WriteLine("ad: reward " + (g_HasAd ? "shown" : "none"));
        TJ.DevKit.EventType raised = g_HasAd ? TJ.DevKit.EventType.发放奖励 : TJ.DevKit.EventType.没有广告;
        if (param.cbi.TryGetValue(raised, out Action callback))
        {
            callback();
        }
    }
}

public class TJSDKBase
{
    public static TJSDKBase Instance = new TJSDKBase();

    public void ShowToast(string message)
    {
        Console.WriteLine("toast: " + message);
    }

    public void RateGame(BelviNia.Rate.RateApp.Channel channel)
    {
        Console.WriteLine("store page: rate on " + channel);
    }
}

namespace TJ
{
    public enum TJPlace
    {
        首页底部,
        游戏页右上角
    }
}

namespace TJ.DevKit
{
    public enum EventType
    {
        发放奖励,
        没有广告
    }
}

namespace BelviNia.Rate
{
    public static class RateApp
    {
        public enum Channel
        {
            taptap,
            haoyou,
            baidu,
            oppo,
            vivo,
            lenovo,
            xiaomi,
            qihoo,
            m4399,
            meizu,
            huawei,
            jiuyou,
            yyb
        }
    }
}
