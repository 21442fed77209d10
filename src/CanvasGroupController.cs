/*
 * Closes a panel by playing its disable animation. When the panel is the build-settings panel, it
 * also re-shows the main game UI and restores the current cat if none exists.
 */
using UnityEngine;
using System.Text;

public class CanvasGroupController : MonoBehaviour
{
    [SerializeField]
    Animator m_ThisAnimator;

	void Start ()
    {
        // Falls back to an Animator on the same object when none is assigned in the Inspector.
        if (!m_ThisAnimator)
        {
            m_ThisAnimator = gameObject.GetComponent<Animator>();
        }
    }

    public void CloseCurrentObject()
    {
        LevelManager.Play2DAudioClips(AssetManager.Instance.g_AudioClips[0]);

        m_ThisAnimator.Play("CanvasGroup_Disable");

        //设置面板特殊激活
        if (gameObject.GetComponent<BuildSettingPanel>())
        {
            LevelManager.Instance.g_HairBallObjectPool.gameObject.SetActive(true);
            LevelManager.Instance.g_RightTopPanelObject.SetActive(true);

            if (CatController.Instance == null)
            {
                // Uses the saved cat name, defaulting to "00" when none is stored.
                LevelManager.Instance.ChangeCurrentUseCat(PlayerPrefs.GetString("CurrentUseCatName", "00"));
            }

            FunctionPanel_Other.Instance.gameObject.SetActive(true);
            LevelManager.Instance.g_BottomMenuPanelObject.SetActive(true);
        }
    }
    public void HideCurrentObject()
    {
        gameObject.SetActive(false);
    }
}
