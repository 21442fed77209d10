/*
 * Each instance is one selectable option inside a slot group. Its parent's name is the slot
 * number, and the chosen option for each slot is stored in PlayerPrefs under "BUILDPOOLDATA#" plus
 * that number. On enable it shows its own icon or a lock sprite depending on ownership,
 * re-highlights itself if it is the saved choice, and sets up an optional reward-ad unlock button.
 * Clicking writes the choice, or "none" for the delete option, then asks BuildObjectPoolManager to
 * rebuild the scene objects.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class BuildSettingItem : MonoBehaviour
{
    //建筑物载入顺序
    [HideInInspector]
    public int m_BuildSourceFlag = 0;

    //------------------------------------------------------------------------------------------------------------
    //获取广告建筑物的状态
    bool GetAdGetBuild(string buildSourceFlag)
    {
        // Reads a flag stored as the text "True" or "False", and an absent key reads as false. At
        // both call sites the key suffix is the item object's own name.
        return bool.Parse(PlayerPrefs.GetString("HasAdGetBuild" + buildSourceFlag, bool.FalseString));
    }
    //设置广告建筑物的状态
    void SetAdGetBuild(string buildSourceFlag)
    {
        PlayerPrefs.SetString("HasAdGetBuild" + buildSourceFlag, bool.TrueString);
    }

    [SerializeField]
    Image m_ThisItemImage;

    [SerializeField]
    Image m_ChildImage;

    Vector3 m_DefaultScale;

    Sprite m_DefaultChildSprite;

    public string m_BuildSourcePrefs = string.Empty;

    public string m_BuildObjectName = string.Empty;

    [SerializeField]
    Button m_AdGetBuildBtn;

    void Awake()
    {
        // The parent's name must parse as an integer or int.Parse throws here; e.g. a parent named
        // "3" ties this item to the key BUILDPOOLDATA#3.
        m_BuildSourceFlag = int.Parse(transform.parent.name);
        if (m_ChildImage)
        {
            // Captured once so OnEnable can restore it after the enlarged question-mark look.
            m_DefaultScale = m_ChildImage.transform.localScale;
        }
    }

    void Start()
    {
        if (m_AdGetBuildBtn != null)
        {
            m_AdGetBuildBtn.onClick.AddListener(() => {

                TJADHelp.ShowIncent((ok) =>
                {
                    // The item is marked as ad-obtained only when the reward callback reports
                    // success, and the button then stays hidden on later enables.
                    if (ok)
                    {
                        Debug.Log("获得建筑物" + transform.name);

                        SetAdGetBuild(transform.name);

                        m_AdGetBuildBtn.gameObject.SetActive(false);
                    }
                });
            });
        }
    }

    void OnEnable()
    {
        if (m_AdGetBuildBtn != null)
        {
            if (!GetAdGetBuild(transform.name))
            {
                // Not yet obtained through an ad, so the button is shown only if the ad config
                // allows ads.
                m_AdGetBuildBtn.gameObject.SetActive(TJCfgHelp.TJCfgCanShowAD());
            }
            else
            {
                m_AdGetBuildBtn.gameObject.SetActive(false);
            }
        }

        if (gameObject.name.Equals("BuildSettingItem_Delete")) { }
        else
        {
            // The icon is remembered only the first time, before any lock sprite is assigned, so
            // later enables can restore it.
            if (!m_DefaultChildSprite)
            {
                m_DefaultChildSprite = m_ChildImage.sprite;
            }
            m_ChildImage.raycastTarget = true;
            m_ThisItemImage.sprite = BuildSettingPanel.Instance.g_BuildItemButtonSprites[0];
        }

        switch (m_BuildSourceFlag)
        {
            // Slots 2 and 9 skip the ownership check and keep whatever icon they already have.
            case 2:
            case 9:

                break;
            default:
                if (gameObject.name.Equals("BuildSettingItem_Delete")) { }
                else
                {
                    if (!LevelManager.Instance.CheckBuildIsOwnered(m_BuildSourcePrefs))
                    {
                        m_ChildImage.sprite = BuildSettingPanel.Instance.g_DefaultLockItemSprite;
                        m_ChildImage.raycastTarget = false;
                    }
                    else
                    {
                        m_ChildImage.sprite = m_DefaultChildSprite;
                        m_ChildImage.raycastTarget = true;

                    }
                }
                break;
        }

        // Re-highlights the saved choice for this slot, which also plays the click sound through
        // OnBuildSettingItemButton.
        if (PlayerPrefs.GetString("BUILDPOOLDATA#" + m_BuildSourceFlag, "none") == m_BuildObjectName)
        {
            OnBuildSettingItemButton();
        }

        if (m_ChildImage)
        {
            if (m_ChildImage.sprite.name == "goods_question_b")
            {
                m_ChildImage.transform.localScale = Vector3.one;
            }
            else
            {
                m_ChildImage.transform.localScale = m_DefaultScale;
            }
        }
    }

    void OnBuildSettingItemButton()
    {
        LevelManager.Play2DAudioClips(AssetManager.Instance.g_AudioClips[0]);

        // Every sibling must carry an Image. All are reset first so that only this item ends up
        // with the selected frame.
        foreach (Transform tf in transform.parent)
        {
            tf.GetComponent<Image>().sprite = BuildSettingPanel.Instance.g_BuildItemButtonSprites[0];
        }
        m_ThisItemImage.sprite = BuildSettingPanel.Instance.g_BuildItemButtonSprites[1];
    }

    public void OnBuildSettingItemButtonClick()
    {
        OnBuildSettingItemButton();

        PlayerPrefs.SetString("BUILDPOOLDATA#" + m_BuildSourceFlag, m_BuildObjectName);

        BuildObjectPoolManager.Instance.UpdateSceneBuildObjects();
    }

    public void OnBuildSettingItemDeleteButtonClick()
    {
        OnBuildSettingItemButton();

        // Stores "none", the same value BuildSettingPanel uses as the default for an empty slot.
        PlayerPrefs.SetString("BUILDPOOLDATA#" + m_BuildSourceFlag, "none");

        BuildObjectPoolManager.Instance.UpdateSceneBuildObjects();

        BuildSettingPanel.Instance.OnBuildItemDeleteButtonDown(this);
    }
}
