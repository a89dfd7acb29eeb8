using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A path for FallingObstacle. Its own children, in order, are the waypoints.
/// </summary>
public class PathEditorScript : MonoBehaviour
{
    public List<Transform> path_objs = new List<Transform>();

    void Awake()
    {
        foreach (Transform path_obj in transform)
        {
            path_objs.Add(path_obj);
        }
    }
}
