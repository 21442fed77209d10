/*
 * Restores the scene's build objects and backdrop from saved slots: sixteen PlayerPrefs keys
 * BUILDPOOLDATA#0 to #15 each hold the name of a child of m_BuildObjectPoolTransform, or "none".
 * UpdateSceneBuildObjects matches those names to children, then shows each referenced child and
 * hides every other child through its BuildObject component. It runs on Start and can be called
 * again through the Instance set in Awake once the saved slots change.
 */
using UnityEngine;

public class BuildObjectPoolManager : MonoBehaviour
{
    public static BuildObjectPoolManager Instance;
    [Header("背景配置 - 0")]
    [SerializeField]
    private SpriteRenderer m_RoomSpriteRenderer;
    [SerializeField]
    private Sprite[] m_RoomSprites;
    [Header("窗户配置 - 1")]
    [SerializeField]
    private SpriteRenderer m_WindowSpriteRenderer;
    [SerializeField]
    private Sprite[] m_WindowSprites;
    [Header("建筑配置 - 2+")]
    public Transform m_BuildObjectPoolTransform;
    //记录此次记录的内容
    private Transform[] m_LastBuildOperation = new Transform[16];

    private void Awake()
    {
        BuildObjectPoolManager.Instance = this;
    }

    private void Start()
    {
        this.UpdateSceneBuildObjects();
    }

    public void UpdateSceneBuildObjects()
    {
        // Slots 2 and 9 are also read as indices into the room and window sprite arrays; a missing
        // key gives index 0, and int.Parse throws on text that is not an integer.
        this.m_RoomSpriteRenderer.sprite = this.m_RoomSprites[int.Parse(PlayerPrefs.GetString("BUILDPOOLDATA#2", "0"))];
        this.m_WindowSpriteRenderer.sprite = this.m_WindowSprites[int.Parse(PlayerPrefs.GetString("BUILDPOOLDATA#9", "0"))];
        for (int i = 0; i <= 15; i++)
        {
            this.m_LastBuildOperation[i] = null;
            string buildObjectName = PlayerPrefs.GetString("BUILDPOOLDATA#" + i, "none");
            if (buildObjectName != "none")
            {
                // The first child whose name matches fills the slot; a name that matches no child
                // leaves the slot null.
                foreach (Transform child in this.m_BuildObjectPoolTransform)
                {
                    if (child.name == buildObjectName)
                    {
                        this.m_LastBuildOperation[i] = child;
                        break;
                    }
                }
            }
        }
        foreach (Transform child in this.m_BuildObjectPoolTransform)
        {
            bool isReferenced = false;
            for (int j = 0; j < this.m_LastBuildOperation.Length; j++)
            {
                if (this.m_LastBuildOperation[j] == child)
                {
                    isReferenced = true;
                    break;
                }
            }
            if (isReferenced)
            {
                // Show is called for inactive children and for those still shrinking away, but
                // Hide is called on every unreferenced child, even if it is already hidden.
                if (!child.gameObject.activeSelf || child.gameObject.GetComponent<BuildObject>().g_IsHiding)
                {
                    child.gameObject.GetComponent<BuildObject>().Show();
                }
            }
            else
            {
                child.gameObject.GetComponent<BuildObject>().Hide();
            }
        }
    }
}
