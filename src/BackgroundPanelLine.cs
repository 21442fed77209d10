/*
 * Trigger at the landing line. A HairBall-tagged object calls ReadyStopHairBallDown when it enters
 * and StopHairBallDownFunction when it leaves.
 */
using UnityEngine;

/// <summary>
/// 标识生成毛线球的落下点检测
/// </summary>
public class BackgroundPanelLine : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag != "HairBall") return;

        other.GetComponent<HairBall>().ReadyStopHairBallDown();
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.tag != "HairBall") return;

        other.GetComponent<HairBall>().StopHairBallDownFunction();
    }
}
