/*
 * Copies its list of points into the attached LineRenderer after each frame's updates, resizing
 * the point count to match.
 */
using System.Collections.Generic;
using UnityEngine;

public class DrawLine : MonoBehaviour
{
    LineRenderer lineRender;
    List<Vector3> posList = new List<Vector3>();

    void Start()
    {
        lineRender = GetComponent<LineRenderer>();
    }

    void LateUpdate()
    {
        int count = posList.Count;

        lineRender.positionCount = count;
        for (int i = 0; i < count; i++)
        {
            lineRender.SetPosition(i, posList[i]);
        }
    }
}
