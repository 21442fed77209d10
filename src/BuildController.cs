/*
 * Holds the configured data for one building: its slot, object and diary names, display texts, and
 * the default hair-ball cost and growth values, which are kept as strings.
 */
using UnityEngine;

public class BuildController : MonoBehaviour
{
    [Header("这个物体只是为了配置建筑，储存数据")]
    [Header("没有其他作用，Spriterenderer只是摆设")]

    [Header("建筑配置")]
    public int g_BuildSlot;
    public SpriteRenderer g_BuildSpriteRenderer;
    public string g_BuildObjectName = string.Empty;
    public string g_BuildDefaultDiaryName = string.Empty;

    public string g_BuildName = "装饰建筑";
    public string g_BuildInfo = "猫咪很喜欢";
    public string g_BuildDefaultMakeHairBall = "1000";
    public string g_BuildDefaultMakeHairBallGrowUpValue = "600";
    public string g_BuildDataTitle = "小玩意数据标题";

    private int m_BuildNumber;
    /// <summary>
    /// 当前建筑的数量
    /// </summary> 
    public int g_BuildNumber
    {
        get { return m_BuildNumber; }
        // Every assignment runs the change handler, even when the value is unchanged. The handler
        // only logs the new count.
        set
        {
            m_BuildNumber = value;
            OnBuildControllerNumberChange(value);
        }
    }

    private void OnBuildControllerNumberChange(int currentNumber)
    {
        Debug.Log("建筑数量：" + currentNumber);
    }
}
