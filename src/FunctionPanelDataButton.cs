/*
 * Swaps the button image between its two sprites on each click, sets m_ButtonInteractable to true
 * on moving to the second sprite and false on moving back, and passes that flag to
 * OnDataButtonClickAction.
 */
using UnityEngine;
using UnityEngine.UI;

public class FunctionPanelDataButton : MonoBehaviour
{
    //赋值组件
    [SerializeField] private Image m_MainButtonImage;
    [SerializeField] private Sprite[] m_ButtonSprites;

    public bool m_ButtonInteractable;
    public System.Action<bool> OnDataButtonClickAction;

    /// <summary>
    /// OnFunctionPanelDataButtonClick
    /// </summary>
    public void OnFunctionPanelDataButtonClick()
    {
        if (m_MainButtonImage.sprite.Equals(m_ButtonSprites[0]))
        {
            m_ButtonInteractable = true;
            m_MainButtonImage.sprite = m_ButtonSprites[1];
        }
        else if (m_MainButtonImage.sprite.Equals(m_ButtonSprites[1]))
        {
            m_ButtonInteractable = false;
            m_MainButtonImage.sprite = m_ButtonSprites[0];
        }
        // If the sprite matches neither entry, the flag keeps its old value but the action still
        // fires. The action must be assigned before any click.
        OnDataButtonClickAction(m_ButtonInteractable);
    }
}
