/*
 * Carries one hair ball from launch to collection. After its rigidbody launch it is slowed to a
 * horizontal roll, loses its physics and gets a curved path to the hair-ball box. Once collected
 * it follows that path, adds to the saved counters and LevelManager's total, and destroys itself.
 * Steps chain through Invoke: ReadyStopAutoHairBallDown, ReadyStopHairBallDown,
 * StopHairBallDownFunction, then LandHairBall.
 */
using UnityEngine;

public class HairBall : MonoBehaviour
{
    public SpriteRenderer m_BallSpriteRenderer;
    public Rigidbody2D m_ThisRigidbody2D;
    public CircleCollider2D m_Collider2D;
    public long m_ThisHairBallValue;
    public bool m_IsAutoHairBall;

    [SerializeField]
    private float m_GetHairBallLerpSpeed, m_GetHairBallFlagTime;
    private Vector2 m_HairBallBoxPosition;
    private Vector3[] m_HairBallBackPositions;
    private Vector2 m_StartVelocity;
    private int m_GetHairBallFlag;
    private Vector2 m_TempBallPosition;
    private bool m_IsAutoGetHairBall;
    private int m_BackMoveFlag;
    /// <summary>
    /// 0 means no spin, 1 adds positive z degrees (start x velocity below zero), and 2 adds
    /// negative z degrees (above zero); a zero x velocity leaves it unchanged.
    /// </summary>
    private int m_RotationFlag;

    private Vector3 clickAngle_Right = Vector3.forward * 500;
    private Vector3 autoAngle_Right = Vector3.forward * 700;
    private Vector3 clickAngle_Left = Vector3.back * 500;
    private Vector3 autoAngle_Left = Vector3.back * 700;

    private void Start()
    {
        this.transform.Rotate(0, 0, Random.Range(0,360f));
        if (m_ThisRigidbody2D != null)
        {
            m_StartVelocity = m_ThisRigidbody2D.velocity;
        }
        m_HairBallBoxPosition = LevelManager.Instance.g_HairBallBoxPosition;
        m_GetHairBallLerpSpeed += Random.Range(-1f, +1f);
        // For its first half second the ball is not found by anything that looks it up by the
        // "HairBall" tag.
        Invoke("ChangeThisObjectTag", 0.5f);
    }

    private void ChangeThisObjectTag()
    {
        gameObject.tag = "HairBall";
    }

    public void ReadyStopHairBallDown()
    {
        float temp_DownTimer = Random.Range(LevelManager.Instance.g_HairBallMinDownValue, LevelManager.Instance.g_HairBallMaxDownValue);
        Invoke("StopHairBallDownFunction", temp_DownTimer);
    }

    public void ReadyStopAutoHairBallDown()
    {
        m_StartVelocity = m_ThisRigidbody2D.velocity;
        if (m_StartVelocity.x < 0)
            m_RotationFlag = 1;
        else if (m_StartVelocity.x > 0)
            m_RotationFlag = 2;

        Invoke("ReadyStopHairBallDown", 1f);
    }

    public void StopHairBallDownFunction()
    {
        if (!m_ThisRigidbody2D)
            return;

        //设置旋转参数
        if (m_StartVelocity.x < 0)
            m_RotationFlag = 1;
        else if (m_StartVelocity.x > 0)
            m_RotationFlag = 2;

        m_ThisRigidbody2D.constraints = RigidbodyConstraints2D.FreezePositionY;
        float temp_ForceDirectionX = 0f;
        // A zero x velocity counts as leftward and gets a -1 impulse.
        if (m_StartVelocity.x > 0)
            temp_ForceDirectionX = 1;
        else
            temp_ForceDirectionX = -1;

        m_ThisRigidbody2D.AddForce(new Vector2(temp_ForceDirectionX, 0), ForceMode2D.Impulse);
        Invoke("LandHairBall", 0.2f);
    }

    public void LandHairBall()
    {
        if (m_ThisRigidbody2D)
            Destroy(m_ThisRigidbody2D);

        m_RotationFlag = 0;

        // Control point worked through: ball at (4, 0), box at (0, 6) gives offset (4, -6), halved
        // to (2, -3), y raised to 0.5, and x set to 2 - 4 = -2, so (-2, 0.5).
        Vector3 temp_HalfPosition = (transform.position - (Vector3)m_HairBallBoxPosition) / 2;
        temp_HalfPosition.y += 3.5f;
        temp_HalfPosition.x -= (transform.position - (Vector3)m_HairBallBoxPosition).x;

        m_HairBallBackPositions = BezierUtils.GetBeizerList(transform.position, temp_HalfPosition, m_HairBallBoxPosition, 7);

        gameObject.layer = (int)LayerManager.E_Layer.Ignore_Detection_Layer;

        // Order grows with distance from local y 0, e.g. y -2.35 gives 235.
        m_BallSpriteRenderer.sortingOrder = (int)(Mathf.Abs(transform.localPosition.y) * 100);
    }

    public void GetCurrentHairBall(bool isAuto = false)
    {
        // Destroying the collider makes collection happen once; after it is gone, later calls
        // return early.
        if (!m_Collider2D)
            return;

        Destroy(m_Collider2D);
        m_IsAutoGetHairBall = isAuto;

        m_GetHairBallFlag = 1;
        m_BallSpriteRenderer.sortingOrder = 499;
    }

    private void ChangeCurrentBackMoveFlag() 
    {
        if (m_BackMoveFlag < m_HairBallBackPositions.Length-1)
        {
            m_BackMoveFlag++;
        }
    }

    private void Update()
    {
        if(m_RotationFlag == 1)
        {
            if (m_IsAutoHairBall)
                transform.eulerAngles += autoAngle_Right * Time.deltaTime;
            else
                transform.eulerAngles += clickAngle_Right * Time.deltaTime;
        }
        else if(m_RotationFlag == 2)
        {
            if (m_IsAutoHairBall)
                transform.eulerAngles += autoAngle_Left * Time.deltaTime;
            else
                transform.eulerAngles += clickAngle_Left * Time.deltaTime;
        }

        if (m_GetHairBallFlag > 0)
        {
            if(m_GetHairBallFlag == 1)
            {
                m_GetHairBallLerpSpeed += Time.deltaTime * 5f;
                // A ball collected before LandHairBall has no path yet, so it stays put while its
                // speed keeps rising, until landing builds one.
                if (m_HairBallBackPositions != null)
                {
                    // Within 1.8 units of the current waypoint the target moves on, stopping at
                    // the last entry.
                    if (Vector2.Distance(transform.position, m_HairBallBackPositions[m_BackMoveFlag]) <= 1.8f)
                        if (m_BackMoveFlag < m_HairBallBackPositions.Length - 1)
                            m_BackMoveFlag++;
                    // The lerp factor is speed × deltaTime, with speed rising 5 per second, so the
                    // ball closes in faster over time.
                    transform.position = Vector2.Lerp(transform.position, m_HairBallBackPositions[m_BackMoveFlag], m_GetHairBallLerpSpeed * Time.deltaTime);
                }
                if (Vector2.Distance(transform.position, m_HairBallBoxPosition) <= 0.5f)
                {
                    //收集小球
                    if (m_IsAutoGetHairBall == false)
                    {
                        PlayerPrefs.SetString("COUNT#ClickHairBallCreatNumber", (decimal.Parse(PlayerPrefs.GetString("COUNT#ClickHairBallCreatNumber", "0")) + m_ThisHairBallValue).ToString());
                        PlayerPrefs.SetString("COUNT#HairBallCreatNumber", (decimal.Parse(PlayerPrefs.GetString("COUNT#HairBallCreatNumber", "0")) + m_ThisHairBallValue).ToString());
                    }
                    else if (m_IsAutoGetHairBall == true)
                    {
                        PlayerPrefs.SetString("COUNT#HairBallCreatNumber", (decimal.Parse(PlayerPrefs.GetString("COUNT#HairBallCreatNumber", "0")) + m_ThisHairBallValue).ToString());
                    }

                    LevelManager.Instance.g_HairBallCount += m_ThisHairBallValue;

                    LevelManager.Instance.CheckCleanPanelStarEffect();
                    Destroy(this.gameObject);
                }
            }
        }
    }
}
