/*
 * Hides a panel by deactivating it, except the build panel, which stays active.
 */
using UnityEngine;

public class FunctionPanel : MonoBehaviour
{
    public Animator m_ThisAnimator;

    public void HideCurrentObject()
    {
        // Deactivating would stop the build panel's countdown coroutines.
        if (gameObject.GetComponent<FunctionPanel_Build>())
            return;

        gameObject.SetActive(false);
    }
}
