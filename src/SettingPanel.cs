/*
 * Shows and toggles the music and sound settings. Each button writes the opposite of the state
 * shown to PlayerPrefs, then refreshes. The refresh picks each icon from the saved value and asks
 * AwakeManager to apply the settings. OnEnable runs the same refresh.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingPanel : MonoBehaviour
{
    //赋值组件
    [SerializeField] private Image m_MusicSettingImage = null;
    [SerializeField] private Image m_AudioSettingImage = null;
    [SerializeField] private Sprite[] m_MusicSettingSprites = null;
    [SerializeField] private Sprite[] m_AudioSettingSprites = null;
    [SerializeField] private Animator m_ThisAnimator = null;

    void OnEnable()
    {
        UpdatePlayerPrefsSettingConfigs();
    }

    private void UpdatePlayerPrefsSettingConfigs()
    {
        // 1, the default, means on and shows sprite 0. 0 shows sprite 1. Any other saved value
        // leaves the icon unchanged.
        switch (PlayerPrefs.GetInt("SETTING_MusicOpen", 1))
        {
            case 0:
                m_MusicSettingImage.sprite = m_MusicSettingSprites[1];
                break;
            case 1:
                m_MusicSettingImage.sprite = m_MusicSettingSprites[0];
                break;
        }
        switch (PlayerPrefs.GetInt("SETTING_AudioOpen", 1))
        {
            case 0:
                m_AudioSettingImage.sprite = m_AudioSettingSprites[1];
                break;
            case 1:
                m_AudioSettingImage.sprite = m_AudioSettingSprites[0];
                break;
        }
        // Runs after every refresh, so each toggle takes effect at once.
        AwakeManager.Instance.CheckGameSettingConfigs();
    }

    /// <summary>
    /// OnMusicSettingButtonClick
    /// </summary>
    public void OnMusicSettingButtonClick()
    {
        // The new state comes from the icon shown: sprite 0 means on, so a click turns it off. Any
        // other icon turns it on.
        if (m_MusicSettingImage.sprite == m_MusicSettingSprites[0])
        {
            PlayerPrefs.SetInt("SETTING_MusicOpen", 0);
        }
        else
        {
            PlayerPrefs.SetInt("SETTING_MusicOpen", 1);
        }
        UpdatePlayerPrefsSettingConfigs();
    }

    /// <summary>
    /// OnAudioSettingButtonClick
    /// </summary>
    public void OnAudioSettingButtonClick()
    {
        if (m_AudioSettingImage.sprite == m_AudioSettingSprites[0])
        {
            PlayerPrefs.SetInt("SETTING_AudioOpen", 0);
        }
        else
        {
            PlayerPrefs.SetInt("SETTING_AudioOpen", 1);
        }
        UpdatePlayerPrefsSettingConfigs();
    }
}
