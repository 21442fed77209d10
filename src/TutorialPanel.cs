/*
 * Pages through tutorial pages held as children of one parent, where the first active child is the
 * current page. Left and right clicks hide that page and show its neighbour, then refresh button
 * states, greying, the close button and the page label. A rewarded-ad button, shown only until
 * HelpPanel.HasGetGuideAdGetReward is set, spawns hair balls on a successful callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class TutorialPanel : MonoBehaviour 
{
    [SerializeField]
    private Transform m_TutorialPoolTransform; //教程条父节点

    [SerializeField]
    private Button m_LeftButton; //向左按钮

    [SerializeField]
    private Image m_LeftButtonImage; //向左按钮图像

    [SerializeField]
    private Button m_RightButton; //向右按钮

    [SerializeField]
    private Image m_RightButtonImage; //向右按钮图像

    [SerializeField]
    private Text m_PageText; //当前页文本

    [SerializeField]
    private GameObject m_CloseButtonObject; //关闭按钮


    [Header("广告奖励按键"), SerializeField]
    private Button m_ADGetBtn;

    private void Start()
    {
        // On a true callback it spawns 10 hair balls worth six times the auto value each, hides
        // the button and sets the static flag so later enables keep it hidden.
        m_ADGetBtn.onClick.AddListener(() =>
        {
            TJADHelp.ShowIncent((bool ok) =>
            {
                if (ok)
                {
                    for (int i = 0; i < 10; i++)
                    {
                        LevelManager.Instance.RandomCreateHairBalls(LevelManager.Instance.g_HairBallSingleAddValue_Auto * 6, AssetManager.Instance.g_CatHairBallSprites[0], Vector3.zero, UnityEngine.Random.Range(-1.6f, 1.6f), UnityEngine.Random.Range(4.0f, 8.0f));
                    }
                    m_ADGetBtn.gameObject.SetActive(false);
                    HelpPanel.HasGetGuideAdGetReward = true;
                }
            });
        });
    }

    private void OnEnable()
    {
        if (!HelpPanel.HasGetGuideAdGetReward)
        {
            Debug.Log("--notGetGuideAdGetReward-");
            m_ADGetBtn.gameObject.SetActive(TJCfgHelp.TJCfgCanShowAD());
        }
        else
        {
            Debug.Log("--HasGetGuideAdGetReward-");
            m_ADGetBtn.gameObject.SetActive(false);
        }
        // The refresh is delayed 0.2 seconds; until it runs the label reads 1 of N whatever page
        // is active.
        Invoke("UpdateTutorialPanelTransform", 0.2f);
        m_PageText.text = "1/" + m_TutorialPoolTransform.childCount + "  页";
    }

    // 更新教程条父节点信息
    private void UpdateTutorialPanelTransform()
    {
        m_RightButton.interactable = true;
        m_LeftButton.interactable = true;
        m_RightButtonImage.color = Color.white;
        m_LeftButtonImage.color = Color.white;

        // Stays 0 if no child is active, leaving both buttons enabled and the close button as it
        // was.
        var index = 0;

        // Only the first active child counts, and the close button shows only on the last page.
        // E.g. with 5 pages and index 4 active, right is greyed, close shows and the label reads
        // 5/5.
        for (int i = 0; i < m_TutorialPoolTransform.childCount; i++)
        {
            if (m_TutorialPoolTransform.GetChild(i).gameObject.activeSelf)
            {
                index = i;

                if (i <= 0)
                {
                    m_LeftButton.interactable = false;
                    m_LeftButtonImage.color = Color.gray;
                }

                if (i >= m_TutorialPoolTransform.childCount - 1)
                {
                    m_RightButton.interactable = false;
                    m_RightButtonImage.color = Color.gray;
                    m_CloseButtonObject.SetActive(true);
                }
                else
                {
                    m_CloseButtonObject.SetActive(false);
                }
                break;
            }
        }

        m_PageText.text = (index + 1) + "/" + m_TutorialPoolTransform.childCount + "  页";
    }

    // 按下向左按钮回调
    public void OnLeftButtonClickDown()
    {
        LevelManager.Play2DAudioClips(AssetManager.Instance.g_AudioClips[0], 1.0f);

        for (int i = 0; i < m_TutorialPoolTransform.childCount; i++)
        {
            if (m_TutorialPoolTransform.GetChild(i).gameObject.activeSelf)
            {
                m_TutorialPoolTransform.GetChild(i).gameObject.SetActive(false);
                // The break happens only after a neighbour is shown, so at index 0 the page is
                // hidden and the scan moves on to any later active child.
                if (i - 1 >= 0)
                {
                    m_TutorialPoolTransform.GetChild(i - 1).gameObject.SetActive(true);
                    break;
                }
            }
        }

        UpdateTutorialPanelTransform();
    }

    // 按下向右按钮回调
    public void OnRightButtonClickDown()
    {
        LevelManager.Play2DAudioClips(AssetManager.Instance.g_AudioClips[0], 1.0f);

        for (int i = 0; i < m_TutorialPoolTransform.childCount; i++)
        {
            if (m_TutorialPoolTransform.GetChild(i).gameObject.activeSelf)
            {
                m_TutorialPoolTransform.GetChild(i).gameObject.SetActive(false);
                // E.g. 5 pages with index 1 active: index 1 is hidden, index 2 shown, and the
                // refresh sets the label to 3/5. On the last page nothing is shown in its place.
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
