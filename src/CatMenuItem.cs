/*
 * Shows one entry of the cat menu. UpdateCatMenuItemUIs reads the cat's saved click and auto
 * values, ownership, level and price from PlayerPrefs and LevelManager. It then sets the texts,
 * badges, button sprite and interactable state. What a click does is left to FunctionPanel_Cat,
 * which receives this item and the flag left by the latest update.
 */
using UnityEngine;
using UnityEngine.UI;

public class CatMenuItem : MonoBehaviour
{
    public int m_ItemIndex;
    public Sprite m_ItemCatSprite;
    public string m_ItemCatPrefsName;
    public string m_ItemCatName, m_ItemCatInfo;
    public long m_ItemCurrentCatHairBall;
    public decimal m_ItemCatHairBall, m_ItemCatDefaultHairBall;
    public long m_ItemCatLevelUpValue;
    public decimal m_ItemDefaultHairBallGrowUpValue_Click, m_ItemDefaultHairBallGrowUpValue_Auto;
    public decimal m_ItemDefaultHairBall_Click, m_ItemDefaultHairBall_Auto;

    public GameObject m_InfoPanel, m_DataPanel;

    [Header("UI Configs")]
    [SerializeField]
    private Sprite m_CatNoneSprite;
    [SerializeField]
    private Image m_CatImage;
    [SerializeField]
    private Text m_CatNameText;
    [SerializeField]
    private Text m_CatLevelText;
    [SerializeField]
    private Text m_CatInfoText;
    [SerializeField]
    private Text m_CatHairBallText;
    [SerializeField]
    private Button m_ItemButton;
    [SerializeField]
    private Button m_PanelButton;
    [SerializeField]
    private Image m_ChooseImage;
    [SerializeField]
    private Image m_NewImage;
    [SerializeField]
    private Sprite[] m_ItemButtonSprites;
    [SerializeField]
    private Text m_DataPanelText;
    private string m_CurrentFlag;

    private void Start()
    {
        FunctionPanel_Cat temp_PanelCat = FunctionPanel_Cat.Instance;
        // The lambda reads m_CurrentFlag at click time, so it passes whichever flag the latest
        // UpdateCatMenuItemUIs left behind.
        m_ItemButton.onClick.AddListener(() => { temp_PanelCat.OnCatMenuItemClick(this, m_CurrentFlag); });
        m_PanelButton.onClick.AddListener(() => { temp_PanelCat.OnCatChoosePanelClick(this); });
    }

    public void UpdateCatMenuItemUIs()
    {
        m_NewImage.gameObject.SetActive(false);

        decimal temp_ClickValue = decimal.Parse(PlayerPrefs.GetString("CATCURRENTHAIRBALL_CLICK#" + m_ItemCatPrefsName, "0"));
        // Each multiplier goes from float to string to decimal and scales the saved value, e.g. 11
        // × 1.5 × 1 × 2 = 33; the panel text then truncates to a whole number.
        temp_ClickValue *= decimal.Parse(PlayerPrefs.GetFloat("BUILDMULTIPLE#goods02", 1f).ToString());
        temp_ClickValue *= decimal.Parse(PlayerPrefs.GetFloat("BUILDMULTIPLE#goods09", 1f).ToString());
        temp_ClickValue *= decimal.Parse(PlayerPrefs.GetFloat("BUILDMULTIPLE#goods14", 1f).ToString());

        decimal temp_AutoValue = decimal.Parse(PlayerPrefs.GetString("CATCURRENTHAIRBALL_AUTO#" + m_ItemCatPrefsName, "0"));
        temp_AutoValue *= decimal.Parse(PlayerPrefs.GetFloat("BUILDMULTIPLE#goods01", 1f).ToString());
        temp_AutoValue *= decimal.Parse(PlayerPrefs.GetFloat("BUILDMULTIPLE#goods10", 1f).ToString());
        temp_AutoValue *= decimal.Parse(PlayerPrefs.GetFloat("BUILDMULTIPLE#goods13", 1f).ToString());

        m_DataPanelText.text = "摸摸：" + (long)temp_ClickValue + "\n自动：" + (long)temp_AutoValue;
        if (LevelManager.Instance.GetCurrentUseCatPrefsName() == this.m_ItemCatPrefsName)
        {
            m_ChooseImage.gameObject.SetActive(true);
        }
        else
        {
            m_ChooseImage.gameObject.SetActive(false);
        }

        int temp_CurrentCatLevel = LevelManager.Instance.TryGetCatLevel(this.m_ItemCatPrefsName);
        // Re-enabled first because the branches below only ever disable the button.
        m_ItemButton.interactable = true;
        Image temp_ButtonImage = m_ItemButton.targetGraphic as Image;
        bool temp_IsOwnered = LevelManager.Instance.CheckCatIsOwnered(this.m_ItemCatPrefsName);
        // An owned cat's next price is the saved cost plus the level-up value, times 1.01, e.g.
        // (100 + 10) * 1.01 = 111.1.
        if (temp_IsOwnered)
            m_ItemCatHairBall = (decimal.Parse(PlayerPrefs.GetString("CATHAIRBALLDATA#" + this.m_ItemCatPrefsName, this.m_ItemCatDefaultHairBall.ToString())) + this.m_ItemCatLevelUpValue) * 1.01M;
        // Divided by two multipliers, truncating after each: 111.1 / 2 = 55.55 → 55, then / 1 →
        // 55. For a cat that is not owned, the price starts from whatever m_ItemCatHairBall
        // already holds.
        m_ItemCurrentCatHairBall = (long)(m_ItemCatHairBall / decimal.Parse(Mathf.Abs(PlayerPrefs.GetFloat("BUILDMULTIPLE#goods03", 1f)).ToString()));
        m_ItemCurrentCatHairBall = (long)(m_ItemCurrentCatHairBall / decimal.Parse(Mathf.Abs(PlayerPrefs.GetFloat("BUILDMULTIPLE#goods06", 1f)).ToString()));

        if (temp_IsOwnered)
        {
            m_CatImage.sprite = m_ItemCatSprite;
            m_CatNameText.text = m_ItemCatName;
            m_CatInfoText.text = m_ItemCatInfo;
            m_CatLevelText.text = "等级 " + temp_CurrentCatLevel;
            if (temp_CurrentCatLevel >= LevelManager.Instance.g_CatUpdateMaxLevel)
            {
                m_ItemButton.interactable = false;
                temp_ButtonImage.sprite = m_ItemButtonSprites[3];
                // Returning here skips the price text and the unlock check, so a maxed cat keeps
                // its previous price text.
                return;
            }
            else
            {
                if (LevelManager.Instance.g_HairBallCount >= m_ItemCurrentCatHairBall)
                {
                    m_CurrentFlag = "升级";
                    temp_ButtonImage.sprite = m_ItemButtonSprites[2];
                }
                else
                {
                    // m_CurrentFlag keeps its earlier value here while the button is disabled.
                    m_ItemButton.interactable = false;
                    temp_ButtonImage.sprite = m_ItemButtonSprites[3];
                }
            }

        }
        else
        {
            m_CatLevelText.text = string.Empty;
            m_CurrentFlag = "护理";

            m_CatInfoText.text = "还不在哦~";
            m_CatNameText.text = "？？？？";
            m_CatImage.sprite = m_CatNoneSprite;
            // An affordable cat that is not owned lights this item's badge and, when FunctionMenu
            // exists, the menu's first badge; only the item badge is cleared at the top of each
            // update.
            if (LevelManager.Instance.g_HairBallCount >= m_ItemCurrentCatHairBall)
            {
                temp_ButtonImage.sprite = m_ItemButtonSprites[0];
                if (FunctionMenu.Instance)
                {
                    FunctionMenu.Instance.m_ButtonNewImages[0].SetActive(true);
                }
                m_NewImage.gameObject.SetActive(true);
            }
            else
            {
                m_ItemButton.interactable = false;
                temp_ButtonImage.sprite = m_ItemButtonSprites[1];
            }
        }

        // The "N0" format is used for grouping.
        m_CatHairBallText.text = m_ItemCurrentCatHairBall.ToString("N0");

        // With a saved unlock index of 2, items up to 3 stay open (3 - 1 = 2 is not above 2) and
        // item 4 onward is locked; with no saved index the default 1 locks from item 3.
        if (m_ItemIndex - 1 > PlayerPrefs.GetInt("CatMenuUnlockIndex", 1))
        {
            m_ItemButton.interactable = false;
            temp_ButtonImage.sprite = m_ItemButtonSprites[3];

            // This read defaults to 0, not 1, so with no saved index every locked item hides its
            // price; with index 2, item 4 is hidden.
            if (m_ItemIndex > PlayerPrefs.GetInt("CatMenuUnlockIndex", 0))
                m_CatHairBallText.text = "？？？？";
        }
    }
}
