/*
 * Each time it is enabled, shows the second sprite if LevelManager reports the cat named by this
 * GameObject's name as owned, else the first.
 */
using UnityEngine;
using UnityEngine.UI;

public class StatusCatGroupItem : MonoBehaviour
{
    [SerializeField]
    private Image m_ThisImage;

    [SerializeField]
    private Sprite[] m_ImageSprites = new Sprite[2];

    private void OnEnable()
    {
        if (LevelManager.Instance.CheckCatIsOwnered(gameObject.name))
        {
            m_ThisImage.sprite = m_ImageSprites[1];
        }
        else
        {
            m_ThisImage.sprite = m_ImageSprites[0];
        }
    }
}
