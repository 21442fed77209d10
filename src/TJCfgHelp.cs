using UnityEngine;

public class TJCfgHelp : MonoBehaviour
{
    /// <summary>
    /// The four listed channels follow the remote adOpen flag. Every other channel always allows
    /// ads.
    /// </summary>
    public static bool TJCfgCanShowAD()
    {
        Debug.Log("TJCfg" + TJCfg.adOpen);
        if (TJApp.channel.Equals("huawei") || TJApp.channel.Equals("vivo") || TJApp.channel.Equals("taptap") || TJApp.channel.Equals("haoyou"))
        {
            if (TJCfg.adOpen)
            {
                return true;
            }
            return false;
        }
        return true;
    }

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
