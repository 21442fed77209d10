/*
 * Loads every asset under the Resources folders CatControllers, BuildControllers and GameDiarys
 * once, in Awake, and keeps each set in a dictionary keyed by asset name. Other scripts reach
 * these dictionaries through the static Instance.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 加载资源
/// </summary>
public class AssetManager : MonoBehaviour
{
    public static AssetManager Instance;

    public AudioClip[] g_AudioClips;

    public Sprite[] g_Sprites;
    public Sprite[] g_CatBubbleSprites;
    public Sprite[] g_CatHairBallSprites;

    public CatController[] g_CatControllersClass;
    public Dictionary<string, GameObject> g_CatControllers = new Dictionary<string, GameObject>();
    public Dictionary<string, GameObject> g_BuildControllers = new Dictionary<string, GameObject>();
    public Dictionary<string, GameObject> g_GameDiarys = new Dictionary<string, GameObject>();

    private void Awake()
    {
        // Instance is set before the loads, so another component can safely read it from its own
        // Start. Reading it from another Awake depends on script execution order.
        Instance = this;
        LoadResourcesAll_Cats();
        LoadResourcesAll_Builds();
        LoadResourcesAll_Diarys();
    }

    /// <summary>
    /// 加载猫咪资源
    /// </summary>
    private void LoadResourcesAll_Cats()
    {
        // LoadAll returns every asset in that Resources folder. An empty folder gives an empty
        // array and leaves the dictionary empty.
        var catfiles = Resources.LoadAll("CatControllers");

        for (int i = 0; i < catfiles.Length; i++)
        {
            // Add throws on a duplicate name, so two assets with the same name in one folder stop
            // this loop. The cast throws if an asset is not a GameObject.
            g_CatControllers.Add(catfiles[i].name, (GameObject)catfiles[i]);
        }
    }

    /// <summary>
    /// 加载建筑资源
    /// </summary>
    private void LoadResourcesAll_Builds()
    {
        var buildfiles = Resources.LoadAll("BuildControllers");

        for (int i = 0; i < buildfiles.Length; i++)
        {
            g_BuildControllers.Add(buildfiles[i].name, (GameObject)buildfiles[i]);
        }
    }

    /// <summary>
    /// 加载猫咪日记资源
    /// </summary>
    private void LoadResourcesAll_Diarys()
    {
        var diaryfiles = Resources.LoadAll("GameDiarys");

        for (int i = 0; i < diaryfiles.Length; i++)
        {
            g_GameDiarys.Add(diaryfiles[i].name, (GameObject)diaryfiles[i]);
        }
    }
}
