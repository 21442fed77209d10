/*
 * Shows saved diary entries as pages, with one page active at a time. OnEnable rebuilds the pages
 * from the saved "GameDiarys" name list, and the left and right buttons move the single active
 * child. UpdateDiaryPanelTransform then derives the page number and the button states from which
 * child is active.
 */
using UnityEngine;
using UnityEngine.UI;

public class DiaryPanel : MonoBehaviour
{
    [SerializeField]
    Transform m_DiaryPoolTransform;

    [SerializeField]
    Button m_LeftButton;
    [SerializeField]
    Image m_LeftButtonImage;

    [SerializeField]
    Button m_RightButton;
    [SerializeField]
    Image m_RightButtonImage;

    [SerializeField]
    Text m_PageText;

    void OnEnable()
    {
        for (int i = 0; i < m_DiaryPoolTransform.childCount; i++)
        {
            // Destroy is deferred to the end of the frame, so the old pages still count in
            // childCount until then.
            Destroy(m_DiaryPoolTransform.GetChild(i).gameObject);
        }

        var arr = PlayerPrefsX.GetStringArray("GameDiarys");
        for (int i = 0; i < arr.Length; i++)
        {
            // Each saved name must be a key of g_GameDiarys, and only the first new page starts
            // active.
            var newDiary = Instantiate(AssetManager.Instance.g_GameDiarys[arr[i]], m_DiaryPoolTransform);

            if (i > 0)
            {
                newDiary.SetActive(false);
            }
            else
            {
                newDiary.SetActive(true);
            }
        }

        // Delayed so the destroyed pages are gone and childCount counts only the new ones.
        Invoke("UpdateDiaryPanelTransform", 0.2f);

        // An empty list shows "1/0" here and again after the delayed update.
        m_PageText.text = "1/" + arr.Length + "  页";
    }

    void UpdateDiaryPanelTransform()
    {
        m_RightButton.interactable = true;
        m_LeftButton.interactable = true;

        m_RightButtonImage.color = Color.white;
        m_LeftButtonImage.color = Color.white;

        int index = 0;

        for (int i = 0; i < m_DiaryPoolTransform.childCount; i++)
        {
            // The first active child is the current page; e.g. with 3 pages and the third active,
            // index is 2, the right button grays out and the text becomes "3/3". If no child is
            // active, both buttons stay enabled.
            if (m_DiaryPoolTransform.GetChild(i).gameObject.activeSelf)
            {
                index = i;

                if (i <= 0)
                {
                    m_LeftButton.interactable = false;
                    m_LeftButtonImage.color = Color.gray;
                }

                if (i >= m_DiaryPoolTransform.childCount - 1)
                {
                    m_RightButton.interactable = false;
                    m_RightButtonImage.color = Color.gray;
                }
                break;
            }
        }
        m_PageText.text = (index + 1) + "/" + m_DiaryPoolTransform.childCount + "  页";
    }

    public void OnLeftButtonClickDown()
    {
        LevelManager.Play2DAudioClips(AssetManager.Instance.g_AudioClips[0]);
        for (int i = 0; i < m_DiaryPoolTransform.childCount; i++)
        {
            if (m_DiaryPoolTransform.GetChild(i).gameObject.activeSelf)
            {

                m_DiaryPoolTransform.GetChild(i).gameObject.SetActive(false);

                if (i - 1 >= 0)
                {
                    m_DiaryPoolTransform.GetChild(i - 1).gameObject.SetActive(true);
                    break;
                }
            }
        }

        UpdateDiaryPanelTransform();
    }

    public void OnRightButtonClickDown()
    {
        LevelManager.Play2DAudioClips(AssetManager.Instance.g_AudioClips[0]);

        for (int i = 0; i < m_DiaryPoolTransform.childCount; i++)
        {
            if (m_DiaryPoolTransform.GetChild(i).gameObject.activeSelf)
            {
                m_DiaryPoolTransform.GetChild(i).gameObject.SetActive(false);

                // The break matters: without it the loop would reach the newly activated page and
                // advance again.
                if (i + 1 < m_DiaryPoolTransform.childCount)
                {
                    m_DiaryPoolTransform.GetChild(i + 1).gameObject.SetActive(true);
                    break;
                }
            }
        }

        UpdateDiaryPanelTransform();
    }
}
