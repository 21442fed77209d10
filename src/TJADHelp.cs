/*
 * Static wrappers that build a TJAds.Param and pass it to TJAds for a banner at one of two places,
 * a normal ad, or a reward ad.
 */
using UnityEngine;

public class TJADHelp : MonoBehaviour
{
    /// <summary>
    /// 上部横幅广告
    /// </summary>
    public static void ShowUpBanner()
    {
        TJAds.ShowBanner(new TJAds.Param()
        {
            place = TJ.TJPlace.首页底部
        });
    }
    public static void ShowDownBanner()
    {
        TJAds.ShowBanner(new TJAds.Param()
        {
            place = TJ.TJPlace.游戏页右上角
        });
    }
    public static void ShowNormal()
    {
        TJAds.ShowNormal(new TJAds.Param());
    }
    /// <summary>
    /// 是否点击看广告领取奖励
    /// </summary>
    public static void ShowIncent(System.Action<bool> act = null)
    {
        // act receives true when the reward event fires and false when no ad is available; the
        // no-ad toast appears only when act is given.
        TJAds.Param param = new TJAds.Param();
        param.cbi.Add(TJ.DevKit.EventType.发放奖励, () =>
        {
            //点击关闭后
            if (act != null)
            {
                act(true);
            }
        });
        param.cbi.Add(TJ.DevKit.EventType.没有广告, () =>
        {
            if (act != null)
            {
                act(false);
                TJSDKBase.Instance.ShowToast("暂无广告，请稍后再试");
            }
        });
        TJAds.ShowReward(param);
    }
}
