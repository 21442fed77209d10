/*
 * On each enable, shows the second sprite if this GameObject's name is in the stored GameDiarys
 * string array, else the first.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class StatusDiaryGroupItem : MonoBehaviour
{
    [SerializeField]
    private Image m_ThisImage;

    [SerializeField]
    private Sprite[] m_ImageSprites = new Sprite[2];

    /// <summary>
    /// Start runs after the first OnEnable, so that first pass uses the serialized image and later
    /// passes use this object's own Image.
    /// </summary>
    private void Start()
    {
        m_ThisImage = transform.GetComponent<Image>();
    }

    private void OnEnable()
    {
        var diarys = PlayerPrefsX.GetStringArray("GameDiarys");
        foreach (var i in diarys)
        {
            if (i.Equals(gameObject.name))
            {
                m_ThisImage.sprite = m_ImageSprites[1];
                return;
            }
        }
        m_ThisImage.sprite = m_ImageSprites[0];
    }
}
