using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Rhino/Level/LevelTerrain")]
public class LevelTerrain : MonoBehaviour
{
    [System.Serializable]
    public class Node
    {
        public int height;
        public int bottom;
        public int flags;

        public Node()
        {
            height = 0;
            bottom = -5;
            flags = 0;
        }

        public Node Clone()
        {
            Node n = new Node();
            n.height = height;
            n.flags = flags;
            n.bottom = bottom;

            return n;
        }
    }

    public enum NodeFlags
    {
        SharpEdge = 1,
        Gap = 2,
        Spikes = 4,
        SpikesDeep = 8,
        Water = 16,
    }

    [System.Serializable]
    public class TerrainCap
    {
        public GameObject prefab;
        public int matchingHeight = 1;
    }

    [SerializeField]
    private Material[] _materials;
    [SerializeField]
    private TerrainCap[] _terrainCaps;
    [SerializeField]
    private GameObject _spikesPrefab;
    [SerializeField]
    private GameObject _spikesDeepPrefab;
    [SerializeField]
    private GameObject _waterPrefab;
    [SerializeField]
    private GameObject _spikesPitCap;
    [SerializeField]
    private GameObject _spikesPitDeepCap;
    [SerializeField]
    private GameObject _waterPitCap;
    [SerializeField]
    private bool _taperEdges;
    [SerializeField]
    private float _uvWiggleFactor;

    [SerializeField]
    private float _terrainDepth = 1;
    [SerializeField]
    private float _edgeSize = 1;

    [SerializeField]
    private int _smoothing = 2;

    public bool autoBuildMesh;
    public Vector2 nodeSpacing = new Vector2(2, 1);
    
    private const float _spikePitDepth = 4.0f;

    [HideInInspector]
    public List<Node> nodes;

    /// <summary>
    /// An index outside the node list is clamped to the first or last node. With tapering, both
    /// bottom and height return the midpoint of that node's bottom and height, which squeezes the
    /// ends to a point. Example: bottom -5, height 3, spacing.y 1 gives -1.
    /// </summary>
    private float GetTerrainBottom(int index)
    {
        if (index < 0)
        {
            if (_taperEdges)
                return Mathf.Lerp(nodes[0].bottom * nodeSpacing.y, nodes[0].height * nodeSpacing.y, 0.5f);
            return nodes[0].bottom * nodeSpacing.y;
        }

        if (index > nodes.Count - 1)
        {
            if (_taperEdges)
                return Mathf.Lerp(
                    nodes[nodes.Count - 1].bottom * nodeSpacing.y,
                    nodes[nodes.Count - 1].height * nodeSpacing.y, 0.5f);
            return nodes[nodes.Count - 1].bottom * nodeSpacing.y;
        }

        return nodes[index].bottom * nodeSpacing.y;
    }

    private float GetTerrainHeight(int index)
    {
        if (index < 0)
        {
            if (_taperEdges)
                return Mathf.Lerp(nodes[0].bottom * nodeSpacing.y, nodes[0].height * nodeSpacing.y, 0.5f);
            return nodes[0].height * nodeSpacing.y;
        }

        if (index > nodes.Count - 1)
        {
            if (_taperEdges)
                return Mathf.Lerp(nodes[nodes.Count - 1].bottom * nodeSpacing.y,
                    nodes[nodes.Count - 1].height * nodeSpacing.y, 0.5f);
            return nodes[nodes.Count - 1].height * nodeSpacing.y;
        }

        return nodes[index].height * nodeSpacing.y;
    }

    private float GetCatmullRomInterpolation(float p0, float p1, float p2, float p3, float t)
    {
        // Uniform Catmull-Rom from p1 (t=0) to p2 (t=1). The p0 and p3 terms set only the tangents
        // at the ends.
        return 0.5f * (2.0f * p1 + (-p0 + p2) * t + (2.0f * p0 - 5.0f * p1 + 4.0f * p2 - p3) * t * t + (-p0 + 3.0f * p1 - 3.0f * p2 + p3) * t * t * t);
    }

    private delegate float CatmullRomInterpFunction(int index);

    // performs CatmullRom interpolation on the given values while respecting node flags
    // description:
    // "Catmull-Rom splines are a type of interpolating spline, which means that the exact control values are 
    // encoded into the curve - i.e. the curve actually passes through the points as opposed to having to wind 
    // itself around them largely unseen, as in the Bezier."
    private float GetCatmullRomInterpolation(CatmullRomInterpFunction fn, int i, float t)
    {
        // p[j] samples node i+j-1, so p[1] is node i and p[2] is node i+1.
        float[] p = new float[4];
        bool endpoint = false;

        for (int j = 0; j < 4; ++j)
        {
            if (endpoint)
            {
                p[j] = p[j - 1];
            }
            else
            {
                int index = i + j - 1;
                p[j] = fn(i + j - 1);
                // Once a sample node from i onward has a sharp edge or a break flag, every later
                // point copies it. This flattens the spline's tangent there so the curve doesn't
                // swing past a hard edge. p[0] never triggers this.
                if (j > 0)
                    endpoint |= GetNodeFlag(index, NodeFlags.SharpEdge) || GetNodeFlag(index, NodeFlags.Gap) || 
                        GetNodeFlag(index, NodeFlags.Spikes) || GetNodeFlag(index, NodeFlags.SpikesDeep) || GetNodeFlag(index, NodeFlags.Water);
            }
        }

        return GetCatmullRomInterpolation(p[0], p[1], p[2], p[3], t);
    }

    public float GetCatmullRomHeight(int a, int b, float t)
    {
        // Argument b is ignored; the segment always runs from a to a+1.
        return GetCatmullRomInterpolation(new CatmullRomInterpFunction(GetTerrainHeight), a, t);
    }

    public float GetTerrainHeight(float xpos)
    {
        // The cast truncates toward zero, so negative xpos maps to index 0 with a negative
        // fraction, and the clamp then pins it to 0.
        int terrainIndex = (int)(xpos / nodeSpacing.x);
        float percentAlong = (xpos - terrainIndex * nodeSpacing.x) / nodeSpacing.x;
        return GetCatmullRomHeight(terrainIndex, terrainIndex + 1, Mathf.Clamp01(percentAlong));
    }

    // estimates the terrain normal by sampling the edges a distance away from xpos
    public Vector3 EstimateNormal(float xpos, float sampleSize = 0.4f)
    {
        float h1 = GetTerrainHeight(xpos - sampleSize * 0.5f);
        float h2 = GetTerrainHeight(xpos + sampleSize * 0.5f);

        Vector3 slopeVec = Vector3.zero;

        slopeVec.x = sampleSize;
        slopeVec.y = h2 - h1;

        // Turns the slope 90 degrees about the z axis, giving an upward-facing normal for rising
        // or falling ground.
        return Vector3.Cross(Vector3.forward, slopeVec.normalized);
    }

    // get the node bit-field on a given node index
    public bool MaskNodeFlags(int index, int mask)
    {
        if (index >= 0 && index < nodes.Count)
            return (nodes[index].flags & mask) != 0;
        return false;
    }

    // get a boolean node flag
    public bool GetNodeFlag(int index, NodeFlags flag)
    {
        if (index >= 0 && index < nodes.Count)
            return (nodes[index].flags & (int)flag) != 0;
        return false;
    }

    // set a boolean node flag
    public void SetNodeFlag(int index, NodeFlags flag, bool enabled)
    {
        if (index >= 0 && index < nodes.Count)
        {
            int intFlag = (int)flag;
            // Sets or clears only this bit and keeps the other flags. Indices outside the list are
            // ignored.
            nodes[index].flags = enabled ? intFlag | nodes[index].flags : ~intFlag & nodes[index].flags;
        }
    }

    // adds a triangle segment to the mesh, assumes we're starting at the edge
    private void AddTriangleSegment(List<Vector3> vertices, List<int>[] triangles)
    {
        // Each AddVertexSegment call adds 12 vertices. start is the previous ring and end is the
        // ring about to be added, so this must be called just before AddVertexSegment.
        int start = vertices.Count - 3 * 4;
        int end = vertices.Count;

        // Submesh 0 gets the top and left-wall strips, and these are the only indices used for the
        // collider. Submeshes 1 and 2 get the side and bottom strips.
        triangles[0].Add(start + 1);
        triangles[0].Add(start);
        triangles[0].Add(end + 1);
        triangles[0].Add(start);
        triangles[0].Add(end);
        triangles[0].Add(end + 1);
        triangles[0].Add(start + 3);
        triangles[0].Add(start + 2);
        triangles[0].Add(end + 3);
        triangles[0].Add(start + 2);
        triangles[0].Add(end + 2);
        triangles[0].Add(end + 3);

        triangles[1].Add(start + 5);
        triangles[1].Add(start + 4);
        triangles[1].Add(end + 4);
        triangles[1].Add(start + 5);
        triangles[1].Add(end + 4);
        triangles[1].Add(end + 5);

        triangles[2].Add(start + 7);
        triangles[2].Add(start + 6);
        triangles[2].Add(end + 6);
        triangles[2].Add(start + 7);
        triangles[2].Add(end + 6);
        triangles[2].Add(end + 7);

        triangles[1].Add(start + 9);
        triangles[1].Add(start + 8);
        triangles[1].Add(end + 8);
        triangles[1].Add(start + 9);
        triangles[1].Add(end + 8);
        triangles[1].Add(end + 9);

        triangles[2].Add(start + 11);
        triangles[2].Add(start + 10);
        triangles[2].Add(end + 10);
        triangles[2].Add(start + 11);
        triangles[2].Add(end + 10);
        triangles[2].Add(end + 11);
    }

    // adds a vertex segment to the mesh, sets the triangle end to the edge. the uv begins at the edge
    private void AddVertexSegment(List<Vector3> vertices, List<Vector2> uv, List<Vector3> normals, float xpos, float height, float bottom, bool isEdge = false)
    {
        // create uv wiggle based on height
        float uvWiggledY = Random.Range(Mathf.Lerp(height, bottom, 1 - _uvWiggleFactor * 0.5f), bottom);

        Vector3 surfaceNormal = EstimateNormal(xpos, 0.1f);
        Vector3 flippedSurfaceNormal = surfaceNormal;
        Vector3 downNormal = Vector3.back;
        Vector3 topBevelNormal = Quaternion.AngleAxis(45.0f, Vector3.right) * surfaceNormal;

        float zpos = 0;
        float zfar = _terrainDepth;
        float uvFactor = 0;

        // uv's index by terrain id
        if (vertices.Count >= 8)
            uvFactor = xpos / nodeSpacing.x;

        float uvStep = 0.4f * _uvWiggleFactor;
        float sideLowerBound = Mathf.Max(uvWiggledY, height - _edgeSize);

        if (isEdge)
        {
            uvStep = 0;
            // At a break edge the side stops no deeper than the spike pit depth below the surface,
            // and the top u gets no jitter.
            uvWiggledY = Mathf.Max(bottom, height - _spikePitDepth);
            sideLowerBound = Mathf.Max(bottom, height - _spikePitDepth);
        }

        /////////////////////
        // for the left wall
        /////////////////////

        uv.Add(new Vector2(uvFactor, _terrainDepth));
        vertices.Add(new Vector3(xpos, bottom, zfar));
        normals.Add(Vector3.forward);

        uv.Add(new Vector2(uvFactor, _terrainDepth));
        vertices.Add(new Vector3(xpos, height, zfar));
        normals.Add(topBevelNormal);

        uv.Add(new Vector2(uvFactor, 0));
        vertices.Add(new Vector3(xpos, height, zfar));
        normals.Add(topBevelNormal);

        //////////////////////
        // for the top
        /////////////////////

        uv.Add(new Vector2(uvFactor, _terrainDepth));
        vertices.Add(new Vector3(xpos, height, zpos));
        normals.Add(flippedSurfaceNormal);

        // The 1/256 inset keeps the top strip's v off the texture edge to avoid bleeding.
        uv.Add(new Vector2(uvFactor + Random.Range(-uvStep, uvStep), (1.0f - 0.00390625f)));
        vertices.Add(new Vector3(xpos, height, zpos));
        normals.Add(flippedSurfaceNormal);

        uv.Add(new Vector2(uvFactor + Random.Range(-uvStep, uvStep), 0 + 0.00390625f));
        vertices.Add(new Vector3(xpos, sideLowerBound, zpos));
        normals.Add(Vector3.back);

        //////////////
        // for the right wall
        //////////////

        // lower bound on uv is the top, don't go over edge size on left or right
        float lowerBoundUv = Mathf.Max(uvWiggledY, height - _edgeSize);
        uv.Add(new Vector2(uvFactor, lowerBoundUv));
        vertices.Add(new Vector3(xpos, sideLowerBound, zpos));
        normals.Add(Vector3.back);

        // upper bound uv is the bottom, don't go over edge size on left or right
        lowerBoundUv = Mathf.Min(uvWiggledY, bottom + _edgeSize);
        uv.Add(new Vector2(uvFactor, lowerBoundUv));
        vertices.Add(new Vector3(xpos, Mathf.Min(uvWiggledY, bottom), zpos));
        normals.Add(Vector3.back);

        uv.Add(new Vector2(uvFactor, 0));
        vertices.Add(new Vector3(xpos, Mathf.Min(uvWiggledY, bottom), zpos));
        normals.Add(Vector3.back);

        //////////////
        // for the bottom
        /////////////

        uv.Add(new Vector2(uvFactor, 1));
        vertices.Add(new Vector3(xpos, bottom, zpos));
        normals.Add(downNormal);

        uv.Add(new Vector2(uvFactor, 1));
        vertices.Add(new Vector3(xpos, bottom, zpos));
        normals.Add(downNormal);

        uv.Add(new Vector2(uvFactor, 1));
        vertices.Add(new Vector3(xpos, bottom, zfar));
        normals.Add(Vector3.down);
    }

    private bool HasBreakFlag(int index)
    {
        // A sharp edge is left out on purpose; it bends the surface but doesn't split it.
        return MaskNodeFlags(index, (int)NodeFlags.Gap | (int)NodeFlags.Spikes | (int)NodeFlags.SpikesDeep | (int)NodeFlags.Water);
    }

    private GameObject CreateMeshRootObject()
    {
        // Rebuilding replaces all earlier pieces. The destroy is immediate so that
        // CreateMeshPieceObject's lookup by name can't find the old root.
        Transform meshRoot = transform.FindChild("Mesh root");
        if (meshRoot != null)
            DestroyImmediate(meshRoot.gameObject);

        return new GameObject("Mesh root")
        {
            layer = gameObject.layer,
            transform = { parent = transform, localPosition = Vector3.zero, localRotation = Quaternion.identity },
        };
    }

    private GameObject CreateMeshPieceObject(int index)
    {
        return new GameObject("Mesh piece " + index, typeof(MeshRenderer), typeof(MeshCollider), typeof(MeshFilter))
        {
            layer = gameObject.layer,
            transform = { parent = transform.FindChild("Mesh root"), localPosition = Vector3.zero, localRotation = Quaternion.identity }
        };
    }

    // mesh data helper class. wraps together vertex data and uv (needed for a single mesh instance)
    // this used to use GetTriangles(), etc. however, under Mono, accessing the Mesh data would 
    // cause an out-of-memory exception due to the implicit Mesh->VertexCount x Mesh->TriangleCount 
    // module that gets built behind the scenes. Using the lists to cache the data before applying 
    // to the mesh speeds things up quite a bit and is more memory efficient.
    private class MeshData
    {
        public List<Vector3> vertices;
        public List<Vector2> uv;
        public List<Vector3> normals;
        public List<int>[] triangles;

        public MeshData(int submeshCount)
        {
            vertices = new List<Vector3>();
            uv = new List<Vector2>();
            normals = new List<Vector3>();
            triangles = new List<int>[submeshCount];

            for (int i = 0; i < submeshCount; ++i)
            {
                triangles[i] = new List<int>();
            }
        }

        public Mesh CreateMesh(int subMeshIndex = -1)
        {
            Mesh mesh = new Mesh();

            mesh.vertices = vertices.ToArray();
            mesh.uv = uv.ToArray();
            mesh.normals = normals.ToArray();

            // A valid index builds a single-submesh mesh from that list alone (used for the
            // collider); -1 builds every submesh for rendering.
            if (subMeshIndex >= 0 && subMeshIndex < triangles.Length)
            {
                mesh.triangles = triangles[subMeshIndex].ToArray();
            }
            else
            {
                mesh.subMeshCount = triangles.Length;

                for (int i = 0; i < mesh.subMeshCount; ++i)
                {
                    mesh.SetTriangles(triangles[i].ToArray(), i);
                }
            }

            mesh.Optimize();

            return mesh;
        }
    }

    public void BuildMesh()
    {
        CreateMeshRootObject();

        int meshCounter = 0;

        GameObject meshPieceObject = CreateMeshPieceObject(meshCounter++);
        MeshData meshData = new MeshData(3);

        int nodeCount = nodes.Count;
        for (int index = 0; index < nodeCount; ++index)
        {
            float xpos = index * nodeSpacing.x;

            // previous node was a break start
            if (index > 0 && HasBreakFlag(index - 1))
                AddVertexSegment(meshData.vertices, meshData.uv, meshData.normals, xpos, GetTerrainHeight(index), GetTerrainBottom(index));

            // Skipped only on the very first ring, which has no earlier ring to connect to.
            if (meshData.vertices.Count > 0)
                AddTriangleSegment(meshData.vertices, meshData.triangles);

            // current node, or the last node, was a break edge
            bool edgeOfBreak = HasBreakFlag(index) || HasBreakFlag(index - 1);
            AddVertexSegment(meshData.vertices, meshData.uv, meshData.normals, xpos, GetTerrainHeight(index), GetTerrainBottom(index), edgeOfBreak);

            // sharp edge, building a non-C2 continuous transition between node (assume/see next section of conditional)
            if (GetNodeFlag(index, (NodeFlags.SharpEdge)))
            {
                float bottom = GetTerrainBottom(index);
                // A second ring at the same x steps to the next node's height, making a vertical
                // jump that the triangles between the two rings close.
                AddTriangleSegment(meshData.vertices, meshData.triangles);
                AddVertexSegment(meshData.vertices, meshData.uv, meshData.normals, xpos, GetTerrainHeight(index + 1), bottom);
            }

            // Nodes that start a break get no fill segments, so no triangles bridge the gap.
            if (!HasBreakFlag(index))
            {
                // add new segments to fit up to smoothing value (starting from 1 because the loop to nodes.Count doesn't add 0's value)
                for (int smooth = 1; smooth < _smoothing; ++smooth)
                {
                    AddTriangleSegment(meshData.vertices, meshData.triangles);

                    // Example: with _smoothing 2 there is one extra ring at the half-node point.
                    // Values of 1 or below add none.
                    float interp = smooth / (float)_smoothing;

                    xpos = index * nodeSpacing.x + interp * nodeSpacing.x;

                    float height = GetCatmullRomHeight(index, index + 1, interp);
                    float bottom = GetCatmullRomInterpolation(new CatmullRomInterpFunction(GetTerrainBottom), index, interp);

                    if (GetNodeFlag(index, (NodeFlags.SharpEdge)))
                        height = GetTerrainHeight(index + 1);

                    AddVertexSegment(meshData.vertices, meshData.uv, meshData.normals, xpos, height, bottom);
                }
            }

            // Every 10 nodes the current piece is closed to limit the size of each mesh.
            if (index > 0 && index % 10 == 0)
            {
                meshPieceObject.GetComponent<MeshFilter>().mesh = meshData.CreateMesh(-1);
                meshPieceObject.GetComponent<MeshCollider>().sharedMesh = meshData.CreateMesh(0);
                meshPieceObject.GetComponent<MeshRenderer>().materials = _materials;

                meshPieceObject = CreateMeshPieceObject(meshCounter++);

                // hax to ensure a mesh builds without a first segment needing to proceed its creation
                MeshData newMesh = new MeshData(3);

                // pass last few segments built from terrain into the new segment to restart the terrain build
                newMesh.vertices.AddRange(meshData.vertices.GetRange(meshData.vertices.Count - 3 * 4, 12));
                newMesh.normals.AddRange(meshData.normals.GetRange(meshData.normals.Count - 3 * 4, 12));
                newMesh.uv.AddRange(meshData.uv.GetRange(meshData.uv.Count - 3 * 4, 12));

                meshData = newMesh;
            }
        }

        // tack on the extra chunk to the mesh
        if (!HasBreakFlag(nodeCount - 1))
        {
            AddTriangleSegment(meshData.vertices, meshData.triangles);
            AddVertexSegment(meshData.vertices, meshData.uv, meshData.normals, nodeCount * nodeSpacing.x, GetTerrainHeight(nodeCount - 1), GetTerrainBottom(nodeCount - 1));
        }

        meshPieceObject.GetComponent<MeshFilter>().mesh = meshData.CreateMesh(-1);
        meshPieceObject.GetComponent<MeshCollider>().sharedMesh = meshData.CreateMesh(0);
        meshPieceObject.GetComponent<MeshRenderer>().materials = _materials;
    }

    private TerrainCap FindCap(int height)
    {
        if (_terrainCaps == null)
            return null;

        foreach (TerrainCap c in _terrainCaps)
        {
            if (c.matchingHeight == height)
                return c;
        }

        // An unmatched height falls back to the last cap; an empty array here throws.
        return _terrainCaps[_terrainCaps.Length - 1];
    }

    private void PlaceCap(GameObject prefab, int x, float height, bool flipped, float depthOffset = 0)
    {
    }

    public void PlaceSpikes()
    {
    }

    public void PlaceCaps()
    {
    }
}
