/*
 * Animates a building in and out by scale. Show activates the object at 70% of its original scale
 * and lerps it up to full size. Hide lerps it down to 50% and then deactivates it. Each call stops
 * the running coroutine first, so the latest call decides the end state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 建筑物体
/// </summary>
public class BuildObject : MonoBehaviour
{
    /// <summary>
    /// 存储默认的大小
    /// </summary>
    Vector3 m_DefaultScale;

    /// <summary>
    /// 显示时物体的大小
    /// </summary>
    Vector3 m_DefaultScale_Show;

    /// <summary>
    /// 隐藏时物体的大小
    /// </summary>
    Vector3 m_DefaultScale_Hide;

    float m_LerpSpeed = 0.15f;

    bool m_IsFirstAwake = true;

    /// <summary>
    /// True from Hide until Show: the object may still be active while it shrinks away.
    /// </summary>
    public bool g_IsHiding { get; private set; }

    private void Awake()
    {
        // Show calls Awake directly, so this guard ensures the original scale is captured only
        // once, before any animation changes it.
        if (!m_IsFirstAwake) return;

        m_IsFirstAwake = false;

        m_DefaultScale = transform.localScale;

        m_DefaultScale_Show = m_DefaultScale * 0.7f;
        m_DefaultScale_Hide = m_DefaultScale * 0.5f;
    }

    IEnumerator ShowFunc()
    {
        // Each frame covers 15% of the remaining distance and stops within 0.05 of the target. The
        // step is per frame, not per second, so the speed follows the frame rate.
        while (Vector3.Distance(transform.localScale, m_DefaultScale) > 0.05f)
        {
            transform.localScale = Vector3.Lerp(transform.localScale, m_DefaultScale, m_LerpSpeed);
            yield return null;
        }
    }

    IEnumerator HideFunc()
    {
        while (Vector3.Distance(transform.localScale, m_DefaultScale_Hide) > 0.05f)
        {
            transform.localScale = Vector3.Lerp(transform.localScale, m_DefaultScale_Hide, m_LerpSpeed);
            yield return null;
        }

        gameObject.SetActive(false);
    }

    public void Show()
    {
        Awake();

        transform.localScale = m_DefaultScale_Show;
        g_IsHiding = false;

        gameObject.SetActive(true);
        StopAllCoroutines();
        StartCoroutine(ShowFunc());
    }

    public void Hide()
    {
        // An inactive object is left alone, since it cannot run the hide coroutine.
        if (!gameObject.activeSelf)
            return;

        g_IsHiding = true;
        StopAllCoroutines();
        StartCoroutine(HideFunc());
    }
}
