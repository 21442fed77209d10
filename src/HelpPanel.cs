/*
 * Pages through tutorial pages, one active child of a pool at a time, and offers a one-time ad
 * reward. The arrow handlers hide the active page, show the next or previous one, then call
 * UpdateTutorialPanelTransform to grey out the arrows at either end and update the "玩法（n/N）"
 * label. OnEnable shows page 1 of N at once and refreshes properly after 0.2 seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class HelpPanel : MonoBehaviour
{
    //赋值组件
    [SerializeField] private Transform m_TutorialPoolTransform = null;
    [SerializeField] private Button m_LeftButton = null;
    [SerializeField] private Image m_LeftButtonImage = null;
    [SerializeField] private Button m_RightButton = null;
    [SerializeField] private Image m_RightButtonImage = null;
    [SerializeField] private Text m_PageText = null;

    [Header("看广告获得毛球按键")]
    [SerializeField] private Button AdGetRewardBtn;

    /// <summary>
    /// Saved as the string "True" or "False". It counts as false until the reward has been granted.
    /// </summary>
    public static bool HasGetGuideAdGetReward
    {
        get { return bool.Parse(PlayerPrefs.GetString("HasGetGuideAdGetReward", bool.FalseString)); }
        set { PlayerPrefs.SetString("HasGetGuideAdGetReward", value.ToString()); }
    }


    private void Start()
    {
        // Only a successful ad view grants the reward: ten hair balls, each worth six times the
        // auto value. The button is then hidden, and the saved flag keeps it hidden on later
        // openings.
        AdGetRewardBtn.onClick.AddListener(delegate
        {
            TJADHelp.ShowIncent(new System.Action<bool>(delegate (bool ok)
            {
                if (ok)
                {
                    Debug.Log("获得奖励");
                    for (int i = 0; i < 10; i++)
                    {
                        LevelManager.Instance.RandomCreateHairBalls(LevelManager.Instance.g_HairBallSingleAddValue_Auto * 6, AssetManager.Instance.g_CatHairBallSprites[0], Vector3.zero,
                            Random.Range(-1.6f, 1.6f), Random.Range(4f, 8f), 1);
                    }

                    AdGetRewardBtn.gameObject.SetActive(false);

                    HasGetGuideAdGetReward = true;
                }
            }));

        });
    }

    private void OnEnable()
    {
        Invoke("UpdateTutorialPanelTransform", 0.2f);

        // Always shows page 1 at first, even if another page is active. The delayed refresh
        // corrects the label.
        m_PageText.text = "玩法（" + 1 + "/" + m_TutorialPoolTransform.childCount + "）";

        if (!HasGetGuideAdGetReward)
        {
            // Shown only while the reward is unclaimed and ads are allowed.
            AdGetRewardBtn.gameObject.SetActive(TJCfgHelp.TJCfgCanShowAD());
        }
        else
        {
            AdGetRewardBtn.gameObject.SetActive(false);
        }

    }

    /// <summary>
    /// 更新教程面板组件
    /// </summary>
    private void UpdateTutorialPanelTransform()
    {
        m_RightButton.interactable = true;
        m_LeftButton.interactable = true;
        m_RightButtonImage.color = Color.white;
        m_LeftButtonImage.color = Color.white;

        // Only the first active child counts. With no active child the index stays 0, both arrows
        // stay enabled, and the label reads 1/N.
        int _curIndex = 0;

        for (int i = 0; i < m_TutorialPoolTransform.childCount; i++)
        {
            if (m_TutorialPoolTransform.GetChild(i).gameObject.activeSelf)
            {
                _curIndex = i;

                // A single-page pool disables both arrows.
                if (i <= 0)
                {
                    m_LeftButton.interactable = false;
                    m_LeftButtonImage.color = Color.gray;
                }

                if (i >= m_TutorialPoolTransform.childCount - 1)
                {
                    m_RightButton.interactable = false;
                    m_RightButtonImage.color = Color.gray;
                }
                break;
            }
        }

        m_PageText.text = "玩法（" + (_curIndex + 1) + "/" + m_TutorialPoolTransform.childCount + "）";
    }

    /// <summary>
    /// OnLeftButtonClickDown
    /// </summary>
    public void OnLeftButtonClickDown()
    {
        LevelManager.Play2DAudioClips(AssetManager.Instance.g_AudioClips[0], 1f);

        for (int i = 0; i < m_TutorialPoolTransform.childCount; i++)
        {
            if (m_TutorialPoolTransform.GetChild(i).gameObject.activeSelf)
            {
                m_TutorialPoolTransform.GetChild(i).gameObject.SetActive(false);

                // On the first page the active page is hidden and no other page is shown. The left
                // arrow is disabled there to prevent that.
                if (i - 1 >= 0)
                {
                    m_TutorialPoolTransform.GetChild(i - 1).gameObject.SetActive(true);
                    break;
                }
            }
        }

        UpdateTutorialPanelTransform();
    }

    /// <summary>
    /// OnRightButtonClickDown
    /// </summary>
    public void OnRightButtonClickDown()
    {
        LevelManager.Play2DAudioClips(AssetManager.Instance.g_AudioClips[0], 1f);

        for (int i = 0; i < m_TutorialPoolTransform.childCount; i++)
        {
            if (m_TutorialPoolTransform.GetChild(i).gameObject.activeSelf)
            {
                m_TutorialPoolTransform.GetChild(i).gameObject.SetActive(false);

                // On the last page the active page is hidden and nothing follows. The right arrow
                // is disabled there.
                if (i + 1 < m_TutorialPoolTransform.childCount)
                {
                    m_TutorialPoolTransform.GetChild(i + 1).gameObject.SetActive(true);
                    break;
                }
            }
        }

        UpdateTutorialPanelTransform();
    }
}
