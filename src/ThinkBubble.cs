/*
 * Shows a bubble for m_BubbleShowTime seconds after each enable, and when pressed pays out hair
 * balls and hides itself; presses arrive through ThinkBubbleChild.
 */
using System;
using UnityEngine;

public class ThinkBubble : MonoBehaviour
{
    public SpriteRenderer m_ThisSpriteRenderer;
    public float m_BubbleShowTime = 6f;

    private void OnEnable()
    {
        // The hide timer restarts each time the bubble is enabled; a pending one is dropped.
        base.CancelInvoke("HideCurrentObject");
        base.Invoke("HideCurrentObject", this.m_BubbleShowTime);
    }

    public void OnThinkBubbleMouseDown()
    {
        LevelManager.Play2DAudioClips(AssetManager.Instance.g_AudioClips[4], 1f);
        // Six player-type hair balls, each worth six times the auto value, burst from the pointer;
        // each uses one spawn allowance, so fewer appear once it runs out.
        for (int i = 0; i < 6; i++)
        {
            LevelManager.Instance.RandomCreateHairBalls(LevelManager.Instance.g_HairBallSingleAddValue_Auto * 6L, AssetManager.Instance.g_CatHairBallSprites[0], LevelManager.Instance.GetCurrentMousePosition(), UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(2f, 5f), 0);
        }
        base.gameObject.SetActive(false);
    }

    private void HideCurrentObject()
    {
        base.gameObject.SetActive(false);
    }
}
