/*
 * On Start, places a sphere primitive at each point BezierUtils.GetBeizerList returns for the
 * start, point and end transforms with argument 3; Update does nothing.
 */
using System;
using UnityEngine;

public class test : MonoBehaviour
{
    [SerializeField]
    private Transform start;
    [SerializeField]
    private Transform point;
    [SerializeField]
    private Transform end;

    private void Start()
    {
        Vector3[] beizerList = BezierUtils.GetBeizerList(this.start.position, this.point.position, this.end.position, 3);
        foreach (Vector3 position in beizerList)
        {
            GameObject.CreatePrimitive(PrimitiveType.Sphere).transform.position = position;
        }
    }

    private void Update()
    {
    }
}
