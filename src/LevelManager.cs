/*
 * Runs the main scene: it keeps the saved hair-ball total, turns clicks or touches outside the UI
 * into hair-ball pickups, and spawns hair balls for taps, offline time and bubbles through
 * RandomCreateHairBalls. Persistent state lives in PlayerPrefs under string keys such as CATDATA#,
 * BUILDDATA#, BUILDMULTIPLE# and COUNT#, and other scripts reach these helpers through the static
 * Instance set in Awake. Start loads the total, spawns the current cat and schedules timers by
 * method name, so renaming those methods stops them without an error. Spawning is rationed by
 * g_CurrentAllowCreateHairBallCount, which is refilled each minute or by the fish buff.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using TJ;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class LevelManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; the static helpers below dereference it, so they must not run before this
    /// Awake.
    /// </summary>
    public static LevelManager Instance;
    [Header("全局Objects")]
    public HairBall g_HairBallObject;
    public Camera g_MainCamera;
    public Transform g_HairBallObjectPool;
    public GameObject g_BottomMenuPanelObject;
    public GameObject g_NewBuildPanelObject;
    public GameObject g_RightTopPanelObject;
    public GameObject g_CatThinkBubblePrefab;

    [Header("辅助Objects")]
    [SerializeField]
    private Animator m_HairBallBoxAnimator;
    [SerializeField]
    private Text m_HairBallCountText;
    [SerializeField]
    private Transform m_AudioPoolTransform;
    [SerializeField]
    private GameObject m_CleanStarEffectObject;
    [SerializeField]
    private GameObject m_FishBuffEffectObject;
    [SerializeField]
    private GameObject m_FishStarEffectObject;
    public Vector3 g_HairBallBoxPosition;
    /// <summary>
    /// Backing value for g_HairBallCount; Start writes it directly, so loading the saved total
    /// skips the save, animation and sound that the setter triggers.
    /// </summary>
    private long m_HairBallCount;
    /// <summary>
    /// True for 30 s after the fish buff button is pressed; RandomCreateHairBalls applies three
    /// extra multipliers while it is set.
    /// </summary>
    private bool m_IsFishEffectTime;
    private long m_TempHairBallCount;

    [Header("全局配置")]
    [Header("猫咪动画的时间")]
    public float g_CatAnimatorFlagChangeTime = 15f;
    public float g_GlobalCatColliderScaleValue = 2.6f;
    public float g_ClickCatScaleValue = 1.03f;

    /// <summary>
    /// Spawn allowance: each flag-0 hair ball uses one, and while it is zero or less
    /// RandomCreateHairBalls spawns nothing.
    /// </summary>
    public int g_CurrentAllowCreateHairBallCount = 200;
    public int g_MinuteUpdateAllowCreateHairBallCount = 200;
    public int g_AllowCreateHairBallMaxCount = 600;
    public int g_BuildingMakeWaitTime = 30;
    public int g_BuildUpdateMaxLevel = 10;
    public int g_CatUpdateMaxLevel = 300;
    public int g_GetHairBallSingleMaxCount = 20;
    public int g_Audio2DPoolMaxCount = 10;
    public int g_RandomCatShowBubbleTime = 60;
    public int g_InvokeTimerCatFunctionTime = 20;
    /// <summary>
    /// Inspector values here are replaced 0.5 s after Start by UpdateCurrentHairBallSingleAddValue.
    /// </summary>
    public long g_HairBallSingleAddValue_Click = 10000L;
    public long g_HairBallSingleAddValue_Auto = 10000L;
    public float g_HairBallMaxDownValue = 2f;
    public float g_HairBallMinDownValue = 1f;
    public float g_GetHairBallCheckRadius = 1.2f;
    public int g_HairBallObjectPoolMaxValue = 100;
    public int g_HairBallAutoClearMaxValue = 15;
    public string[] g_HairBallRandomValueGroup = new string[290];
    [Header("猫咪动作配置")]
    public float g_CatMoodAnimLifeTime = 10f;

    /// <summary>
    /// Assigning goes through OnLevelHairBallCountChange, so each change is clamped, saved and
    /// announced; reading returns the stored value.
    /// </summary>
    public long g_HairBallCount
    {
        get
        {
            return this.m_HairBallCount;
        }
        set
        {
            this.OnLevelHairBallCountChange(value, this.m_HairBallCount);
        }
    }

    /// <summary>
    /// A negative total is stored as 0, so setting -50 saves "0". The total is saved as text under
    /// CurrentHairBallCount before the box animator and clip 1 at half volume are triggered.
    /// </summary>
    private void OnLevelHairBallCountChange(long newCount, long oldCount)
    {
        UnityEngine.Debug.LogWarning("毛球数量更新：" + newCount.ToString() + " 上次：" + oldCount.ToString());
        this.m_HairBallCount = newCount;
        if (newCount < 0L)
        {
            this.m_HairBallCount = 0L;
        }
        PlayerPrefs.SetString("CurrentHairBallCount", this.m_HairBallCount.ToString());
        this.m_HairBallBoxAnimator.Play(0);
        LevelManager.Play2DAudioClips(AssetManager.Instance.g_AudioClips[1], 0.5f);
    }

    private void Awake()
    {
        LevelManager.Instance = this;
    }

    /// <summary>
    /// The offline hair balls are deferred to 1 s, after the 0.5 s recalculation of
    /// g_HairBallSingleAddValue_Auto, so they use the value built from the saved cats.
    /// </summary>
    private void Start()
    {
        base.StartCoroutine(this.StartAnimation());
        this.m_HairBallCount = long.Parse(PlayerPrefs.GetString("CurrentHairBallCount", "0"));
        this.m_TempHairBallCount = this.m_HairBallCount;
        // Each minute adds spawn allowance, the cat menu refreshes from 1 s and then each minute,
        // and the fish buff object is shown again every 10 minutes.
        base.InvokeRepeating("UpdateAllowCreateHairBallCount", 60f, 60f);
        base.InvokeRepeating("UpdateCurrentNewImage_Cat", 1f, 60f);
        base.InvokeRepeating("UpdateInvokeFishBuffEffect", 600f, 600f);
        this.ChangeCurrentUseCat(PlayerPrefs.GetString("CurrentUseCatName", "00"));
        base.Invoke("UpdateCurrentHairBallSingleAddValue", 0.5f);
        base.Invoke("CheckLastQuitGameFunction", 1f);   // 这里直接调用的话头猫会有问题 

        base.StartCoroutine(IEnumerator_ShowUpAutoRefreshBanner());
    }
    /// <summary>
    /// Calls TJADHelp.ShowUpBanner every 30 s for as long as the coroutine runs; the first call
    /// comes 30 s after Start.
    /// </summary>
    IEnumerator IEnumerator_ShowUpAutoRefreshBanner()
    {
        while (true)
        {
            yield return new WaitForSeconds(30);
            TJADHelp.ShowUpBanner();
            //更新下banner
        }
    }

    private void OnApplicationQuit()
    {
        // Written in the same fixed format that CheckLastQuitGameFunction parses on the next
        // launch.
        PlayerPrefs.SetString("LastQuitGameTime", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
    }

    private void UpdateInvokeFishBuffEffect()
    {
        this.m_FishBuffEffectObject.SetActive(true);
    }

    private void CheckLastQuitGameFunction()
    {
        // One round per whole minute since the saved quit time, clamped to 0 to 10: 3.7 minutes
        // gives 3 rounds, a saved time in the future gives 0. The time is rewritten at once, so
        // the next launch measures from this start if OnApplicationQuit does not run.
        DateTime lastQuitTime = DateTime.Parse(PlayerPrefs.GetString("LastQuitGameTime", "2000-01-01 12:00:00"));
        DateTime now = DateTime.Now;
        PlayerPrefs.SetString("LastQuitGameTime", now.ToString("yyyy-MM-dd HH:mm:ss"));
        int rounds = (int)Mathf.Clamp((float)(now - lastQuitTime).TotalMinutes, 0f, 10f);
        base.StartCoroutine(this.CreateLastQuitGameHairBalls(rounds));
    }

    /// <summary>
    /// Each round, every cat with a record from CATDATA#00 to CATDATA#14 drops two or three auto
    /// hair balls worth g_HairBallSingleAddValue_Auto, and the next round follows 2 s later. Flag 1
    /// places them at the screen sides, so the zero position and the forces go unused, and they do
    /// not reduce the allowance, though none spawn while it is zero.
    /// </summary>
    private IEnumerator CreateLastQuitGameHairBalls(int count)
    {
        for (int i = 0; i < count; i++)
        {
            for (int j = 0; j < 15; j++)
            {
                if (PlayerPrefs.HasKey("CATDATA#" + j.ToString("D2")))
                {
                    for (int k = 0; k < UnityEngine.Random.Range(2, 4); k++)
                    {
                        LevelManager.Instance.RandomCreateHairBalls(LevelManager.Instance.g_HairBallSingleAddValue_Auto, AssetManager.Instance.g_CatControllersClass[j].m_CatHairBallSprites[0], Vector3.zero, UnityEngine.Random.Range(-1.6f, 1.6f), UnityEngine.Random.Range(4f, 8f), 1);
                    }
                }
            }
            yield return new WaitForSeconds(2f);
        }
        yield break;
    }

    /// <summary>
    /// The click value is the sum of the saved per-cat values for indices 00 to 15, multiplied in
    /// turn by building multipliers goods02, goods09 and goods14, truncating after each step: 1000
    /// × 1.5 × 2 × 1 gives 1500, then 3000, then 3000. The auto value is built the same way with
    /// goods01, goods10 and goods13. A missing key counts as 0, a missing multiplier as 1, and a
    /// fraction in the saved text is dropped by the long cast.
    /// </summary>
    public void UpdateCurrentHairBallSingleAddValue()
    {
        long total = 0L;
        for (int i = 0; i <= 15; i++)
        {
            total += (long)decimal.Parse(PlayerPrefs.GetString("CATCURRENTHAIRBALL_CLICK#" + i.ToString("D2"), "0"));
        }
        this.g_HairBallSingleAddValue_Click = total;
        this.g_HairBallSingleAddValue_Click = (long)(this.g_HairBallSingleAddValue_Click * PlayerPrefs.GetFloat("BUILDMULTIPLE#goods02", 1f));
        this.g_HairBallSingleAddValue_Click = (long)(this.g_HairBallSingleAddValue_Click * PlayerPrefs.GetFloat("BUILDMULTIPLE#goods09", 1f));
        this.g_HairBallSingleAddValue_Click = (long)(this.g_HairBallSingleAddValue_Click * PlayerPrefs.GetFloat("BUILDMULTIPLE#goods14", 1f));
        total = 0L;
        for (int j = 0; j <= 15; j++)
        {
            total += (long)decimal.Parse(PlayerPrefs.GetString("CATCURRENTHAIRBALL_AUTO#" + j.ToString("D2"), "0"));
        }
        this.g_HairBallSingleAddValue_Auto = total;
        this.g_HairBallSingleAddValue_Auto = (long)(this.g_HairBallSingleAddValue_Auto * PlayerPrefs.GetFloat("BUILDMULTIPLE#goods01", 1f));
        this.g_HairBallSingleAddValue_Auto = (long)(this.g_HairBallSingleAddValue_Auto * PlayerPrefs.GetFloat("BUILDMULTIPLE#goods10", 1f));
        this.g_HairBallSingleAddValue_Auto = (long)(this.g_HairBallSingleAddValue_Auto * PlayerPrefs.GetFloat("BUILDMULTIPLE#goods13", 1f));
    }

    private void UpdateCurrentNewImage_Cat()
    {
        FunctionPanel_Cat.Instance.UpdateAllCatMenuItems();
    }

    /// <summary>
    /// Adds the per-minute amount up to the maximum: 500 + 200 with a cap of 600 adds only 100. An
    /// allowance already above the cap is brought down to it.
    /// </summary>
    private void UpdateAllowCreateHairBallCount()
    {
        if (this.g_CurrentAllowCreateHairBallCount + this.g_MinuteUpdateAllowCreateHairBallCount > this.g_AllowCreateHairBallMaxCount)
        {
            this.g_CurrentAllowCreateHairBallCount += this.g_AllowCreateHairBallMaxCount - this.g_CurrentAllowCreateHairBallCount;
        }
        else
        {
            this.g_CurrentAllowCreateHairBallCount += this.g_MinuteUpdateAllowCreateHairBallCount;
        }
    }

    /// <summary>
    /// Zooms the orthographic camera from size 2 to 5 in steps of 0.05, one step per frame, so it
    /// takes about 60 frames at any frame rate.
    /// </summary>
    private IEnumerator StartAnimation()
    {
        this.g_MainCamera.orthographicSize = 2f;
        while (this.g_MainCamera.orthographicSize < 5f)
        {
            this.g_MainCamera.orthographicSize += 0.05f;
            yield return null;
        }
        yield break;
    }

    private void Update()
    {
        if (UnityEngine.Input.GetKeyDown(KeyCode.Escape))
        {
            TJApp.Quit();
        }
        // "N0" gives a whole number with group separators, so 1234567 shows as "1,234,567".
        this.m_HairBallCountText.text = this.m_HairBallCount.ToString("N0");
        // Input over any UI element is ignored, so pressing a button does not also collect the
        // hair balls under it.
        if (LevelManager.IsCurrentPointerOverUIObject())
        {
            return;
        }
        // The editor collects on single mouse clicks; on devices the first touch collects on both
        // Began and Moved, so dragging a finger sweeps up balls along its path.
        if (Application.isEditor)
        {
            if (UnityEngine.Input.GetMouseButtonDown(0))
            {
                this.TryClearHairBallForPosition(this.GetCurrentMousePosition());
            }
        }
        else
        {
            if (UnityEngine.Input.touchCount <= 0)
            {
                return;
            }
            if (UnityEngine.Input.GetTouch(0).phase == TouchPhase.Began || UnityEngine.Input.GetTouch(0).phase == TouchPhase.Moved)
            {
                this.TryClearHairBallForPosition(this.GetCurrentMousePosition());
            }
        }
    }

    /// <summary>
    /// Flag 0 is a player spawn that uses one allowance and starts at position with the given
    /// impulse. Flag 1 is an auto spawn that enters from the left or right edge. Clip 2 plays
    /// before the allowance check, so it also sounds when nothing spawns.
    /// </summary>
    public void RandomCreateHairBalls(long hairball, Sprite sprite, Vector3 position, float forceX, float forceY, int flag = 0)
    {
        LevelManager.Play2DAudioClips(AssetManager.Instance.g_AudioClips[2], 1f);
        if (LevelManager.Instance.g_CurrentAllowCreateHairBallCount <= 0)
        {
            return;
        }
        if (flag == 0)
        {
            LevelManager.Instance.g_CurrentAllowCreateHairBallCount--;
        }
        // Hair balls that use the first shared sprite are scaled by the goods11 multiplier.
        if (sprite == AssetManager.Instance.g_CatHairBallSprites[0])
        {
            hairball = (long)(hairball * PlayerPrefs.GetFloat("BUILDMULTIPLE#goods11", 1f));
        }
        // Lifetime statistics: every spawn adds to HairBallMaxNumber, and flags 0 and 1 also add
        // to their own counters.
        PlayerPrefs.SetInt("COUNT#HairBallMaxNumber", PlayerPrefs.GetInt("COUNT#HairBallMaxNumber", 0) + 1);
        if (flag == 0)
        {
            PlayerPrefs.SetInt("COUNT#ClickHairBallNumber", PlayerPrefs.GetInt("COUNT#ClickHairBallNumber", 0) + 1);
        }
        if (flag == 1)
        {
            PlayerPrefs.SetInt("COUNT#AutoHairBallNumber", PlayerPrefs.GetInt("COUNT#AutoHairBallNumber", 0) + 1);
        }
        // During the fish buff the value passes through three more multipliers, each truncated:
        // 100 × 1.5 × 1.5 × 1 gives 150, then 225, then 225.
        if (this.m_IsFishEffectTime)
        {
            hairball = (long)(hairball * PlayerPrefs.GetFloat("BUILDMULTIPLE#goods04", 1f));
            hairball = (long)(hairball * PlayerPrefs.GetFloat("BUILDMULTIPLE#goods07", 1f));
            hairball = (long)(hairball * PlayerPrefs.GetFloat("BUILDMULTIPLE#goods15", 1f));
        }
        HairBall newHairBall = UnityEngine.Object.Instantiate(LevelManager.Instance.g_HairBallObject.gameObject, LevelManager.Instance.g_HairBallObjectPool).GetComponent<HairBall>();
        newHairBall.m_ThisHairBallValue = hairball;
        newHairBall.m_BallSpriteRenderer.sprite = sprite;
        if (flag == 0)
        {
            newHairBall.transform.position = position;
            newHairBall.m_ThisRigidbody2D.AddForce(new Vector2(forceX, forceY), ForceMode2D.Impulse);
        }
        else if (flag == 1)
        {
            newHairBall.m_IsAutoHairBall = true;
            // Auto balls start at x = -3.2 or 3.2 with Y frozen and receive a sideways impulse of
            // 1 to 4 toward the middle.
            newHairBall.m_ThisRigidbody2D.constraints = RigidbodyConstraints2D.FreezePositionY;
            float sideForce = UnityEngine.Random.Range(1f, 4f);
            switch (UnityEngine.Random.Range(0, 2))
            {
                case 0:
                    newHairBall.transform.position = new Vector3(-3.2f, UnityEngine.Random.Range(-1.2f, -2.2f), 0f);
                    newHairBall.m_ThisRigidbody2D.AddForce(new Vector2(sideForce, 0f), ForceMode2D.Impulse);
                    break;
                case 1:
                    newHairBall.transform.position = new Vector3(3.2f, UnityEngine.Random.Range(-1.2f, -2.2f), 0f);
                    newHairBall.m_ThisRigidbody2D.AddForce(new Vector2(-sideForce, 0f), ForceMode2D.Impulse);
                    break;
            }
            newHairBall.ReadyStopAutoHairBallDown();
        }
        // Once the pool holds g_HairBallObjectPoolMaxValue children, g_HairBallAutoClearMaxValue
        // calls to GetCurrentHairBall(true) go to children picked at random from the first
        // g_HairBallAutoClearMaxValue.
        if (LevelManager.Instance.g_HairBallObjectPool.childCount >= LevelManager.Instance.g_HairBallObjectPoolMaxValue)
        {
            for (int i = 0; i < LevelManager.Instance.g_HairBallAutoClearMaxValue; i++)
            {
                LevelManager.Instance.g_HairBallObjectPool.GetChild(UnityEngine.Random.Range(0, LevelManager.Instance.g_HairBallAutoClearMaxValue)).GetComponent<HairBall>().GetCurrentHairBall(true);
            }
        }
    }

    /// <summary>
    /// Finds colliders in layer mask 512 within g_GetHairBallCheckRadius of the world point and
    /// collects at most g_GetHairBallSingleMaxCount of them per call; each hit is expected to carry
    /// a HairBall component.
    /// </summary>
    public void TryClearHairBallForPosition(Vector2 position)
    {
        Collider2D[] colliders = Physics2D.OverlapCircleAll(position, this.g_GetHairBallCheckRadius, 512);
        for (int i = 0; i < colliders.Length; i++)
        {
            if (i >= this.g_GetHairBallSingleMaxCount)
            {
                break;
            }
            colliders[i].gameObject.GetComponent<HairBall>().GetCurrentHairBall(false);
        }
    }

    /// <summary>
    /// Shows the clean star effect when the pool holds one child or none.
    /// </summary>
    public void CheckCleanPanelStarEffect()
    {
        if (this.g_HairBallObjectPool.childCount <= 1)
        {
            this.m_CleanStarEffectObject.SetActive(true);
        }
    }

    /// <summary>
    /// Converts Input.mousePosition to a world point; with an orthographic camera the z of 0 does
    /// not change x or y.
    /// </summary>
    public Vector2 GetCurrentMousePosition()
    {
        return this.g_MainCamera.ScreenToWorldPoint(new Vector3(UnityEngine.Input.mousePosition.x, UnityEngine.Input.mousePosition.y, 0f));
    }

    /// <summary>
    /// Fills the allowance to its maximum, hides the UI object that EventSystem reports as
    /// selected, and starts a 30 s fish buff. A press during the buff cancels the pending end, so
    /// the 30 s start again.
    /// </summary>
    public void OnFishBuffEffectButtonClick()
    {
        GameObject buttonObject = EventSystem.current.currentSelectedGameObject;
        this.g_CurrentAllowCreateHairBallCount = this.g_AllowCreateHairBallMaxCount;
        LevelManager.Play2DAudioClips(AssetManager.Instance.g_AudioClips[3], 1f);
        buttonObject.SetActive(false);
        this.m_FishStarEffectObject.SetActive(true);
        this.m_IsFishEffectTime = true;
        base.CancelInvoke("FishEffectTimeOver");
        base.Invoke("FishEffectTimeOver", 30f);
    }

    private void FishEffectTimeOver()
    {
        this.m_IsFishEffectTime = false;
        this.m_FishStarEffectObject.SetActive(false);
    }

    /// <summary>
    /// Only names known to g_GameDiarys are stored; the saved array is copied into one a slot
    /// longer with the new name last, and the return value tells whether it was saved.
    /// </summary>
    public bool AddNewGameDiary(string diaryname)
    {
        if (!AssetManager.Instance.g_GameDiarys.ContainsKey(diaryname))
        {
            return false;
        }
        string[] gameDiarys = PlayerPrefsX.GetStringArray("GameDiarys");
        string[] newGameDiarys = new string[gameDiarys.Length + 1];
        for (int i = 0; i < newGameDiarys.Length - 1; i++)
        {
            newGameDiarys[i] = gameDiarys[i];
        }
        newGameDiarys[newGameDiarys.Length - 1] = diaryname;
        PlayerPrefsX.SetStringArray("GameDiarys", newGameDiarys);
        return true;
    }

    /// <summary>
    /// A build counts as owned when AssetManager knows it and it has a BUILDDATA# record; "error"
    /// is the marker for a missing record.
    /// </summary>
    public bool CheckBuildIsOwnered(string buildname)
    {
        if (!AssetManager.Instance.g_BuildControllers.ContainsKey(buildname))
        {
            return false;
        }
        if (PlayerPrefs.GetString("BUILDDATA#" + buildname, "error") == "error")
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Returns the saved number for an owned build and 0 otherwise; int.Parse throws if the saved
    /// text is not an integer.
    /// </summary>
    public int TryGetBuildNumber(string buildname)
    {
        if (!AssetManager.Instance.g_BuildControllers.ContainsKey(buildname))
        {
            return 0;
        }
        if (PlayerPrefs.GetString("BUILDDATA#" + buildname, "error") == "error")
        {
            return 0;
        }
        return int.Parse(PlayerPrefs.GetString("BUILDDATA#" + buildname, "1"));
    }

    /// <summary>
    /// Counts the saved CATDATA# records for indices 00 to 14.
    /// </summary>
    public int GetUnlockedCatCount()
    {
        int count = 0;
        for (int i = 0; i < 15; i++)
        {
            if (PlayerPrefs.HasKey("CATDATA#" + i.ToString("D2")))
            {
                count++;
            }
        }
        return count;
    }

    /// <summary>
    /// Same test as CheckCatIsUnlock: a cat known to AssetManager that has a CATDATA# record.
    /// </summary>
    public bool CheckCatIsOwnered(string catname)
    {
        if (!AssetManager.Instance.g_CatControllers.ContainsKey(catname))
        {
            return false;
        }
        if (PlayerPrefs.GetString("CATDATA#" + catname, "error") == "error")
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// The level is stored as text under CATDATA# plus the cat name; unknown or locked cats give 0.
    /// </summary>
    public int TryGetCatLevel(string catname)
    {
        if (!AssetManager.Instance.g_CatControllers.ContainsKey(catname))
        {
            return 0;
        }
        if (PlayerPrefs.GetString("CATDATA#" + catname, "error") == "error")
        {
            return 0;
        }
        return int.Parse(PlayerPrefs.GetString("CATDATA#" + catname, "1"));
    }

    public bool CheckCatIsUnlock(string catname)
    {
        if (!AssetManager.Instance.g_CatControllers.ContainsKey(catname))
        {
            return false;
        }
        if (PlayerPrefs.GetString("CATDATA#" + catname, "error") == "error")
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Returns "error" when no cat has been chosen yet.
    /// </summary>
    public string GetCurrentUseCatPrefsName()
    {
        return PlayerPrefs.GetString("CurrentUseCatName", "error");
    }

    /// <summary>
    /// Stores level "1" for the cat and switches to it; this record is what lets
    /// ChangeCurrentUseCat accept the name.
    /// </summary>
    public bool UnlockCatData(string catname, int defaultLevel = 1)
    {
        if (!AssetManager.Instance.g_CatControllers.ContainsKey(catname))
        {
            return false;
        }
        PlayerPrefs.SetString("CATDATA#" + catname, "1");
        this.ChangeCurrentUseCat(catname);
        UnityEngine.Debug.LogWarning("新的猫咪已经解锁使用：" + catname);
        return true;
    }

    /// <summary>
    /// Replaces the scene's cat: the old CatController object is destroyed, the prefab for catname
    /// is spawned at a fixed spot with its saved level, and the choice is saved for the next Start.
    /// An unknown name or one without a CATDATA# record returns false and leaves the current cat in
    /// place.
    /// </summary>
    public bool ChangeCurrentUseCat(string catname)
    {
        if (!AssetManager.Instance.g_CatControllers.ContainsKey(catname))
        {
            return false;
        }
        if (PlayerPrefs.GetString("CATDATA#" + catname, "error") == "error")
        {
            return false;
        }
        if (CatController.Instance)
        {
            UnityEngine.Object.Destroy(CatController.Instance.gameObject);
        }
        CatController cat = UnityEngine.Object.Instantiate(AssetManager.Instance.g_CatControllers[catname]).GetComponent<CatController>();
        cat.transform.position = new Vector3(0.04f, -0.03f, 0f);
        cat.g_CatLevel = int.Parse(PlayerPrefs.GetString("CATDATA#" + catname, "1"));
        PlayerPrefs.SetString("CurrentUseCatName", catname);
        UnityEngine.Debug.LogWarning("已经更换当前猫咪：" + catname);
        return true;
    }

    /// <summary>
    /// Plays a clip as a non-spatial sound on a temporary child of m_AudioPoolTransform, which is
    /// destroyed after the clip's length. Returns null without playing for a null clip or when the
    /// pool holds more than g_Audio2DPoolMaxCount children, so with a limit of 10 up to 11 sounds
    /// can overlap.
    /// </summary>
    public static AudioSource Play2DAudioClips(AudioClip Clip, float volume = 1f)
    {
        if (Clip == null)
        {
            return null;
        }
        Transform audioPoolTransform = LevelManager.Instance.m_AudioPoolTransform;
        if (audioPoolTransform.childCount > LevelManager.Instance.g_Audio2DPoolMaxCount)
        {
            return null;
        }
        GameObject gameObject = new GameObject(Clip.name);
        gameObject.transform.parent = audioPoolTransform;
        gameObject.transform.position = Vector3.zero;
        AudioSource audioSource = gameObject.AddComponent<AudioSource>();
        audioSource.clip = Clip;
        audioSource.volume = volume;
        audioSource.spatialBlend = 0f;
        audioSource.Play();
        UnityEngine.Object.Destroy(gameObject, Clip.length);
        return audioSource;
    }

    /// <summary>
    /// A raycast with zero direction acts as a point test under the pointer; returns the hit
    /// collider's object or null.
    /// </summary>
    public static GameObject CameraTouchRayObject()
    {
        RaycastHit2D raycastHit2D = Physics2D.Raycast(UnityEngine.Camera.main.ScreenToWorldPoint(UnityEngine.Input.mousePosition), Vector2.zero);
        if (raycastHit2D.collider != null)
        {
            return raycastHit2D.collider.gameObject;
        }
        return null;
    }

    /// <summary>
    /// True when any EventSystem raycaster reports a hit at the screen point, whatever the element.
    /// </summary>
    public static bool IsPointerOverUIObject(Vector2 screenPosition)
    {
        PointerEventData eventData = new PointerEventData(EventSystem.current);
        eventData.position = new Vector2(screenPosition.x, screenPosition.y);

        var raycastResults = new List<RaycastResult>();
        EventSystem.current.RaycastAll(eventData, raycastResults);

        return raycastResults.Count > 0;
    }

    /// <summary>
    /// The editor tests the mouse; on devices no touch means not over the UI, and otherwise the
    /// first touch is tested.
    /// </summary>
    public static bool IsCurrentPointerOverUIObject()
    {
        Vector2 position;
        if (Application.isEditor)
        {
            position = UnityEngine.Input.mousePosition;
        }
        else
        {
            if (UnityEngine.Input.touchCount <= 0)
            {
                return false;
            }
            position = UnityEngine.Input.GetTouch(0).position;
        }
        return IsPointerOverUIObject(position);
    }
}
