/*
 * Coordinates the slot-setting panel: tab buttons switch which scroll content is visible, and the
 * items inside it write their choices to PlayerPrefs directly. On each enable it snapshots slots 0
 * to 11. Cancel writes that snapshot back and refreshes the scene, while Sure only closes and
 * keeps what the items already saved. Instance gives the items access to the shared sprites.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class BuildSettingPanel : MonoBehaviour
{
    public static BuildSettingPanel Instance;

    [SerializeField]
    Button[] m_BuildSettingButtons;

    [SerializeField]
    RectTransform[] m_BuildSettingScrollviewContents;

    [SerializeField]
    Transform m_BuildSettingScrollviewport;

    [SerializeField]
    ScrollRect m_BuildSettingScrollRect;

    [SerializeField]
    Button m_DefaultAwakeButton;

    [SerializeField]
    CanvasGroupController m_CanvasGroupController;

    public Sprite[] g_BuildItemButtonSprites;

    public Sprite g_DefaultLockItemSprite;

    //--------------------------------------------------------
    //作为临时存储数据，关闭面板之前如果没有点击保存则回到此数据
    string[] m_TempBuildPoolDatas = new string[12];

    void Awake()
    {
        Debug.Log("--BuildSettingPanel----Awake-------");
        Instance = this;
    }
    void OnEnable()
    {
        ClearAllBuildSettingButtonsInteractable();
        m_DefaultAwakeButton.interactable = false;
        // Opens on the third content page, with the default tab button shown as already selected.
        ChangeCurrentBuildSettingScrollView(m_BuildSettingScrollviewContents[2]);

        for (int i = 0; i <= 11; i++)
        {
            m_TempBuildPoolDatas[i] = PlayerPrefs.GetString("BUILDPOOLDATA#" + i, "none");
            Debug.Log(m_TempBuildPoolDatas[i]);
        }
    }

    public void OnBuildItemDeleteButtonDown(BuildSettingItem source)
    {

    }

    public void OnBuildPointButtonClick()
    {
        LevelManager.Play2DAudioClips(AssetManager.Instance.g_AudioClips[0]);

        GameObject go = EventSystem.current.currentSelectedGameObject;

        ClearAllBuildSettingButtonsInteractable();
        ClearAllBuildSettingScrollviewContents();

        go.GetComponent<Button>().interactable = false;

        // The clicked button's object name must be the content index; e.g. a button named "4"
        // shows m_BuildSettingScrollviewContents[4].
        ChangeCurrentBuildSettingScrollView(m_BuildSettingScrollviewContents[int.Parse(go.name)]);
    }

    public void OnCancelButtonClick()
    {
        for (int i = 0; i <= 11; i++)
        {
            PlayerPrefs.SetString("BUILDPOOLDATA#" + i, m_TempBuildPoolDatas[i]);
            Debug.LogWarning(i + " - " + m_TempBuildPoolDatas[i]);
        }

        BuildObjectPoolManager.Instance.UpdateSceneBuildObjects();

        m_CanvasGroupController.CloseCurrentObject();
    }

    public void OnSureButtonClick()
    {
        m_CanvasGroupController.CloseCurrentObject();
    }

    //-------------------------------------
    void ChangeCurrentBuildSettingScrollView(RectTransform contents)
    {
        // Every other child of the viewport is hidden, so exactly one content stays visible and
        // becomes the ScrollRect's scrolling target.
        foreach (Transform tf in m_BuildSettingScrollviewport)
        {
            if (tf.Equals(contents))
            {
                continue;
            }
            tf.gameObject.SetActive(false);
        }
        contents.gameObject.SetActive(true);

        m_BuildSettingScrollRect.content = contents;
    }
    //---------------------------------------

    void ClearAllBuildSettingButtonsInteractable()
    {
        foreach (Button item in m_BuildSettingButtons)
        {
            item.interactable = true;
        }
    }

    void ClearAllBuildSettingScrollviewContents()
    {
        foreach (Transform tf in m_BuildSettingScrollviewContents)
        {
            tf.gameObject.SetActive(false);
        }
    }
}
