/*
 * Opens the sub-panels of the "other" menu by button index. Start stores the static Instance, sets
 * the diary button's state and hides the panel. OnEnable repeats that check on each opening. Index
 * 8 switches to build mode: it hides the main game UI, destroys the current cat object and closes
 * this menu.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class FunctionPanel_Other : MonoBehaviour
{
    /// <summary>
    /// 管理实例
    /// </summary>
    public static FunctionPanel_Other Instance;

    //赋值组件
    [SerializeField] private GameObject m_SettingPanelObject = null;
    [SerializeField] private GameObject m_DiaryPanelObject = null;
    [SerializeField] private GameObject m_BuildSettingObject = null;
    [SerializeField] private GameObject m_StatusPanelObject = null;
    [SerializeField] private GameObject m_HelpPanelObject = null;
    [SerializeField] private GameObject m_LuckyBoxObject = null;
    [SerializeField] private GameObject m_PraiseObject = null;
    [SerializeField] private Button m_DiaryPanelButton = null;

    /* START */
    /// <summary>
    /// Start
    /// </summary>
    void Start()
    {
        Instance = this;
        // Calling OnEnable directly sets the diary button before the panel is hidden for the first
        // time.
        OnEnable();
        gameObject.SetActive(false);
    }

    /// <summary>
    /// OnEnable
    /// </summary>
    void OnEnable()
    {
        // The diary button is usable only when at least one saved diary entry exists.
        if (PlayerPrefsX.GetStringArray("GameDiarys").Length > 0)
        {
            m_DiaryPanelButton.interactable = true;
        }
        else
        {
            m_DiaryPanelButton.interactable = false;
        }
    }

    /* PUBLIC */
    /// <summary>
    /// 面板选项的点击监听
    /// </summary>
    public void OnOtherMenuButtonClick(int index)
    {
        LevelManager.Play2DAudioClips(AssetManager.Instance.g_AudioClips[0], 1f);
        // Indexes 1 and 2 have no case here, so those buttons only play the click sound.
        //决定是什么选项
        switch (index)
        {
            //索引为设置
            case 0:
                m_SettingPanelObject.SetActive(true);
                break;
            //索引为状态
            case 3:
                m_StatusPanelObject.SetActive(true);
                break;
            //索引为日记
            case 4:
                m_DiaryPanelObject.SetActive(true);
                break;
            //索引为帮助
            case 5:
                m_HelpPanelObject.SetActive(true);
                break;
            //索引为幸运盒子
            case 6:
                m_LuckyBoxObject.SetActive(true);
                break;
            //索引为赞一下
            case 7:
                m_PraiseObject.SetActive(true);
                break;
            //索引为建造
            case 8:
                m_BuildSettingObject.SetActive(true);
                // Build mode hides the hair-ball pool, the top-right and bottom panels, and this
                // menu. It also destroys the current cat's object, so CatController.Instance
                // refers to a destroyed object afterwards.
                LevelManager.Instance.g_HairBallObjectPool.gameObject.SetActive(false);
                LevelManager.Instance.g_RightTopPanelObject.SetActive(false);

                Destroy(CatController.Instance.gameObject);
                LevelManager.Instance.g_BottomMenuPanelObject.SetActive(false);
                gameObject.SetActive(false);
                break;
        }
    }
}
