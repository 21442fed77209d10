/*
 * Deactivates its object m_LifeTime seconds after each enable. Cancelling the pending call first
 * restarts the timer.
 */
using UnityEngine;

public class TimeDisableObject : MonoBehaviour
{
    public float m_LifeTime = 30;

    private void OnEnable()
    {
        CancelInvoke("DisableObjectFunction");
        Invoke("DisableObjectFunction", m_LifeTime);
    }

    private void DisableObjectFunction()
    {
        gameObject.SetActive(false);
    }
}
