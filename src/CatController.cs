/*
 * Drives one on-screen cat. It seeds the cat's saved click and automatic hair-ball values, and it
 * runs repeating timers for the think bubble, a sound and periodic hair-ball drops. It also turns
 * a press-and-release on the cat into a burst of hair balls through LevelManager. Saved data uses
 * PlayerPrefs keys suffixed with the object's name, so Awake's name cleanup has to run before
 * Start builds those keys.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class CatController : MonoBehaviour
{
    /// <summary>
    /// Set in Awake by every cat, so with several cats it refers to whichever one woke last.
    /// </summary>
    public static CatController Instance;

    private Vector3 m_DefaultCatScale;

    [Header("数据配置")]
    [SerializeField]
    private CatAnimator m_CatAnimatorClass;
    [SerializeField]
    private AudioClip m_CatCallAudioClip;
    [SerializeField]
    private CircleCollider2D m_ThisCircleCollider;
    [SerializeField]
    private int m_CatCreateHairBallMax, m_CatCreateHairBallMin;
    public string g_CatDefaultHairBallGrowUpValue_Click, g_CatDefaultHairBallGrowUpValue_Auto;
    [Header("猫猫配置")]
    public Sprite g_CatShowSprite;
    public string g_CatUnlockHairBall = "0";
    public long g_CatLevelUpValue = 10L;
    /// <summary>
    /// Written to PlayerPrefs in Start only when no saved value exists yet; changing these fields
    /// later does not touch an existing save.
    /// </summary>
    public long g_CatDefaultHairBall_Click = 11, g_CatDefaultHairBall_Auto = 13;
    public string g_CatName = "猫咪";
    public string[] g_CatStatusMessages = new string[3];

    [Header("基础物体")]
    [SerializeField]
    private ThinkBubble m_ThinkBubble;
    private int m_CatLevel = 1;
    public Sprite[] m_CatHairBallSprites = new Sprite[2];

    [Range(1, 9)]
    [SerializeField]
    private int m_CatRandomHairBallScale = 7;

    public int g_CatLevel 
    {
        get 
        {
            return m_CatLevel;
        }
        set 
        {
            OnCatControllerLevelChange(value);
        }
    }

    private void Awake()
    {
        Instance = this;
        // Keeps the text before the first '(', so an instantiated "Cat03(Clone)" becomes "Cat03"
        // and the PlayerPrefs keys built from the name match across spawns.
        gameObject.name = gameObject.name.Split('(')[0];
    }

    private void Start()
    {
        // Replaces the serialized bubble with a new instance parented to the head transform, so
        // the bubble follows the head animation.
        m_ThinkBubble = Instantiate(LevelManager.Instance.g_CatThinkBubblePrefab, m_CatAnimatorClass.m_HeadAnimTransform).GetComponent<ThinkBubble>();
        m_ThisCircleCollider.radius = LevelManager.Instance.g_GlobalCatColliderScaleValue;
        m_DefaultCatScale = transform.localScale;

        if (!PlayerPrefs.HasKey("CATCURRENTHAIRBALL_CLICK#" + gameObject.name))
            PlayerPrefs.SetString("CATCURRENTHAIRBALL_CLICK#" + gameObject.name, g_CatDefaultHairBall_Click.ToString());
        if (!PlayerPrefs.HasKey("CATCURRENTHAIRBALL_AUTO#" + gameObject.name))
            PlayerPrefs.SetString("CATCURRENTHAIRBALL_AUTO#" + gameObject.name, g_CatDefaultHairBall_Auto.ToString());

        float temp_RandomCatShowBubbleTime = LevelManager.Instance.g_RandomCatShowBubbleTime;
        float temp_CatInvokeTime = LevelManager.Instance.g_InvokeTimerCatFunctionTime;

        // Every g_RandomCatShowBubbleTime seconds (60 by default) the bubble rolls for a chance to
        // appear; see ShowCatThinkBubble.
        InvokeRepeating("ShowCatThinkBubble", temp_RandomCatShowBubbleTime, temp_RandomCatShowBubbleTime);
        InvokeRepeating("InvokeCatTimerFunctions", temp_CatInvokeTime, temp_CatInvokeTime);
        InvokeRepeating("RandomTimeCreateHairBalls", 30, 30);
    }

    /// <summary>
    /// Every 30 seconds, for each of the 15 slots with a saved CATDATA key, drops automatic hair
    /// balls at Vector3.zero using that slot's first sprite; each such index must exist in
    /// AssetManager's controller array.
    /// </summary>
    private void RandomTimeCreateHairBalls()
    {
        for (int _i = 0; _i < 15; _i++)
        {
            if (PlayerPrefs.HasKey("CATDATA#" + _i.ToString("D2")))
            {
                // The bound is drawn again on each pass. Range(2, 4) yields 2 or 3, so passes 0
                // and 1 always run and pass 2 runs only on a draw of 3, giving two or three balls
                // per slot.
                for (int _k = 0; _k < UnityEngine.Random.Range(2, 4); _k++)
                    LevelManager.Instance.RandomCreateHairBalls(LevelManager.Instance.g_HairBallSingleAddValue_Auto,
                        AssetManager.Instance.g_CatControllersClass[_i].m_CatHairBallSprites[0], Vector3.zero, UnityEngine.Random.Range(-1.6f, 1.6f), UnityEngine.Random.Range(4f, 8f), 1);
            }
        }
    }

    private void OnCatControllerLevelChange(int _currentLevel) 
    {
        m_CatLevel = _currentLevel;
        UnityEngine.Debug.Log("猫咪等级：" + _currentLevel);
    }

    public void InvokeCatTimerFunctions() 
    {
        LevelManager.Play2DAudioClips(AssetManager.Instance.g_AudioClips[1], 1f);
    }

    public void ShowCatThinkBubble()
    {
        float temp_ShowValue = UnityEngine.Random.Range(0f, 100f);
        // With the multiplier at its default 1 the threshold is 95, about a 5% chance per roll; a
        // multiplier of 2 lowers it to 90, about 10%.
        if (temp_ShowValue >= 100 - 5 * PlayerPrefs.GetFloat("BUILDMULTIPLE#goods12", 1f))
        {
            LevelManager.Play2DAudioClips(m_CatCallAudioClip, 1);
            m_ThinkBubble.m_BubbleShowTime = 30;
            m_ThinkBubble.gameObject.SetActive(true);
        }
    }

    public void OnMouseDown()
    {
        if (EventSystem.current.IsPointerOverGameObject())
            return;

        // Divided on press; the release restores the default scale, over UI or not.
        transform.localScale /= LevelManager.Instance.g_ClickCatScaleValue;
    }

    public void OnMouseUp()
    {
        transform.localScale = m_DefaultCatScale;

        if (EventSystem.current.IsPointerOverGameObject())
            return;

        // The click only counts when the release ray still hits this cat, so dragging off it
        // cancels the spawn.
        if (LevelManager.CameraTouchRayObject() != gameObject)
            return;

        PlayerPrefs.SetInt("COUNT#ClickCatNumber", PlayerPrefs.GetInt("COUNT#ClickCatNumber", 0) + 1);

        Vector3 temp_ClickTouchPosition = LevelManager.Instance.GetCurrentMousePosition();
        // Integer Range excludes 11, giving 0 to 10; with the default threshold 7, values 7 to 10
        // pick the second sprite, a 4 in 11 chance.
        int temp_RandomScaleValue = UnityEngine.Random.Range(0, 11);
        Sprite temp_CreateHairBallSprite;
        if (temp_RandomScaleValue >= m_CatRandomHairBallScale)
            temp_CreateHairBallSprite = m_CatHairBallSprites[1];
        else
            temp_CreateHairBallSprite = m_CatHairBallSprites[0];

        // The bound is re-drawn on each pass: passes 0 and 1 always run, pass 2 needs a draw of 3
        // or 4 and pass 3 a draw of 4, so two to four balls spawn at the touch point.
        for (int _i = 0; _i < UnityEngine.Random.Range(2, 5); _i++)
            LevelManager.Instance.RandomCreateHairBalls(LevelManager.Instance.g_HairBallSingleAddValue_Click, temp_CreateHairBallSprite, temp_ClickTouchPosition, UnityEngine.Random.Range(-1.7f, 1.7f), UnityEngine.Random.Range(3f, 6.6f), 0);
    }
}
