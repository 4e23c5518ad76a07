/*
 * Holds a list of points and a texture scale for a path on the map, and requires a LineRenderer on
 * the same object.
 */
using UnityEngine;
using System.Collections.Generic;


[RequireComponent(typeof(LineRenderer))]
public class MapPath : MonoBehaviour
{
    public List<Vector3> _points;
    public float _textureScale = 20f;

    void Start()
    {
        SetRendererPoints();
    }

    void SetRendererPoints()
    {
    }

    void Update()
    {
    }
}
