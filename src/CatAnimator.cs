/*
 * Drives a cat's idle behaviour. On a fixed interval from LevelManager it picks a random AnimFlag
 * for the Animator. Every 30 to 160 seconds it shows one random mood icon for a set lifetime.
 * Animation events call its public methods to spawn hair balls at the foot or mouth and to toggle
 * sleep and yawn effects. The mood icons are the children of m_CatMoodTransform, collected once in
 * Start.
 */
using UnityEngine;

/// <summary>
/// 给猫咪绑定的动画，可以实现生成毛线球
/// </summary>
public class CatAnimator : MonoBehaviour
{
    [SerializeField]
    private CatController m_CatController;

    [SerializeField]
    private Animator m_ThisAnimator;

    [SerializeField]
    private int m_AnimFlag;
    [SerializeField]
    private int m_MaxAnimFlag = 1;

    [Header("Configs")]

    /// <summary>
    /// 猫咪心情标志
    /// </summary>
    public Transform m_CatMoodTransform;
    private Transform[] m_CatMoodTransforms;

    [Header("Anim Keys")]
    public Transform m_HeadAnimTransform;
    public Transform m_FootAnimTransform;
    public Transform m_MouthAnimTransform;

    [Header("Anim Function Objects")]
    /// <summary>
    /// 睡眠动作的显示物体
    /// </summary>
    [SerializeField]
    private GameObject m_SleepEffectObject;

    /// <summary>
    /// 打哈欠动作的显示物体
    /// </summary>
    [SerializeField]
    private GameObject m_YawnEffectObject;

    private void Start()
    {
        // The children are cached once here, so icons added later are never picked.
        m_CatMoodTransforms = new Transform[m_CatMoodTransform.childCount];
        for (int i = 0; i < m_CatMoodTransform.childCount; i++)
        {
            m_CatMoodTransforms[i] = m_CatMoodTransform.GetChild(i);
        }

        float tempTime = LevelManager.Instance.g_CatAnimatorFlagChangeTime;
        // The first change comes after one full interval, not at once.
        InvokeRepeating("INVOKE_RandomCatAnimFlag", tempTime, tempTime);

        Invoke("INVOKE_RandomShowCatMoods", Random.Range(30f, 160f));
    }

    /// <summary>
    /// 随机猫咪动作，用于制造毛线的方式
    /// </summary>
    void INVOKE_RandomCatAnimFlag()
    {
        // The int overload of Random.Range excludes its maximum, so adding 1 makes m_MaxAnimFlag
        // itself reachable; with a max of 1 the flag is 0 or 1.
        m_AnimFlag = Random.Range(0, m_MaxAnimFlag + 1);

        // The parameter is written only when the new flag differs from the current one.
        if (m_ThisAnimator.GetInteger("AnimFlag") != m_AnimFlag)
        {
            m_ThisAnimator.SetInteger("AnimFlag", m_AnimFlag);
        }
    }

    /// <summary>
    /// 随机显示猫咪动作的表情
    /// </summary>
    void INVOKE_RandomShowCatMoods()
    {
        // Rescheduling first keeps the cycle running, each time on a fresh random 30–160 second
        // delay.
        Invoke("INVOKE_RandomShowCatMoods", Random.Range(30f, 160f));

        foreach (var item in m_CatMoodTransforms)
        {
            item.gameObject.SetActive(false);
        }

        // With no mood children the array is empty and this index throws.
        m_CatMoodTransforms[Random.Range(0, m_CatMoodTransforms.Length)].gameObject.SetActive(true);

        // All icons are hidden again after LevelManager's mood lifetime.
        Invoke("HideAllCatMoods", LevelManager.Instance.g_CatMoodAnimLifeTime);
    }

    /// <summary>
    /// 隐藏所有猫咪动作的表情
    /// </summary>
    void HideAllCatMoods()
    {
        foreach (var item in m_CatMoodTransforms)
        {
            item.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 猫咪可以通过这个动作生成毛线球
    /// </summary>
    public void AnimFunction_CreateCatTickleHairBall()
    {
        // Random.Range(1, 5) is drawn again on every loop test, so the loop ends at the first draw
        // not above i. This always spawns at least one hair ball and at most four.
        for (int i = 0; i < Random.Range(1, 5); i++)
        {
            //生成毛线球
            LevelManager.Instance.RandomCreateHairBalls(LevelManager.Instance.g_HairBallSingleAddValue_Auto,
            m_CatController.m_CatHairBallSprites[0],
            m_FootAnimTransform.position,
            Random.Range(-1.6f, 1.6f),
            Random.Range(4f, 8f),
            0);
        }
    }

    /// <summary>
    /// 猫咪可以通过这个动作生成毛线球
    /// </summary>
    public void AnimFunction_CreateCatLickHairBall()
    {
        // This works like the tickle spawn, but the balls start at the mouth transform.
        for (int i = 0; i < Random.Range(1, 5); i++)
        {
            LevelManager.Instance.RandomCreateHairBalls(LevelManager.Instance.g_HairBallSingleAddValue_Auto,
            m_CatController.m_CatHairBallSprites[0],
            m_MouthAnimTransform.position,
            Random.Range(-1.6f, 1.6f),
            Random.Range(4f, 8f),
            0);
        }
    }

    #region 动画方法
    public void AnimFunction_SleepEffect_Show()
    {
        // An unassigned effect object is skipped, here and in the other three effect methods.
        if (m_SleepEffectObject)
        {
            m_SleepEffectObject.SetActive(true);
        }
    }

    public void AnimFunction_SleepEffect_Hide()
    {
        if (m_SleepEffectObject)
        {
            m_SleepEffectObject.SetActive(false);
        }
    }

    public void AnimFunction_YawnEffect_Show()
    {
        if (m_YawnEffectObject)
        {
            m_YawnEffectObject.SetActive(true);
        }
    }

    public void AnimFunction_YawnEffect_Hide()
    {
        if (m_YawnEffectObject)
        {
            m_YawnEffectObject.SetActive(false);
        }
    }
    #endregion
}
