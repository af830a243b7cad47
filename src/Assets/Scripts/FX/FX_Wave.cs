/*
 * Each frame, lifts the interior vertices of this object's mesh to Perlin noise heights that drift
 * with time and leaves the edge vertices unchanged. Start takes the mesh and its vertex array
 * once, and Update rewrites and uploads that array.
 */
using UnityEngine;

[AddComponentMenu("Scripts/FX/FX_Wave")]
[RequireComponent(typeof(Plane))]
public class FX_Wave : MonoBehaviour
{
    private Vector3[] mBaseVercs;
    private MeshFilter mMeshFilter;
    private Mesh mMesh;

    public float scale = 2.0f;
    public float speed = 0.7f;
    public Vector2 wavesScale = new Vector2(.25f, 1.5f);

    public Vector2 border = Vector2.zero;

    void Start()
    {
	    mMeshFilter = GetComponent<MeshFilter>();
	    mMesh = mMeshFilter.mesh;
	    mBaseVercs = mMesh.vertices;
    }

    void Update()
    {
        Vector3 tempVector;

	    float t1 = Time.time * speed + .1365143f;
	    float t2 = Time.time * speed + 1.21688f;

        int tempBOX;
        int tempBOY;

        int mss = mBaseVercs.Length;

	    for (int f = 0; f < mss; f++)
	    {
            tempVector = mBaseVercs[f];

            // border.x must be the vertex count per row; e.g. with 11, vertex 12 is row 1, column
            // 1 and moves, while vertex 10 lies in row 0 and is skipped.
            tempBOY = (int)(f / border.x);
		    tempBOX = f - (int)(tempBOY * border.x);

		    if (tempBOY == 0 || tempBOY == border.y - 1 || tempBOX == 0 || tempBOX == border.x - 1) { continue; }
		    
		    tempVector.y = Mathf.PerlinNoise(t1 + tempVector.x * wavesScale.x, t2 + tempVector.z * wavesScale.y) * scale;

		    mBaseVercs[f] = tempVector;
	    }

	    mMesh.vertices = mBaseVercs;
	    mMesh.RecalculateNormals();
	    mMesh.RecalculateBounds();
    }
}
