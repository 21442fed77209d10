/*
 * Clears old content on each enable, then shows the diary prefab for the stored pending build name
 * and clears that name. With no pending name, the panel hides itself.
 */
using UnityEngine;

public class NewBuildDiaryPanel : MonoBehaviour
{
    //赋值组件
    [SerializeField] private Transform m_RootTransform = null;

    private void OnEnable()
    {
        foreach (Transform child in m_RootTransform)
        {
            Destroy(child.gameObject);
        }

        string buildName = PlayerPrefs.GetString("CurrentNewBuildDiaryName", "none");
        if (buildName == "none")
        {
            gameObject.SetActive(false);
            return;
        }

        Instantiate(AssetManager.Instance.g_GameDiarys[buildName], m_RootTransform);
        // Resetting the name means the same diary is shown only once.
        PlayerPrefs.SetString("CurrentNewBuildDiaryName", "none");
    }
}
