/*
 * Forwards OnMouseDown on this object's collider to m_ParentClass.OnThinkBubbleMouseDown.
 */
using UnityEngine;

public class ThinkBubbleChild : MonoBehaviour
{
    [SerializeField]
    private ThinkBubble m_ParentClass;

    private void OnMouseDown()
    {
        this.m_ParentClass.OnThinkBubbleMouseDown();
    }
}
