/*
 * Rating prompt. Static properties keep the committed and rewarded flags in PlayerPrefs as 1 or 0.
 * The in-memory CloseCount is used by the cat panel to decide when to show this prompt. The rate
 * button opens the store rating page for the current channel, grants the reward, marks the prompt
 * as committed and closes the panel.
 */
using BelviNia.Rate;
using UnityEngine;

public class PraisePanel : MonoBehaviour
{
    /// <summary>
    /// Not saved, so it starts at 0 each run. FunctionPanel_Cat increments it on every cat item
    /// click.
    /// </summary>
    public static int CloseCount = 0;

    public static bool HasCommit
    {
        // Missing key reads as false. Once true, the cat panel no longer opens this prompt.
        get { return PlayerPrefs.GetInt("HasCommit", 0) == 1; }
        set
        {
            if (value)
            {
                PlayerPrefs.SetInt("HasCommit", 1);
            }
            else
            {
                PlayerPrefs.SetInt("HasCommit", 0);
            }
        }
    }

    public static bool HasGetReward
    {
        get { return PlayerPrefs.GetInt("HasGetReward", 0) == 1; }
        set
        {
            if (value)
            {
                PlayerPrefs.SetInt("HasGetReward", 1);
            }
            else
            {
                PlayerPrefs.SetInt("HasGetReward", 0);
            }
        }
    }

    [SerializeField] private CanvasGroupController m_CanvasGroupController;

    public void ShowPraisePanel()
    {
        Debug.Log("ShowPraisePanel");
        this.gameObject.SetActive(true);
    }

    public void OnCloseButtonDown()
    {
        Debug.Log("CloseCount:" + CloseCount);
        m_CanvasGroupController.CloseCurrentObject();
    }

    public void OnPraiseButtonDown()
    {
        Debug.Log("立即评论");
        // "baidu2" maps to baidu, and "wandoujia" to jiuyou. An unknown channel opens no rating
        // page but still gets the reward below.
        switch (TJApp.channel)
        {
            case "taptap":
                TJSDKBase.Instance.RateGame(RateApp.Channel.taptap);
                break;
            case "haoyou":
                TJSDKBase.Instance.RateGame(RateApp.Channel.haoyou);
                break;
            case "baidu":
                TJSDKBase.Instance.RateGame(RateApp.Channel.baidu);
                break;
            case "baidu2":
                TJSDKBase.Instance.RateGame(RateApp.Channel.baidu);
                break;
            case "oppo":
                TJSDKBase.Instance.RateGame(RateApp.Channel.oppo);
                break;
            case "vivo":
                TJSDKBase.Instance.RateGame(RateApp.Channel.vivo);
                break;
            case "lenovo":
                TJSDKBase.Instance.RateGame(RateApp.Channel.lenovo);
                break;
            case "xiaomi":
                TJSDKBase.Instance.RateGame(RateApp.Channel.xiaomi);
                break;
            case "qihoo":
                TJSDKBase.Instance.RateGame(RateApp.Channel.qihoo);
                break;
            case "4399":
                TJSDKBase.Instance.RateGame(RateApp.Channel.m4399);
                break;
            case "meizu":
                TJSDKBase.Instance.RateGame(RateApp.Channel.meizu);
                break;
            case "huawei":
                TJSDKBase.Instance.RateGame(RateApp.Channel.huawei);
                break;
            case "jiuyou":
                TJSDKBase.Instance.RateGame(RateApp.Channel.jiuyou);
                break;
            case "wandoujia":
                TJSDKBase.Instance.RateGame(RateApp.Channel.jiuyou);
                break;
            case "yyb":
                TJSDKBase.Instance.RateGame(RateApp.Channel.yyb);
                break;
            default:
                break;
        }
        // The reward is granted whether or not a rating page was opened.
        GetRewardRightNow();

        HasCommit = true;

        m_CanvasGroupController.CloseCurrentObject();
    }

    public void GetRewardRightNow()
    {
        Debug.Log("获得到奖励");
        for (int i = 0; i < 10; i++)
        {
            // Ten hair balls, each worth six times the auto value, the same reward as the help
            // panel's ad.
            LevelManager.Instance.RandomCreateHairBalls(LevelManager.Instance.g_HairBallSingleAddValue_Auto * 6, AssetManager.Instance.g_CatHairBallSprites[0], Vector3.zero,
                Random.Range(-1.6f, 1.6f), Random.Range(4f, 8f), 1);
        }

        TJSDKBase.Instance.ShowToast("五星好评即可获得奖励");
        HasGetReward = true;
    }
}
