/*
 * Collects the vertex, index, UV and collider lists that one mesh chunk is built into; textures
 * starts null, unlike the other lists.
 */
using System.Collections.Generic;
using UnityEngine;

public class VoxelMeshData {
    public List<Vector3> verts = new List<Vector3>();
    public List<int> triangles = new List<int>();
    public List<Vector2> uv = new List<Vector2>();
    public List<Vector4> tangents = new List<Vector4>();
    public List<Texture2D> textures;
    public List<Color[,]> pixels = new List<Color[,]>();
    public List<Vector3> colliders = new List<Vector3>();
}
