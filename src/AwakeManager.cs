/*
 * Prepares save data the first time the game runs and applies the stored music and sound settings.
 * Awake writes the first-run PlayerPrefs keys and shows the tutorial panel, and 0.2 seconds later
 * unlocks the starting cat through LevelManager. Start then sets the background music volume and
 * the global listener volume from two setting flags.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class AwakeManager : MonoBehaviour
{
    public static AwakeManager Instance;

    [SerializeField]
    private AudioSource m_BackgroundMusicSource;

    [SerializeField]
    private GameObject m_FirstTutorialPanelObject;

    private void Awake()
    {
        Instance = this;

        FormatNewGameConfigs_Awake();
    }

    private void Start()
    {
        CheckGameSettingConfigs();
    }

    /// <summary>
    /// 配置新游戏的存档
    /// </summary>
    private void FormatNewGameConfigs_Awake()
    {
        // The GameCreated flag makes this setup run once per save: any nonzero value skips
        // everything below.
        if (PlayerPrefs.GetInt("GameCreated", 0) != 0) return;

        PlayerPrefs.SetInt("GameCreated", 1);

        Debug.LogWarning("目前是测试版，双击这里修改初始数据");

        m_FirstTutorialPanelObject.SetActive(true);

        var tempTime = DateTime.Now;
        PlayerPrefs.SetString("LastQuitGameTime", tempTime.ToString("yyyy-MM-dd HH:mm:ss"));
        // The plain ToString uses the current culture's default format, unlike the fixed pattern
        // on the line above, so whatever reads this key must parse it the same way.
        PlayerPrefs.SetString("CurrentSignInTime", DateTime.Now.AddDays(-1).ToString());

        PlayerPrefs.SetString("FirstStartGameTime", $"{tempTime.Year}-{tempTime.Month}-{tempTime.Day}");

        PlayerPrefs.SetString("BUILDPOOLDATA#2", "0");
        PlayerPrefs.SetString("BUILDPOOLDATA#9", "0");

        // The unlock is delayed by Invoke, so LevelManager.Instance is read 0.2 seconds later
        // rather than during this Awake.
        Invoke("FormatNewGameConfigs_Start", 0.2f);
    }

    private void FormatNewGameConfigs_Start()
    {
        LevelManager.Instance.UnlockCatData("00", 1);
    }

    public void CheckGameSettingConfigs()
    {
        // Only stored values 0 and 1 change a volume; any other value leaves it as it was, here
        // and in the switch below.
        switch (PlayerPrefs.GetInt("SETTING_MusicOpen", 1))
        {
            case 0:
                m_BackgroundMusicSource.volume = 0;
                break;

            case 1:
                m_BackgroundMusicSource.volume = 1;
                break;
        }

        switch (PlayerPrefs.GetInt("SETTING_AudioOpen", 1))
        {
            case 0:
                AudioListener.volume = 0;
                break;

            case 1:
                AudioListener.volume = 1;
                break;
        }
    }
}
