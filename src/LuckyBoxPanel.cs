/*
 * Redeems 12-character lucky codes typed into the input field. The first six letters choose the
 * reward, and the last six must parse as an int. Each code prefix can be redeemed once, tracked by
 * a PlayerPrefs flag. A successful code clears the field, plays a sound and closes the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class LuckyBoxPanel : MonoBehaviour
{
    //赋值组件
    [SerializeField] private InputField m_ThisInputField = null;
    [SerializeField] private CanvasGroupController m_CanvasGroupController = null;

    /// <summary>
    /// 幸运面板的输入框值被改变
    /// </summary>
    public void OnLuckyBoxInputFieldValueChanged()
    {
        string luckyCode = m_ThisInputField.text;

        //非法字符串
        if (luckyCode.Length != 12) return;

        //获得末尾数字
        int luckValue = 0;
        // Any six characters that parse as an int are accepted. The number itself is not used
        // afterwards. Example: "AMMDYX123456" passes with 123456.
        if (!int.TryParse(luckyCode.Substring(6), out luckValue)) return;

        //检查是否可用
        bool isAble = false;

        // An unknown prefix or an already redeemed one leaves isAble false, so the text stays in
        // the field.
        switch (luckyCode.Substring(0, 6))
        {
            case "AMMDYX":
                if (PlayerPrefs.GetInt("LUCKYCODE#AMMDYX", 0) != 1)
                {
                    isAble = true;
                    PlayerPrefs.SetInt("LUCKYCODE#AMMDYX", 1);
                    // Besides the 2000 count, this code spawns one hair ball. The loop runs
                    // exactly once.
                    LevelManager.Instance.g_HairBallCount += 2000;

                    //猫咪达成更新，产生大量毛球
                    for (int i = 0; i < 1; i++)
                    {
                        LevelManager.Instance.RandomCreateHairBalls(LevelManager.Instance.g_HairBallSingleAddValue_Auto * 6, AssetManager.Instance.g_CatHairBallSprites[0], Vector3.zero,
                            UnityEngine.Random.Range(-1.6f, 1.6f), UnityEngine.Random.Range(4f, 8f), 0);
                    }
                }
                break;
            case "BMMDYX":
                if (PlayerPrefs.GetInt("LUCKYCODE#BMMDYX", 0) != 1)
                {
                    isAble = true;
                    PlayerPrefs.SetInt("LUCKYCODE#BMMDYX", 1);
                    LevelManager.Instance.g_HairBallCount += 5000;
                }
                break;
            case "CMMDYX":
                if (PlayerPrefs.GetInt("LUCKYCODE#CMMDYX", 0) != 1)
                {
                    isAble = true;
                    PlayerPrefs.SetInt("LUCKYCODE#CMMDYX", 1);
                    LevelManager.Instance.g_HairBallCount += 10000;
                }
                break;
        }
        //如果该特殊码可以使用
        if (isAble)
        {
            // Clearing and closing happen only on success, so a partly typed code stays in the
            // field.
            m_ThisInputField.text = string.Empty;
            LevelManager.Play2DAudioClips(AssetManager.Instance.g_AudioClips[3], 1f);
            m_CanvasGroupController.CloseCurrentObject();
        }
    }
}
