/*
 * Every frame sets the world rotation to m_Rotation, overriding any rotation inherited from the
 * parent.
 */
using UnityEngine;

/// <summary>
/// 把父物体的transform转变为自身物体的transform
/// 在这个脚本里进行计算
/// </summary>
public class TransformWorld : MonoBehaviour
{
    [SerializeField]
    private Vector3 m_Rotation;

    void Update()
    {
        transform.eulerAngles = m_Rotation;
    }
}
