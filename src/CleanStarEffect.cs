/*
 * Plays a shared clip on every enable; HideCurrentObject deactivates the object, so the next
 * enable replays it.
 */
using UnityEngine;

public class CleanStarEffect : MonoBehaviour
{
    private void OnEnable()
    {
        LevelManager.Play2DAudioClips(AssetManager.Instance.g_AudioClips[4]);
    }

    public void HideCurrentObject()
    {
        this.gameObject.SetActive(false);
    }
}
