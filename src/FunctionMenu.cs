/*
 * Switches between function panels from a row of menu buttons: the pressed button is disabled and
 * all others are re-enabled. Index 0 is home and closes every open panel, while any other index
 * opens m_FunctionPanels[index - 1] with its awake animation.
 */
using UnityEngine;
using UnityEngine.UI;

public class FunctionMenu : MonoBehaviour
{
    public static FunctionMenu Instance;

    [SerializeField]
    FunctionPanel[] m_FunctionPanels;

    [SerializeField]
    Button[] m_Buttons;

    public GameObject[] m_ButtonNewImages;

    int HomeInsetShowCount;

    void Awake()
    {
        Instance = this;
    }

    public void OpenFunctionPanel(int index)
    {
        LevelManager.Play2DAudioClips(AssetManager.Instance.g_AudioClips[0]);

        for (int i = 0; i < m_Buttons.Length; i++)
        {
            m_Buttons[i].interactable = true;
        }
        m_Buttons[index].interactable = false;

        if (index == 0)
        {
            for (int i = 0; i < m_FunctionPanels.Length; i++)
            {
                if (m_FunctionPanels[i].gameObject.activeSelf)
                {
                    m_FunctionPanels[i].m_ThisAnimator.Play("FunctionPanel_Disable");
                }
            }

            HomeInsetShowCount++;
            // Every 20th home press shows a normal ad and restarts the counter, so presses 20, 40
            // and so on trigger it.
            if (HomeInsetShowCount % 20 == 0)
            {
                HomeInsetShowCount = 0;

                Debug.Log("home按键点击多次了");
                TJADHelp.ShowNormal();
            }
        }
        else
        {
            for (int i = 0; i < m_FunctionPanels.Length; i++)
            {
                if (m_FunctionPanels[i].gameObject.activeSelf)
                {
                    m_FunctionPanels[i].m_ThisAnimator.Play("FunctionPanel_Disable");
                }
            }

            m_FunctionPanels[index - 1].gameObject.SetActive(true);

            //如果进入了建筑面板
            if (m_FunctionPanels[index - 1].GetComponent<FunctionPanel_Build>() && !FunctionPanel_Build.Instance.m_IsBuilding)
            {
                // FunctionPanel keeps the build panel active when hiding it, so SetActive(true)
                // fires no OnEnable. Calling it here refreshes the build items, except while a
                // build is counting down.
                FunctionPanel_Build.Instance.OnEnable();
            }

            m_FunctionPanels[index - 1].m_ThisAnimator.Play("FunctionPanel_Awake");
        }
    }
}
