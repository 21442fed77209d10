/*
 * Builds the cat menu and handles clicks on its items. After a one-second delay, one CatMenuItem
 * is created for each cat controller in AssetManager, and the panel is then hidden. Upgrade ("升级")
 * and care ("护理") clicks deduct a hair-ball cost, save the cat's level and its click and auto
 * income in PlayerPrefs, and then refresh every item. The data button switches the items between
 * their info and data panels. Each item click also counts toward showing the praise panel.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class FunctionPanel_Cat : MonoBehaviour
{
    /// <summary>
    /// 管理实例
    /// </summary>
    public static FunctionPanel_Cat Instance;

    //赋值组件
    [SerializeField] private CatMenuItem m_CatMenuItemPrefab = null;
    /// <summary>
    /// Parent of the created items. Every later loop walks its children and expects each child to
    /// have a CatMenuItem.
    /// </summary>
    [SerializeField] private Transform m_CatMenuItemParent = null;
    /// <summary>
    /// Shown when a cat reaches a milestone level.
    /// </summary>
    [SerializeField] private GameObject m_FishBuffEffectObject = null;
    [SerializeField] private FunctionPanelDataButton m_FunctionPanelDataButton = null;

    [Header("评价面板")]
    public GameObject PraisePanelGameObject;

    //参数
    private bool m_IsFirstEnable;
    /// <summary>
    /// Stays false until AwakeFunction runs, so the OnEnable call Unity makes at startup does
    /// nothing. m_IsFirstEnable then makes sure the items are built only once.
    /// </summary>
    private bool m_AllowEnable;

    /* START */
    /// <summary>
    /// Awake
    /// </summary>
    void Awake()
    {
        // Set before the delayed build, so other code can reach the panel while its items don't
        // exist yet.
        Instance = this;
        //创建功能菜单
        Invoke("AwakeFunction", 1f);

        // Toggling the data button then calls OnFunctionPanelDataButtonClick with the button's new
        // state.
        m_FunctionPanelDataButton.OnDataButtonClickAction = OnFunctionPanelDataButtonClick;
    }

    /// <summary>
    /// 启动
    /// </summary>
    private void AwakeFunction()
    {
        m_AllowEnable = true;
        // The object is already active, so Unity will not call OnEnable again here. Calling it
        // directly builds and refreshes the items.
        OnEnable();

        GetComponent<Animator>().enabled = true;
        // Hiding the panel after the build means later openings reach OnEnable with the items
        // already present, and only refresh them.
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 激活
    /// </summary>
    void OnEnable()
    {
        if (!m_AllowEnable) return; if (!m_IsFirstEnable)
        {
            m_IsFirstEnable = true;
            // Numbering starts at 1. The care case saves this number as CatMenuUnlockIndex.
            int itemIndex = 1;
            foreach (GameObject catController in AssetManager.Instance.g_CatControllers.Values)
            {
                CatMenuItem catMenuItem = Instantiate(m_CatMenuItemPrefab.gameObject, m_CatMenuItemParent).GetComponent<CatMenuItem>();
                CatController cat = catController.GetComponent<CatController>();
                catMenuItem.m_ItemCatSprite = cat.g_CatShowSprite;
                catMenuItem.m_ItemCatName = cat.g_CatName;
                catMenuItem.m_ItemCatPrefsName = catController.name;
                // Random.Range with ints excludes the upper bound, so any message can be picked.
                // The cat needs at least one message.
                catMenuItem.m_ItemCatInfo = cat.g_CatStatusMessages[Random.Range(0, cat.g_CatStatusMessages.Length)];

                // The unlock cost is parsed from a string. The current and default values start
                // out equal.
                catMenuItem.m_ItemCatHairBall = decimal.Parse(cat.g_CatUnlockHairBall);
                catMenuItem.m_ItemCatDefaultHairBall = decimal.Parse(cat.g_CatUnlockHairBall);
                catMenuItem.m_ItemCatLevelUpValue = cat.g_CatLevelUpValue;
                //每个猫的升级基数
                catMenuItem.m_ItemDefaultHairBallGrowUpValue_Click = decimal.Parse(cat.g_CatDefaultHairBallGrowUpValue_Click);
                catMenuItem.m_ItemDefaultHairBallGrowUpValue_Auto = decimal.Parse(cat.g_CatDefaultHairBallGrowUpValue_Auto);

                catMenuItem.m_ItemDefaultHairBall_Click = cat.g_CatDefaultHairBall_Click;
                catMenuItem.m_ItemDefaultHairBall_Auto = cat.g_CatDefaultHairBall_Auto;
                catMenuItem.m_ItemIndex = itemIndex; itemIndex++;
            }
        }
        // Runs on every enable after the first, so the items reflect the current hair-ball count
        // and levels.
        UpdateAllCatMenuItems();
    }

    /* PUBLIC */
    /// <summary>
    /// 各个猫单元的点击监听
    /// </summary>
    public void OnCatMenuItemClick(CatMenuItem source, string buttonFlag)
    {
        LevelManager.Play2DAudioClips(AssetManager.Instance.g_AudioClips[3], 1.0f);

        //存储对应每一个猫的毛球数据
        PlayerPrefs.SetString("CATHAIRBALLDATA#" + source.m_ItemCatPrefsName, source.m_ItemCatHairBall.ToString());

        //记录点击与自动的毛球增长值数据
        string prefsName_CatCurrentHairBall_Click = "CATCURRENTHAIRBALL_CLICK#" + source.m_ItemCatPrefsName;
        string prefsName_CatCurrentHairBall_Auto = "CATCURRENTHAIRBALL_AUTO#" + source.m_ItemCatPrefsName;

        //解锁消耗的毛球＝猫升级所消耗的毛球
        long catCurrentHairBall = (long)(source.m_ItemCatHairBall / decimal.Parse(Mathf.Abs(PlayerPrefs.GetFloat("BUILDMULTIPLE#goods03", 1f)).ToString()));
        catCurrentHairBall = (long)(catCurrentHairBall / decimal.Parse(Mathf.Abs(PlayerPrefs.GetFloat("BUILDMULTIPLE#goods06", 1f)).ToString()));

        //减去消耗掉的毛球的数量
        LevelManager.Instance.g_HairBallCount -= catCurrentHairBall;

        //决定此项是升级
        switch (buttonFlag)
        {
            //决定为升级
            case "升级":
                //猫等级自增
                string catPrefsName_Level = "CATDATA#" + source.m_ItemCatPrefsName;
                //猫等级自增
                PlayerPrefs.SetString(
                    catPrefsName_Level,
                    (int.Parse(PlayerPrefs.GetString(catPrefsName_Level, "0")) + 1).ToString());

                int catCurrentLevel = int.Parse(PlayerPrefs.GetString(catPrefsName_Level, "0"));
                // The cat currently in use gets its live controller level updated at once. Other
                // cats only change in PlayerPrefs.
                if (LevelManager.Instance.GetCurrentUseCatPrefsName() == source.m_ItemCatPrefsName)
                {
                    //如果当前正在使用的猫是此猫，则进行角色等级更新
                    CatController.Instance.g_CatLevel = catCurrentLevel;
                }

                decimal tmpPercent = 0;
                // At level 2 the factor is 1 + 90/100 = 1.9. It multiplies both the stored click
                // income and the stored auto income.
                if (catCurrentLevel == 2)
                {
                    //猫的升级系数
                    tmpPercent = (new decimal(1) + (new decimal(90 - ((catCurrentLevel - 2) * 5))) / 100);
                    //改变猫的点击，自动毛球收益
                    PlayerPrefs.SetString(prefsName_CatCurrentHairBall_Click, (decimal.Parse(PlayerPrefs.GetString(prefsName_CatCurrentHairBall_Click, "0")) * tmpPercent).ToString());
                    PlayerPrefs.SetString(prefsName_CatCurrentHairBall_Auto, (decimal.Parse(PlayerPrefs.GetString(prefsName_CatCurrentHairBall_Auto, "0")) * tmpPercent).ToString());
                }
                else if (2 < catCurrentLevel && catCurrentLevel <= 5)
                {
                    //猫的升级系数
                    tmpPercent = (new decimal(1) + (new decimal(45 - ((catCurrentLevel - 1 - 2) * 5))) / 100);
                    //改变猫的点击，自动毛球收益
                    PlayerPrefs.SetString(prefsName_CatCurrentHairBall_Click, (decimal.Parse(PlayerPrefs.GetString(prefsName_CatCurrentHairBall_Click, "0")) * tmpPercent).ToString());
                    PlayerPrefs.SetString(prefsName_CatCurrentHairBall_Auto, (decimal.Parse(PlayerPrefs.GetString(prefsName_CatCurrentHairBall_Auto, "0")) * tmpPercent).ToString());
                }
                else if (5 < catCurrentLevel && catCurrentLevel < 11)
                {
                    //猫的升级系数
                    tmpPercent = (new decimal(1) + (new decimal(10 - ((catCurrentLevel - 1 - 5)))) / 100);
                    //改变猫的点击，自动毛球收益
                    PlayerPrefs.SetString(prefsName_CatCurrentHairBall_Click, (decimal.Parse(PlayerPrefs.GetString(prefsName_CatCurrentHairBall_Click, "0")) * tmpPercent).ToString());
                    PlayerPrefs.SetString(prefsName_CatCurrentHairBall_Auto, (decimal.Parse(PlayerPrefs.GetString(prefsName_CatCurrentHairBall_Auto, "0")) * tmpPercent).ToString());
                }
                else if (catCurrentLevel >= 11)
                {
                    //这里是采用猫的单击与自动单体的基数 乘以 升级随机的系数
                    tmpPercent = (source.m_ItemDefaultHairBallGrowUpValue_Click * decimal.Parse(LevelManager.Instance.g_HairBallRandomValueGroup[catCurrentLevel - 10 - 1]));
                    tmpPercent += decimal.Parse(PlayerPrefs.GetString(prefsName_CatCurrentHairBall_Click, "0"));
                    PlayerPrefs.SetString(prefsName_CatCurrentHairBall_Click, tmpPercent.ToString());
                    //这里是采用猫的单击与自动单体的基数 乘以 升级随机的系数
                    tmpPercent = (source.m_ItemDefaultHairBallGrowUpValue_Auto * decimal.Parse(LevelManager.Instance.g_HairBallRandomValueGroup[catCurrentLevel - 10 - 1]));
                    tmpPercent += decimal.Parse(PlayerPrefs.GetString(prefsName_CatCurrentHairBall_Auto, "0"));
                    PlayerPrefs.SetString(prefsName_CatCurrentHairBall_Auto, tmpPercent.ToString());
                }

                // Milestones are checked after the income update. Levels 30, 60, 90 and 150 play
                // clip 4 and show the buff effect. Level 300 plays the clip and spawns ten hair
                // balls worth six times the auto value each.
                switch (catCurrentLevel)
                {
                    //猫等级达成30
                    case 30:
                    //猫等级达成60
                    case 60:
                    //猫等级达成90
                    case 90:
                    //猫等级达成150
                    case 150:
                        //进行音效播放
                        LevelManager.Play2DAudioClips(AssetManager.Instance.g_AudioClips[4], 1f);
                        m_FishBuffEffectObject.SetActive(true);
                        break;
                    //猫等级达成300
                    case 300:
                        LevelManager.Play2DAudioClips(AssetManager.Instance.g_AudioClips[4], 1f);
                        //猫咪升级300级时，给10次6倍自动产出
                        for (int i = 0; i < 10; i++)
                        {
                            LevelManager.Instance.RandomCreateHairBalls(LevelManager.Instance.g_HairBallSingleAddValue_Auto * 6, AssetManager.Instance.g_CatHairBallSprites[0], Vector3.zero,
                                Random.Range(-1.6f, 1.6f), Random.Range(4f, 8f), 1);
                        }
                        break;
                }
                break;
            //决定此项为护理
            case "护理":
                //算出最新解锁端口的下标值
                PlayerPrefs.SetInt("CatMenuUnlockIndex", source.m_ItemIndex);
                PlayerPrefs.SetString("CATDATA#" + source.m_ItemCatPrefsName, "1");
                //更换选择猫，毛球收益同时更新
                LevelManager.Instance.ChangeCurrentUseCat(source.m_ItemCatPrefsName);
                //归还猫的点击与自动毛球增长量
                PlayerPrefs.SetString(prefsName_CatCurrentHairBall_Click, source.m_ItemDefaultHairBall_Click.ToString());
                PlayerPrefs.SetString(prefsName_CatCurrentHairBall_Auto, source.m_ItemDefaultHairBall_Auto.ToString());
                break;
        }

        //重新改变当前每一个菜单项的状态
        UpdateAllCatMenuItems(); OnFunctionPanelDataButtonClick(m_FunctionPanelDataButton.m_ButtonInteractable);
        // Recomputes the per-tap values from the income just saved.
        LevelManager.Instance.UpdateCurrentHairBallSingleAddValue();
        // CloseCount is not saved, so it restarts each run. With ads allowed and no rating
        // committed, the praise panel opens on the 1st, 10th, 20th… click.
        PraisePanel.CloseCount += 1;

        if (TJCfgHelp.TJCfgCanShowAD() && !PraisePanel.HasCommit)
        {
            if (PraisePanel.CloseCount % 10 == 0 || PraisePanel.CloseCount == 1)
            {
                PraisePanelGameObject.SetActive(true);

            }
        }
    }

    /// <summary>
    /// True shows data panels for owned cats only, and unowned items keep whichever panel they had.
    /// False shows info panels on every item.
    /// </summary>
    private void OnFunctionPanelDataButtonClick(bool Interactable)
    {
        if (Interactable)
        {
            foreach (Transform catItem in m_CatMenuItemParent)
            {
                CatMenuItem catMenuItem = catItem.GetComponent<CatMenuItem>();
                //未解锁的要排除在外
                if (!LevelManager.Instance.CheckCatIsOwnered(catMenuItem.m_ItemCatPrefsName)) continue;
                catMenuItem.m_InfoPanel.SetActive(false);
                catMenuItem.m_DataPanel.SetActive(true);
            }
        }
        else
        {
            foreach (Transform catItem in m_CatMenuItemParent)
            {
                CatMenuItem catMenuItem = catItem.GetComponent<CatMenuItem>();
                catMenuItem.m_InfoPanel.SetActive(true);
                catMenuItem.m_DataPanel.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 猫咪选择界面被点击
    /// </summary>
    public void OnCatChoosePanelClick(CatMenuItem source)
    {
        // Sound and refresh happen only when LevelManager accepts the switch.
        if (LevelManager.Instance.ChangeCurrentUseCat(source.m_ItemCatPrefsName))
        {
            LevelManager.Play2DAudioClips(AssetManager.Instance.g_AudioClips[4], 1f);
            UpdateAllCatMenuItems();
        }
    }

    /// <summary>
    /// 更新所有的菜单项
    /// </summary>
    public void UpdateAllCatMenuItems()
    {
        // Hides the first "new" badge on the function menu, if that menu exists.
        if (FunctionMenu.Instance)
            FunctionMenu.Instance.m_ButtonNewImages[0].SetActive(false);

        foreach (Transform catItem in m_CatMenuItemParent)
        {
            CatMenuItem catMenuItem = catItem.GetComponent<CatMenuItem>();
            catMenuItem.UpdateCatMenuItemUIs();
        }
    }
}
