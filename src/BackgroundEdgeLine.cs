/*
 * Trigger at the side edges. When an object tagged HairBall enters or leaves, it calls
 * GetCurrentHairBall(true) on that object's HairBall component.
 */
using UnityEngine;

/// <summary>
/// 生成毛线球的左右两侧检测
/// </summary>
public class BackgroundEdgeLine : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag != "HairBall") return;

        other.GetComponent<HairBall>().GetCurrentHairBall(true);
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.tag != "HairBall") return;

        other.GetComponent<HairBall>().GetCurrentHairBall(true);
    }
}
