/*
 * Holds references for one sign-in entry. Start does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class SignInItem : MonoBehaviour
{
    [SerializeField] private Image m_ThisImage;
    public GameObject m_SignedObject;
    public int m_BuildItemIndex;

    private void Start()
    {
    }
}
