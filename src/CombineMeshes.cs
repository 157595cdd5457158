/*
 * Bakes every child mesh into one mesh on this object, in this object's local space, and switches
 * the children's renderers off. GetChildMaterial must run first: Combine hands the renderer
 * whatever material it cached, which stays null when no child renderer has one. Children without a
 * shared mesh are passed over.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Merges the meshes of the children (one prefab kind, one material) into a single mesh on this
/// object and turns the children's renderers off.
/// </summary>
public class CombineMeshes : MonoBehaviour
{
    Material material;

    public void GetChildMaterial()
    {
        foreach (MeshRenderer r in GetComponentsInChildren<MeshRenderer>())
        {
            if (r.gameObject != gameObject && r.sharedMaterial != null)
            {
                material = r.sharedMaterial;
                return;
            }
        }
    }

    public void Combine()
    {
        List<Vector3> verts = new List<Vector3>();
        List<Vector2> uvs = new List<Vector2>();
        List<int> tris = new List<int>();
        foreach (MeshFilter f in GetComponentsInChildren<MeshFilter>())
        {
            // Skipping this object keeps a second Combine from folding in the mesh that the first
            // one put here.
            if (f.gameObject == gameObject || f.sharedMesh == null)
                continue;
            Mesh m = f.sharedMesh;
            // Indices are shifted by the vertices already gathered: if the first child had 24, the
            // second child's index 0 becomes 24.
            int first = verts.Count;
            Vector2[] uv = m.uv;
            Vector3[] v = m.vertices;
            for (int i = 0; i < v.Length; i++)
            {
                // Child local space to world space to this object's local space, so the merged
                // mesh sits where the children were.
                verts.Add(transform.InverseTransformPoint(f.transform.TransformPoint(v[i])));
                uvs.Add(i < uv.Length ? uv[i] : Vector2.zero);
            }
            foreach (int t in m.triangles)
                tris.Add(first + t);
            if (f.renderer != null)
                f.renderer.enabled = false;
        }
        // With no child mesh found, no filter, renderer or material is added or changed.
        if (verts.Count == 0)
            return;
        Mesh mesh = new Mesh();
        mesh.name = name;
        mesh.vertices = verts.ToArray();
        mesh.uv = uvs.ToArray();
        mesh.triangles = tris.ToArray();
        MeshFilter mf = GetComponent<MeshFilter>();
        if (mf == null)
            mf = gameObject.AddComponent<MeshFilter>();
        mf.sharedMesh = mesh;
        MeshRenderer mr = GetComponent<MeshRenderer>();
        if (mr == null)
            mr = gameObject.AddComponent<MeshRenderer>();
        mr.sharedMaterial = material;
    }
}
