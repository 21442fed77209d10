/*
 * Drives one entry of the build menu. It holds the building's configured data, refreshes its
 * texts, image and buttons from saved progress, and passes clicks on to FunctionPanel_Build.
 * UpdateBuildMenuItemUIs reads the owned count and multipliers from LevelManager and PlayerPrefs,
 * then computes the current hair-ball cost. It leaves the buttons enabled only when the item is
 * within the unlock range, below the maximum level and affordable. A normal click passes
 * LevelManager's build wait time. A rewarded ad either marks a running build of this index
 * complete or starts one with zero wait.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 指定物体
/// </summary>
public class BuildMenuItem : MonoBehaviour
{
    public int m_ItemIndex;
    public Sprite m_ItemBuildSprite;
    public string m_ItemBuildPrefsName;
    public string m_ItemBuildName;

    public int m_ItemBuildNumber;
    public string m_ItemBuildInfo;
    public long m_ItemCurrentBuildHairBall;
    public decimal m_ItemBuildHairBall;
    public decimal m_ItemBuildDefaultHairBall;
    public decimal m_ItemBuildDefaultHairBallGrowUpValue;

    public int m_DefaultBuildSlot;
    public string m_DefaultBuildObjectName;
    public string m_DefaultBuildDiaryName;
    public string m_DataPanelTitle;

    [Header("UI Configs")]
    [SerializeField]
    private Sprite m_BuildNoneSprite;

    [SerializeField]
    private Image m_BuildImage;

    [SerializeField]
    private Text m_BuildNameText;

    [SerializeField]
    private Text m_BuildNumberText;

    [SerializeField]
    private Text m_BuildInfoText;

    [SerializeField]
    private Text m_BuildDataText;

    [SerializeField]
    private Text m_BuildHairBallText;

    public Button m_ItemButton;

    [Header("广告获得")]
    public Button m_AdGetButton;


    /// <summary>
    /// This initializer reads FunctionPanel_Build.Instance when the component is created, so that
    /// Instance must already be set by then. The ad handler reads Instance again when it runs.
    /// </summary>
    private FunctionPanel_Build m_FunctionPanelBuild = FunctionPanel_Build.Instance;

    public GameObject m_BottomUIGroup;
    public Text m_BuildingText;

    public Sprite[] m_ItemButtonSprites;
    public GameObject m_InfoPanel;
    public GameObject m_DataPanel;

    private string m_CurrentFlag;
    private float currentTime;

    private void Start()
    {
        m_ItemButton.onClick.AddListener(() =>
        {
            ItemButtonOnClickFunction();
        });

        //点击就立即完成
        m_AdGetButton.onClick.AddListener(() =>
        {
            // Nothing happens unless the callback reports ok as true.
            TJADHelp.ShowIncent((ok) =>
            {
                if (ok)
                {
                    Debug.Log("---立即完成---");
                    // If a build for this index is already tracked, it is flagged complete.
                    // Otherwise a new build starts at once with zero wait.
                    if (FunctionPanel_Build.Instance.HasBuildCompleted_Dictionary.ContainsKey(m_ItemIndex))
                    {
                        FunctionPanel_Build.Instance.HasBuildCompleted_Dictionary[m_ItemIndex] = true;
                    }
                    else
                    {
                        currentTime = 0;
                        m_FunctionPanelBuild.OnBuildMenuItemClick(this, currentTime, false);
                    }
                }
            });
        });
    }

    private void OnEnable()
    {
        // The ad button is shown only when TJCfgHelp.TJCfgCanShowAD returns true, checked again
        // each time the item is enabled.
        m_AdGetButton.gameObject.SetActive(TJCfgHelp.TJCfgCanShowAD());
    }

    /// <summary>
    /// 点击按钮
    /// </summary>
    public void ItemButtonOnClickFunction(bool flag = false)
    {
        // A flag of true means an instant build with zero wait. False uses the configured build
        // wait time.
        if (!flag)
        {
            currentTime = LevelManager.Instance.g_BuildingMakeWaitTime;
        }
        else
        {
            currentTime = 0;
        }

        m_FunctionPanelBuild.OnBuildMenuItemClick(this, currentTime, flag);
    }

    /// <summary>
    /// 刷新UI
    /// </summary>
    public void UpdateBuildMenuItemUIs()
    {
        int tempBuildCurrentNumber = LevelManager.Instance.TryGetBuildNumber(m_ItemBuildPrefsName);

        // The stored multiplier is shown as a percentage in the current culture's format. For
        // example, 1.2 becomes +20.00%, an unset 0 becomes 100.00%, and −0.3 becomes 70.00%.
        float tempBuildMultiple = PlayerPrefs.GetFloat("BUILDMULTIPLE#" + m_ItemBuildPrefsName, 0);
        string tempBuildMultipleValue = string.Empty;
        if (tempBuildMultiple > 0)
        {
            tempBuildMultipleValue = "+" + (tempBuildMultiple - 1).ToString("P");
        }
        else
        {
            tempBuildMultipleValue = (tempBuildMultiple + 1).ToString("P");
        }

        m_BuildDataText.text = m_DataPanelTitle + "\n" + tempBuildMultipleValue;

        // Both buttons start enabled on every refresh; the checks below can only disable them.
        m_ItemButton.interactable = true;
        m_AdGetButton.interactable = true;

        var btnImage = m_ItemButton.targetGraphic as Image;

        // Once at least one is owned, the cost is the saved value (or the growth value if none is
        // saved) plus the growth value, times 1.01. With growth 600 and nothing saved, that is
        // (600 + 600) × 1.01 = 1212. With none owned, m_ItemBuildHairBall keeps its current value.
        // decimal.Parse throws if the saved string is not a number.
        if (tempBuildCurrentNumber >= 1)
        {
            //建筑上涨数值计算
            m_ItemBuildHairBall = (decimal.Parse(PlayerPrefs.GetString("BUILDHAIRBALLDATA#" + m_ItemBuildPrefsName, m_ItemBuildDefaultHairBallGrowUpValue.ToString())) + m_ItemBuildDefaultHairBallGrowUpValue) * 1.01m;
        }

        m_ItemCurrentBuildHairBall = (long)m_ItemBuildHairBall;

        // This replaces the plain cast on the line above. The cost is divided by the absolute
        // goods05 and goods08 multipliers (default 1), truncating to long after each division. For
        // example, 1212 with goods05 at 1.2 gives 1010. A stored multiplier of 0 makes the
        // division throw.
        m_ItemCurrentBuildHairBall = (long)(m_ItemBuildHairBall / decimal.Parse(Mathf.Abs(PlayerPrefs.GetFloat("BUILDMULTIPLE#goods05", 1)).ToString()));

        m_ItemCurrentBuildHairBall = (long)(m_ItemCurrentBuildHairBall / decimal.Parse(Mathf.Abs(PlayerPrefs.GetFloat("BUILDMULTIPLE#goods08", 1)).ToString()));

        if (LevelManager.Instance.CheckBuildIsOwnered(m_ItemBuildPrefsName))
        {
            m_BuildNumberText.text = tempBuildCurrentNumber + "个";

            //更新建筑的UI图片和一些属性
            m_BuildImage.sprite = m_ItemBuildSprite;
            m_BuildNameText.text = m_ItemBuildName;
            m_BuildInfoText.text = m_ItemBuildInfo;
            // "N0" prints the number without decimals and with group separators, e.g. "1,212".
            m_BuildHairBallText.text = m_ItemCurrentBuildHairBall.ToString("N0");

            //是否到达上限
            if (tempBuildCurrentNumber >= LevelManager.Instance.g_BuildUpdateMaxLevel)
            {
                // At the maximum level both buttons stay disabled. The early return also skips the
                // unlock-order check at the end.
                m_CurrentFlag = "最多";
                m_ItemButton.interactable = false;
                m_AdGetButton.interactable = false;
                btnImage.sprite = m_ItemButtonSprites[1];
                return;
            }

            //毛线球数量是否足够
            if (LevelManager.Instance.g_HairBallCount >= m_ItemCurrentBuildHairBall)
            {
                m_CurrentFlag = "制作";
                btnImage.sprite = m_ItemButtonSprites[0];
            }
            else
            {
                // When the hair-ball count is below the cost, the item gets the second sprite and
                // both buttons are disabled. A count equal to the cost counts as affordable.
                btnImage.sprite = m_ItemButtonSprites[1];
                m_ItemButton.interactable = false;
                m_AdGetButton.interactable = false;
            }
        }
        else
        {
            // An unowned building hides its name and info behind placeholder text but still shows
            // its cost.
            m_BuildInfoText.text = "这样吗？？？";
            m_BuildNameText.text = "？？？？";
            m_BuildNumberText.text = string.Empty;
            m_CurrentFlag = "制作";
            m_BuildHairBallText.text = m_ItemCurrentBuildHairBall.ToString("N0");
            m_BuildImage.sprite = m_BuildNoneSprite;

            if (LevelManager.Instance.g_HairBallCount >= m_ItemCurrentBuildHairBall)
            {
                m_CurrentFlag = "制作";
                btnImage.sprite = m_ItemButtonSprites[0];
            }
            else
            {
                btnImage.sprite = m_ItemButtonSprites[1];
                m_ItemButton.interactable = false;
                m_AdGetButton.interactable = false;
            }
        }

        // Items unlock in order. With BuildMenuUnlockIndex 2, items up to index 3 keep the state
        // set above. Index 4 and beyond are disabled and show placeholder marks instead of a cost.
        if ((m_ItemIndex - 1) > PlayerPrefs.GetInt("BuildMenuUnlockIndex", 0))
        {
            m_ItemButton.interactable = false;
            m_AdGetButton.interactable = false;
            btnImage.sprite = m_ItemButtonSprites[1];

            if (m_ItemIndex > PlayerPrefs.GetInt("BuildMenuUnlockIndex", 0))
            {
                m_BuildHairBallText.text = "？？？？";
            }
        }
    }
}
