/*
 * Builds at Start the same curved block as HorisontalSegment: a ring slice between innerRadius and
 * outerRadius spanning angle degrees around local Y, with identical vertices, UVs and triangles.
 * Only the normals differ. Here they point along the radius, so lighting follows the curved walls.
 * Awake finds or adds the mesh components, and Start assigns the material and the mesh once.
 */
using UnityEngine;

[RequireComponent (typeof(MeshFilter))]
[RequireComponent (typeof(MeshRenderer))]
[ExecuteInEditMode]
public class VerticalSegment : MonoBehaviour {
    public Material material;
        
    private MeshFilter meshFilter;
    private MeshRenderer meshRenderer;

    public float height = 0.2f;
	public float angle = 45.0f;
	public float innerRadius = 4.0f;
	public float outerRadius = 5.0f;

	public int segments = 6;
        
    void Awake () {
        meshRenderer = gameObject.GetComponent<MeshRenderer>();
        if (meshRenderer == null) {
            meshRenderer = gameObject.AddComponent<MeshRenderer>();
        }
                
        meshFilter = gameObject.GetComponent<MeshFilter>();
        if (meshFilter == null) {
            meshFilter = gameObject.AddComponent<MeshFilter>();
        }
    }
    
    void Start() {
        if (material != null) {
            meshRenderer.material = material;
        } else {
            // A copy of the Brick material is used when none is set.
            meshRenderer.material = new Material(Resources.Load("Materials/Brick") as Material);
        }
        meshFilter.mesh = CreateMesh(angle, height, segments, innerRadius, outerRadius);
    }
    
    /// <summary>
    /// seg must be at least 2, since yaw and u divide by seg-1. With the defaults, h2 is 0.1 and
    /// column 0's outer bottom vertex is (0, -0.1, 5) turned by -22.5 degrees about Y.
    /// </summary>
    Mesh CreateMesh (float angularSize, float height, int seg, float innerRadius, float outerRadius) {
		float h2 = height/2;
		
		Vector3[] v = new Vector3[seg*4];
		Vector3[] n = new Vector3[seg*4];
		Vector2[] u = new Vector2[seg*4];
		
		for (int i = 0; i < seg; i++) {
			v[i*4] = Quaternion.Euler(0.0f, ((float)i/(seg-1) - 0.5f)*angularSize, 0.0f) * new Vector3(0.0f, -h2, outerRadius);
			v[i*4+1] = Quaternion.Euler(0.0f, ((float)i/(seg-1) - 0.5f)*angularSize, 0.0f) * new Vector3(0.0f, +h2, outerRadius);
			v[i*4+2] = Quaternion.Euler(0.0f, ((float)i/(seg-1) - 0.5f)*angularSize, 0.0f) * new Vector3(0.0f, -h2, innerRadius);
			v[i*4+3] = Quaternion.Euler(0.0f, ((float)i/(seg-1) - 0.5f)*angularSize, 0.0f) * new Vector3(0.0f, +h2, innerRadius);
            
            // Turning +Z by the column's yaw gives that column's radial direction. Outer vertices
            // take it and inner vertices take its reverse. The top and bottom faces share these
            // vertices, so they are lit as if facing sideways.
            n[i*4] = Quaternion.Euler(0.0f, ((float)i/(seg-1) - 0.5f)*angularSize, 0.0f) * new Vector3(0.0f, 0, 1);
			n[i*4+1] = Quaternion.Euler(0.0f, ((float)i/(seg-1) - 0.5f)*angularSize, 0.0f) * new Vector3(0.0f, 0, 1);
			n[i*4+2] = Quaternion.Euler(0.0f, ((float)i/(seg-1) - 0.5f)*angularSize, 0.0f) * new Vector3(0.0f, 0, -1);
			n[i*4+3] = Quaternion.Euler(0.0f, ((float)i/(seg-1) - 0.5f)*angularSize, 0.0f) * new Vector3(0.0f, 0, -1);

			// u spreads 0 to 1 across the columns, and v marks bottom 0 and top 1.
			u[i*4] = new Vector2((float)i*1/(seg-1), 0);
			u[i*4+1] = new Vector2((float)i*1/(seg-1), 1);
			u[i*4+2] = new Vector2((float)i*1/(seg-1), 0);
			u[i*4+3] = new Vector2((float)i*1/(seg-1), 1);
		}
		
        // For seg 6 the walls fill t[0..59], the caps t[60..71], and the bottom and top faces from
        // t[72] on.
        int[] t = new int[4*(seg-1)*6 + 12 + 6*4*(seg-1)];
		for (int i = 0; i < seg-1; i++) {
			// Index i*4+k picks vertex k of column i. These triangles form the outer wall, and the
			// next pair forms the inner wall.
			t[i*12] = i*4; t[i*12+1] = (i+1)*4+1; t[i*12+2] = i*4+1;
			t[i*12+3] = i*4; t[i*12+4] = (i+1)*4; t[i*12+5] = (i+1)*4+1;
            
			t[i*12+6] = i*4+2; t[i*12+7] = i*4+3; t[i*12+8] = (i+1)*4+3;
			t[i*12+9] = i*4+2; t[i*12+10] = (i+1)*4+3; t[i*12+11] = (i+1)*4+2;
            
            // Bottom uses vertices 0 and 2 of both columns, and top uses 1 and 3.
            t[(seg +i)*12] = i*4; t[(seg +i)*12+1] = (i+1)*4+2; t[(seg +i)*12+2] = (i+1)*4;
			t[(seg +i)*12+3] = i*4; t[(seg +i)*12+4] = i*4+2; t[(seg +i)*12+5] = (i+1)*4+2;
            
			t[(seg +i)*12+6] = i*4+1; t[(seg +i)*12+7] = (i+1)*4+1; t[(seg +i)*12+8] = (i+1)*4+3;
			t[(seg +i)*12+9] = i*4+3; t[(seg +i)*12+10] = i*4+1; t[(seg +i)*12+11] = (i+1)*4+3;
			
		}
		// These close the ends at the first and last columns.
		t[(seg-1)*12] = 0; t[(seg-1)*12+1] = 1; t[(seg-1)*12+2] = 3;
		t[(seg-1)*12+3] = 0; t[(seg-1)*12+4] = 3; t[(seg-1)*12+5] = 2;
		
		t[(seg-1)*12+6] = (seg-1)*4; t[(seg-1)*12+7] = (seg-1)*4+3; t[(seg-1)*12+8] = (seg-1)*4+1;
		t[(seg-1)*12+9] = (seg-1)*4; t[(seg-1)*12+10] = (seg-1)*4+2; t[(seg-1)*12+11] = (seg-1)*4+3;

        Mesh mesh = new Mesh();
        mesh.vertices = v;
        mesh.normals = n;
        mesh.uv = u;
        mesh.triangles = t;
        return mesh;
    }
}
