/*
 * Fills the statistics panel from PlayerPrefs each time it is enabled: the first-play date and the
 * days since it, then six counters formatted with group separators.
 */
using UnityEngine;
using UnityEngine.UI;

public class StatusPanel : MonoBehaviour
{
    [SerializeField]
    private Text m_StartGameTimeText;
    [SerializeField]
    private Text m_PlayGameTimeText;
    [SerializeField]
    private Text m_ClickCatNumberText;
    [SerializeField]
    private Text m_ClickHairBallCreatNumberText;
    [SerializeField]
    private Text m_HairBallCreatNumberText;
    [SerializeField]
    private Text m_HairBallMaxNumberText;
    [SerializeField]
    private Text m_ClickHairBallNumberText;
    [SerializeField]
    private Text m_AutoHairBallNumberText;
    

    private void OnEnable()
    {
        // Without a saved date the text shows 2001-01-01 and the day count is measured from that
        // date.
        string firstPlayDateString=PlayerPrefs.GetString("FirstStartGameTime", "2001-01-01");
        m_StartGameTimeText.text = firstPlayDateString;
        System.DateTime firstPlayDate = System.DateTime.Parse(firstPlayDateString);
        System.DateTime nowTime= System.DateTime.Now;
        // Abs keeps the count positive; Days truncates, so 47 hours reads 1天.
        m_PlayGameTimeText.text = Mathf.Abs((firstPlayDate - nowTime).Days) + "天";

        // "N0" adds group separators with no decimals, e.g. "12,345".
        m_ClickCatNumberText.text = PlayerPrefs.GetInt("COUNT#ClickCatNumber", 0).ToString("N0");
        // These two counters are stored as strings and parsed as long; a non-numeric stored value
        // makes long.Parse throw, and the fields below are then not set.
        m_ClickHairBallCreatNumberText.text = long.Parse(PlayerPrefs.GetString("COUNT#ClickHairBallCreatNumber", "0")).ToString("N0");
        m_HairBallCreatNumberText.text = long.Parse(PlayerPrefs.GetString("COUNT#HairBallCreatNumber", "0")).ToString("N0");
        m_HairBallMaxNumberText.text = PlayerPrefs.GetInt("COUNT#HairBallMaxNumber", 0).ToString("N0");
        m_ClickHairBallNumberText.text = PlayerPrefs.GetInt("COUNT#ClickHairBallNumber", 0).ToString("N0");
        m_AutoHairBallNumberText.text = PlayerPrefs.GetInt("COUNT#AutoHairBallNumber", 0).ToString("N0");



    }
}
