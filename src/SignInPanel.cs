/*
 * Runs a seven-day sign-in: on each enable it reads the last sign-in time and index from
 * PlayerPrefs, locks or unlocks the claim buttons, and marks earlier days as signed. A claim,
 * either plain or doubled after a successful rewarded-ad callback, advances the stored index,
 * stamps the time, grants the reward for the day just claimed, shows an effect and closes the
 * panel. The index and time keys are the only state carried from one enable to the next claim.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class SignInPanel : MonoBehaviour 
{

    [SerializeField]
    private Transform m_SignInItemParent; //所有签到条目父节点


    [SerializeField]
    private Transform m_BuildMenuItemParent; //所有建筑条目父节点

    [SerializeField]
    private CanvasGroupController m_CanvasGroupController; //当前画布组

    [SerializeField]
    private GameObject m_TempEffectObject; //特效物体

    [SerializeField]
    private Transform m_MulitipleReceive;//倍数签到控制器

    [Header("签到加入按钮"), SerializeField]
    private GameObject m_SignInButton;

    [SerializeField]
    private Button[] m_SignInButtons;

    /// <summary>
    /// Filled once, on first enable, from the children of m_SignInItemParent in child order, so
    /// child i stands for day i.
    /// </summary>
    private SignInItem[] m_SignInItems;

    private void OnEnable()
    {
        // The doubled-claim controls are shown only when TJCfgHelp.TJCfgCanShowAD() returns true.
        m_MulitipleReceive.gameObject.SetActive(TJCfgHelp.TJCfgCanShowAD());
        // 读取签到信息
        DateTime lastSignInTime = DateTime.Parse(PlayerPrefs.GetString("CurrentSignInTime", DateTime.Now.ToString()));
        // With no saved time the default is now, so day is 0 and the buttons lock. TimeSpan.Days
        // truncates: saved at 10:00 yesterday and opened at 09:00 today is 23 hours, so 0 days and
        // still locked.
        var day = (DateTime.Now - lastSignInTime).Days;
        if (day < 1)
        { 
            // 签到界面全部不可点击
            for (int i = 0; i < m_SignInButtons.Length; i++)
            {
                m_SignInButtons[i].interactable = false;
            }
        }
        else
        {
            // 可点击
            for (int i = 0; i < m_SignInButtons.Length; i++)
            {
                m_SignInButtons[i].interactable = true;
            }
        }

        // 初始化
        if (m_SignInItems == null)
        {
            m_SignInItems = new SignInItem[m_SignInItemParent.childCount];
            for (int i = 0; i < m_SignInItems.Length; i++)
            {
                m_SignInItems[i] = m_SignInItemParent.GetChild(i).GetComponent<SignInItem>();
            }
        }

        // 更新所有签到条目
        UpdateAllSignInItems();
    }

    // 更新所有签到条目
    private void UpdateAllSignInItems()
    {
        // Items before the stored index are marked signed; e.g. index 3 marks items 0 to 2. After
        // the wrap to 0 every mark is cleared.
        int currentSignInIndex = PlayerPrefs.GetInt("CurrentSignInIndex", 0);
        for (int i = 0; i < m_SignInItems.Length; i++)
        {
            if (i >= currentSignInIndex)
            {
                m_SignInItems[i].m_SignedObject.SetActive(false);
            }
            else
            {
                m_SignInItems[i].m_SignedObject.SetActive(true);
            }
        }
    }

    // 通用签到回调
    private void OnSignInReceiveButtonClick(bool isMultiple=false)
    {
        // 播放声音
        LevelManager.Play2DAudioClips(AssetManager.Instance.g_AudioClips[3], 1.0f);

        // 获取当前记录
        int currentSignInIndex = PlayerPrefs.GetInt("CurrentSignInIndex", 0);
        int targetIndex = currentSignInIndex + 1;
        // Wraps after the seventh day: a claim at index 6 stores 0, so the next claim starts a new
        // cycle.
        if (targetIndex >= 7)
        {
            targetIndex = 0;
        }
        PlayerPrefs.SetInt("CurrentSignInIndex", targetIndex);
        // Index and time are saved before the reward is granted, so the next OnEnable sees this
        // claim whatever happens below.
        PlayerPrefs.SetString("CurrentSignInTime", DateTime.Now.ToString());

        var ratio =isMultiple ? 2 : 1;//计算倍数
        // The reward follows the index read before the increment, i.e. the day being claimed. Days
        // 0 and 1 add to the count directly; days 2 to 6 spawn 6 to 10 hair balls, each worth six
        // times the auto value, and doubling makes day 2 spawn 12.
        switch (currentSignInIndex)
        {
            case 0:
                LevelManager.Instance.g_HairBallCount += 2000 * ratio;
                break;
            case 1:
                LevelManager.Instance.g_HairBallCount += 50000 * ratio;
                break;
            case 2:
                for (int i = 0; i < 6 * ratio; i++)
                {
                    LevelManager.Instance.RandomCreateHairBalls(LevelManager.Instance.g_HairBallSingleAddValue_Auto * 6, AssetManager.Instance.g_CatHairBallSprites[0], Vector3.zero, UnityEngine.Random.Range(-1.6f, 1.6f), UnityEngine.Random.Range(4.0f, 8.0f));
                }
                break;
            case 3:
                for (int i = 0; i < 7 * ratio; i++)
                {
                    LevelManager.Instance.RandomCreateHairBalls(LevelManager.Instance.g_HairBallSingleAddValue_Auto * 6, AssetManager.Instance.g_CatHairBallSprites[0], Vector3.zero, UnityEngine.Random.Range(-1.6f, 1.6f), UnityEngine.Random.Range(4.0f, 8.0f));
                }
                break;
            case 4:
                for (int i = 0; i < 8 * ratio; i++)
                {
                    LevelManager.Instance.RandomCreateHairBalls(LevelManager.Instance.g_HairBallSingleAddValue_Auto * 6, AssetManager.Instance.g_CatHairBallSprites[0], Vector3.zero, UnityEngine.Random.Range(-1.6f, 1.6f), UnityEngine.Random.Range(4.0f, 8.0f));
                }
                break;
            case 5:
                for (int i = 0; i < 9 * ratio; i++)
                {
                    LevelManager.Instance.RandomCreateHairBalls(LevelManager.Instance.g_HairBallSingleAddValue_Auto * 6, AssetManager.Instance.g_CatHairBallSprites[0], Vector3.zero, UnityEngine.Random.Range(-1.6f, 1.6f), UnityEngine.Random.Range(4.0f, 8.0f));
                }
                break;
            case 6:
                for (int i = 0; i < 10 * ratio; i++)
                {
                    LevelManager.Instance.RandomCreateHairBalls(LevelManager.Instance.g_HairBallSingleAddValue_Auto * 6, AssetManager.Instance.g_CatHairBallSprites[0], Vector3.zero, UnityEngine.Random.Range(-1.6f, 1.6f), UnityEngine.Random.Range(4.0f, 8.0f));
                }
                break;
        }

        // 开启物体
        m_TempEffectObject.SetActive(true);



        // 关闭
        m_CanvasGroupController.CloseCurrentObject();

        // Hides the sign-in entry button once a claim is made.
        m_SignInButton.SetActive(false);
    }

    //单倍签到按键点击回调
    public void OnNormalReceiveButtonClick()
    {
        OnSignInReceiveButtonClick();
    }

    //多倍签到按键点击回调
    public void OnMultipleReceiveButtonClick()
    {
        // The doubled claim runs only when the callback reports true; otherwise nothing is stored
        // or granted.
        TJADHelp.ShowIncent((bool ok) =>
        {
            if (ok)
            {
                OnSignInReceiveButtonClick(true);
            }
        });
    }
}
