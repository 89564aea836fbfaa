/*
 * Pairs a vertex array with its triangle index array for one mesh.
 */
using UnityEngine;

public class MeshInfo
{
    public Vector3[] Vertices;
    public int[] Triangles;
    public MeshInfo(Vector3[] vertices, int[] triangles)
    {
        Vertices = vertices;
        Triangles = triangles;
    }
}
