using UnityEngine;

/// <summary>
/// 加载游戏场景的背景物体
/// </summary>
public class AwakeBackground : MonoBehaviour
{
    private void Start()
    {

    }

    /// <summary>
    /// 到目前为止游戏已经显示在屏幕上了，就可以摧毁此物体
    /// </summary>
    private void DestroyCurrentObject()
    {
        // Removes the whole background object, including its children.
        Destroy(gameObject);
    }
}
