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
        // Slots 2 and 9 also store sprite indices. A stored index beyond the sprite array throws.
        this.m_RoomSpriteRenderer.sprite = this.m_RoomSprites[int.Parse(PlayerPrefs.GetString("BUILDPOOLDATA#2", "0"))];
        this.m_WindowSpriteRenderer.sprite = this.m_WindowSprites[int.Parse(PlayerPrefs.GetString("BUILDPOOLDATA#9", "0"))];
        for (int i = 0; i <= 15; i++)
        {
            this.m_LastBuildOperation[i] = null;
            // A slot stores a child name. The first child with that name wins.
            string @string = PlayerPrefs.GetString("BUILDPOOLDATA#" + i, "none");
            if (@string != "none")
            {
                foreach (Transform transform in this.m_BuildObjectPoolTransform)
                {
                    if (transform.name == @string)
                    {
                        this.m_LastBuildOperation[i] = transform;
                        break;
                    }
                }
            }
        }
        // Children referenced by a slot are shown, and all others are hidden.
        foreach (Transform transform2 in this.m_BuildObjectPoolTransform)
        {
            bool flag = false;
            for (int j = 0; j < this.m_LastBuildOperation.Length; j++)
            {
                if (this.m_LastBuildOperation[j] == transform2)
                {
                    flag = true;
                    break;
                }
            }
            if (flag)
            {
                // Show is called for inactive children and for those still shrinking away, but
                // Hide is called on every unreferenced child, even if it is already hidden.
                if (!transform2.gameObject.activeSelf || transform2.gameObject.GetComponent<BuildObject>().g_IsHiding)
                {
                    transform2.gameObject.GetComponent<BuildObject>().Show();
                }
            }
            else
            {
                transform2.gameObject.GetComponent<BuildObject>().Hide();
            }
        }
    }
}
