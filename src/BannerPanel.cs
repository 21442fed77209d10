/*
 * Button handler that plays audio clip 3 through LevelManager's pool, then opens m_BannerURL with
 * Application.OpenURL.
 */
using UnityEngine;

public class BannerPanel : MonoBehaviour
{
    [SerializeField]
    private string m_BannerURL = "http://www.gamestudio.example/";

    public void OnGameBannerPanelButtonDown()
    {
        LevelManager.Play2DAudioClips(AssetManager.Instance.g_AudioClips[3], 1f);
        Application.OpenURL(this.m_BannerURL);
    }
}
