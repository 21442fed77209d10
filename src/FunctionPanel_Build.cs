/*
 * Runs the build-purchase menu, creating one BuildMenuItem on the first enable for each entry in
 * AssetManager.g_BuildControllers, numbered from 1. Clicking an item spends hair balls, locks the
 * item and starts a per-second countdown coroutine. When the countdown ends, the build count,
 * hair-ball data and output multiplier are written to PlayerPrefs, and a first build also adds its
 * diary and places its object in its slot. FunctionMenu reads m_IsBuilding, and setting an item's
 * HasBuildCompleted_Dictionary entry to true ends its countdown early.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
///玩家购买建筑界面
/// </summary>
public class FunctionPanel_Build : MonoBehaviour
{
    public static FunctionPanel_Build Instance;

    [SerializeField]
    BuildMenuItem m_BuildMenuItemPrefab;
    [SerializeField]
    Transform m_BuildMenuItemParent;

    [SerializeField]
    CanvasGroup m_ContentCanvasGroup;

    [SerializeField]
    FunctionPanelDataButton m_FunctionPanelDataButton;

    [SerializeField]
    Sprite m_ItemDisableButtonSprite;

    public bool m_IsBuilding = false;

    /// <summary>
    /// Keyed by item index. An entry exists only while that item's countdown runs, and a true value
    /// stops the countdown at the next one-second check.
    /// </summary>
    public Dictionary<int, bool> HasBuildCompleted_Dictionary = new Dictionary<int, bool>();

    /// <summary>
    /// Guards against creating the items twice, since OnEnable is called by Unity, by Start and by
    /// FunctionMenu.
    /// </summary>
    bool m_IsFirstEnable = false;

    void Awake()
    {
        Instance = this;
        // The data button's toggle decides whether each item shows its info panel or its data
        // panel.
        m_FunctionPanelDataButton.OnDataButtonClickAction = OnFunctionPanelDataButtonClick;
    }
    void Start()
    {
        // Builds the items at startup even though the panel is hidden right afterwards, and the
        // Animator is enabled only after this first pass.
        OnEnable();
        gameObject.GetComponent<Animator>().enabled = true;
        gameObject.SetActive(false);
    }

    public void OnEnable()//建造的地方获得焦点    购买或者制作的时候就激活
    {
        if (!m_IsFirstEnable)
        {
            m_IsFirstEnable = true;

            int i = 1;
            // Items are numbered 1, 2, 3 and so on in the dictionary's enumeration order, and that
            // number is later stored as the unlock index.
            foreach (GameObject item in AssetManager.Instance.g_BuildControllers.Values)
            {
                BuildMenuItem newBuildItem = Instantiate(m_BuildMenuItemPrefab.gameObject, m_BuildMenuItemParent).GetComponent<BuildMenuItem>();

                var bc = item.GetComponent<BuildController>();
                newBuildItem.m_ItemBuildSprite = bc.g_BuildSpriteRenderer.sprite;
                newBuildItem.m_ItemBuildName = bc.g_BuildName;
                newBuildItem.m_ItemBuildPrefsName = item.name;
                newBuildItem.m_ItemBuildNumber = LevelManager.Instance.TryGetBuildNumber(item.name);
                newBuildItem.m_ItemBuildInfo = bc.g_BuildInfo;
                // These controller fields are strings, and decimal.Parse throws if any of them is
                // not a number.
                newBuildItem.m_ItemBuildHairBall = decimal.Parse(bc.g_BuildDefaultMakeHairBall);
                newBuildItem.m_ItemBuildDefaultHairBall = decimal.Parse(bc.g_BuildDefaultMakeHairBall);
                newBuildItem.m_ItemBuildDefaultHairBallGrowUpValue = decimal.Parse(bc.g_BuildDefaultMakeHairBallGrowUpValue);
                newBuildItem.m_DefaultBuildSlot = bc.g_BuildSlot;
                newBuildItem.m_DefaultBuildObjectName = bc.g_BuildObjectName;
                newBuildItem.m_DefaultBuildDiaryName = bc.g_BuildDefaultDiaryName;
                newBuildItem.m_DataPanelTitle = bc.g_BuildDataTitle;
                newBuildItem.m_ItemIndex = i; 
                i++;
            }
        }

        UpdateAllBuildMenuItems();
    }

    void OnFunctionPanelDataButtonClick(bool Interactable)
    {
        if (Interactable)
        {
            foreach (Transform tf in m_BuildMenuItemParent)
            {
                var buildItem = tf.GetComponent<BuildMenuItem>();
                // Unowned items keep their current panel, and only owned ones switch to the data
                // view.
                if (!LevelManager.Instance.CheckBuildIsOwnered(buildItem.m_ItemBuildPrefsName)) continue;

                buildItem.m_InfoPanel.SetActive(false);
                buildItem.m_DataPanel.SetActive(true);
            }
        }
        else
        {
            foreach (Transform tf in m_BuildMenuItemParent)
            {
                var buildItem = tf.GetComponent<BuildMenuItem>();

                buildItem.m_InfoPanel.SetActive(true);
                buildItem.m_DataPanel.SetActive(false);
            }
        }
    }
    void StartCreateBuilding(BuildMenuItem source, float currentTime)
    {
        StartCoroutine(CreateBuilding(source, currentTime));
    }
    //制作等级
    IEnumerator CreateBuilding(BuildMenuItem source, float currentTime)
    {
        int buildIndex = source.m_ItemIndex;
        if (!HasBuildCompleted_Dictionary.ContainsKey(buildIndex))
        {
            HasBuildCompleted_Dictionary.Add(buildIndex, false);
        }

        // The counter drops before each one-second wait, so the text shows the remaining time; a
        // start value of 3 shows 2s, 1s, 0s and ends after about three seconds.
        while (currentTime > 0)
        {
            currentTime--;
            source.m_BuildingText.text = "制作中   " + currentTime + "s";
            Debug.Log(source.m_ItemIndex + "----------制作中   " + currentTime + "s");
            yield return new WaitForSeconds(1);//倒计时时间

            if (HasBuildCompleted_Dictionary[buildIndex])
            {
                currentTime = 0;
                break;
            }
        }

        // Removing the entry lets a later build of the same item start with a fresh false flag.
        if (HasBuildCompleted_Dictionary.ContainsKey(buildIndex))
        {
            HasBuildCompleted_Dictionary.Remove(buildIndex);
        }

        // A single flag covers all items and is cleared whenever any countdown finishes.
        m_IsBuilding = false;
        string EachBuildKey = "BUILDDATA#" + source.m_ItemBuildPrefsName;

        //计算建筑物制作,当数量为0 代表第一次购买
        if (int.Parse(PlayerPrefs.GetString(EachBuildKey, "0")) <= 0)
        {
            //读取制作的建筑物等级    代表已解锁建筑物的菜单Index 器件介绍面板使用
            PlayerPrefs.SetInt("BuildMenuUnlockIndex", source.m_ItemIndex);

            //计算建筑日记
            PlayerPrefs.SetString("CurrentNewBuildDiaryName", source.m_DefaultBuildDiaryName);

            LevelManager.Instance.AddNewGameDiary(source.m_DefaultBuildDiaryName);

            // On a first purchase only, the item's object is placed into its default slot and the
            // scene is rebuilt from the slot data.
            PlayerPrefs.SetString("BUILDPOOLDATA#" + source.m_DefaultBuildSlot, source.m_DefaultBuildObjectName);

            LevelManager.Instance.g_NewBuildPanelObject.SetActive(true);

            BuildObjectPoolManager.Instance.UpdateSceneBuildObjects();
        }
        //设置毛球的计算
        PlayerPrefs.SetString("BUILDHAIRBALLDATA#" + source.m_ItemBuildPrefsName, source.m_ItemBuildHairBall.ToString());

        // Re-enables the item's controls and hides the countdown text that was shown during the
        // build.
        m_ContentCanvasGroup.interactable = true;
        source.m_BottomUIGroup.SetActive(true);
        source.m_ItemButton.interactable = true;
        source.m_AdGetButton.interactable = true;

        source.m_BuildingText.gameObject.SetActive(false);

        // Incremented before the multiplier is computed, so the formula below uses a count that
        // includes this build.
        source.m_ItemBuildNumber++;

        LevelManager.Play2DAudioClips(AssetManager.Instance.g_AudioClips[3]);

        // The stored count is a string that is parsed each time; e.g. "99" becomes "100".
        PlayerPrefs.SetString(EachBuildKey, (int.Parse(PlayerPrefs.GetString(EachBuildKey, "0"))+1).ToString());

        // On exactly the 100th build of this item, a sound plays and ten hair balls drop, each
        // worth six times g_HairBallSingleAddValue_Auto, at random ranges.
        if (int.Parse(PlayerPrefs.GetString(EachBuildKey, "0")) == 100)
        {
            //播放手机语音
            LevelManager.Play2DAudioClips(AssetManager.Instance.g_AudioClips[4]);

            for (int i = 0; i < 10; i++)
            {
                LevelManager.Instance.RandomCreateHairBalls(LevelManager.Instance.g_HairBallSingleAddValue_Auto * 6, AssetManager.Instance.g_CatHairBallSprites[0], Vector3.zero, UnityEngine.Random.Range(-1.6f, 1.6f), UnityEngine.Random.Range(4f, 8f));
            }
        }
        string BeiLvEachBuildKey = "BUILDMULTIPLE#" + source.m_ItemBuildPrefsName;
        switch (source.m_ItemBuildPrefsName)
        {
            case "goods01":
                // Every case uses the base term log2(0.5 + 0.035 n) + 1, where n is
                // m_ItemBuildNumber. At n = 1 the term is about 0.098, so goods01 stores about
                // 1.033; at n = 100 it is log2(4) + 1 = 3, so goods01 stores 2.0.
                PlayerPrefs.SetFloat(BeiLvEachBuildKey, 1f + (Mathf.Log(0.5f + 0.035f * source.m_ItemBuildNumber, 2) + 1) / 3f);
                break;
            case "goods02":
                PlayerPrefs.SetFloat(BeiLvEachBuildKey, 1f + 1.5f * (Mathf.Log(0.5f + 0.035f * source.m_ItemBuildNumber, 2) + 1) / 3f);
                break;
            case "goods03":
                // This key stores a negative value; at n = 100 it is -(1 + 3/12) = -1.25.
                PlayerPrefs.SetFloat(BeiLvEachBuildKey, -(1f + (Mathf.Log(0.5f + 0.035f * source.m_ItemBuildNumber, 2) + 1) / 12));
                break;
            case "goods04":
                PlayerPrefs.SetFloat(BeiLvEachBuildKey, 1f + 2f * (Mathf.Log(0.5f + 0.035f * source.m_ItemBuildNumber, 2) + 1) / 3f);
                break;
            case "goods05":
                PlayerPrefs.SetFloat(BeiLvEachBuildKey, -(1f + 0.3f * (Mathf.Log(0.5f + 0.035f * source.m_ItemBuildNumber, 2) + 1) / 3f));
                break;
            case "goods06":
                PlayerPrefs.SetFloat(BeiLvEachBuildKey, -(1f + 0.35f * (Mathf.Log(0.5f + 0.035f * source.m_ItemBuildNumber, 2) + 1) / 3f));
                break;
            case "goods07":
                PlayerPrefs.SetFloat(BeiLvEachBuildKey, 1f + 2.5f * (Mathf.Log(0.5f + 0.035f * source.m_ItemBuildNumber, 2) + 1) / 3f);
                break;
            case "goods08":
                PlayerPrefs.SetFloat(BeiLvEachBuildKey, -(1f + 0.4f * (Mathf.Log(0.5f + 0.035f * source.m_ItemBuildNumber, 2) + 1) / 3f));
                break;
            case "goods09":
                PlayerPrefs.SetFloat(BeiLvEachBuildKey, 1f + 3f * (Mathf.Log(0.5f + 0.035f * source.m_ItemBuildNumber, 2) + 1) / 3f);
                break;
            case "goods10":
                PlayerPrefs.SetFloat(BeiLvEachBuildKey, 1f + 3.5f * (Mathf.Log(0.5f + 0.035f * source.m_ItemBuildNumber, 2) + 1) / 3f);
                break;
            case "goods11":
                PlayerPrefs.SetFloat(BeiLvEachBuildKey, 1f + 3f * (Mathf.Log(0.5f + 0.035f * source.m_ItemBuildNumber, 2) + 1) / 3f);
                break;
            case "goods12":
                PlayerPrefs.SetFloat(BeiLvEachBuildKey, 1f + 0.5f * (Mathf.Log(0.5f + 0.035f * source.m_ItemBuildNumber, 2) + 1) / 3f);
                break;
            case "goods13":
                PlayerPrefs.SetFloat(BeiLvEachBuildKey, 1f + 5.5f * (Mathf.Log(0.5f + 0.035f * source.m_ItemBuildNumber, 2) + 1) / 3f);
                break;
            case "goods14":
                PlayerPrefs.SetFloat(BeiLvEachBuildKey, 1f + 5.5f * (Mathf.Log(0.5f + 0.035f * source.m_ItemBuildNumber, 2) + 1) / 3f);
                break;
            case "goods15":
                PlayerPrefs.SetFloat(BeiLvEachBuildKey, 1f + 3.5f * (Mathf.Log(0.5f + 0.035f * source.m_ItemBuildNumber, 2) + 1) / 3f);
                break;            
            // Names not listed get no multiplier written.
            default:
                break;
        }
        

        UpdateAllBuildMenuItems();
        // Re-applies the current data/info toggle to the refreshed items.
        OnFunctionPanelDataButtonClick(m_FunctionPanelDataButton.m_ButtonInteractable);
    }

    public void OnBuildMenuItemClick(BuildMenuItem source, float currentTime, bool isSignMode = false)
    {
        LevelManager.Play2DAudioClips(AssetManager.Instance.g_AudioClips[1]);

        // Sign mode builds without spending hair balls. Otherwise the item's current cost is
        // subtracted from g_HairBallCount here, before the countdown starts.
        if (!isSignMode)
        {
            //毛球计算  
            LevelManager.Instance.g_HairBallCount -= source.m_ItemCurrentBuildHairBall;
        }

        m_IsBuilding = true;
        source.m_ItemButton.interactable = false;
        // The button's target graphic must be an Image, and the sprite at index 2 marks the item
        // as building.
        Image currentButtonImage = source.m_ItemButton.targetGraphic as Image;
        currentButtonImage.sprite = source.m_ItemButtonSprites[2];
        source.m_BottomUIGroup.SetActive(false);
        source.m_BuildingText.gameObject.SetActive(true);

        // currentTime is the countdown length in seconds, run by CreateBuilding on this panel.
        StartCreateBuilding(source, currentTime);
    }

    public void UpdateAllBuildMenuItems()
    {
        foreach (Transform tf in m_BuildMenuItemParent)
        {
            tf.GetComponent<BuildMenuItem>().UpdateBuildMenuItemUIs();
        }
    }

    public void UpdateAllBuildMenuItems_Disable()
    {
        foreach (Transform tf in m_BuildMenuItemParent)
        {
            // Swaps every item's button sprite to the disabled look without changing whether the
            // button is interactable.
            Image currentButtonImage = tf.GetComponent<BuildMenuItem>().m_ItemButton.targetGraphic as Image;
            currentButtonImage.sprite = m_ItemDisableButtonSprite;
        }
    }
}
