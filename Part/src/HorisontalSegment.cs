/*
 * Builds at Start a curved block: a slice of a ring between innerRadius and outerRadius, height
 * units tall, spanning angle degrees around local Y and centered on +Z, split into segments
 * columns. Awake finds or adds the mesh components. Start assigns the material, or a copy of the
 * Brick material from Resources, then the generated mesh. Every vertex takes a vertical normal.
 */
using UnityEngine;

[RequireComponent (typeof(MeshFilter))]
[RequireComponent (typeof(MeshRenderer))]
[ExecuteInEditMode]
public class HorisontalSegment : MonoBehaviour {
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
            // The loaded asset is copied into a new Material rather than assigned directly.
            meshRenderer.material = new Material(Resources.Load("Materials/Brick") as Material);
        }
        // The fields are read only here, so changing them later does not reshape the mesh.
        meshFilter.mesh = CreateMesh(angle, height, segments, innerRadius, outerRadius);
    }
    
    /// <summary>
    /// seg must be at least 2, because each column's yaw and u divide by seg-1. Column i sits at
    /// yaw (i/(seg-1) - 0.5) * angularSize. With 45 degrees and 6 columns the yaws run from -22.5
    /// to 22.5 in 9-degree steps.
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
            
            // Each column has four vertices (outer bottom, outer top, inner bottom, inner top),
            // each shared by a wall and the bottom or top face, and they take that face's normal.
            n[i*4] = Quaternion.Euler(0.0f, ((float)i/(seg-1) - 0.5f)*angularSize, 0.0f) * new Vector3(0.0f, -1, 0);
			n[i*4+1] = Quaternion.Euler(0.0f, ((float)i/(seg-1) - 0.5f)*angularSize, 0.0f) * new Vector3(0.0f, 1, 0);
			n[i*4+2] = Quaternion.Euler(0.0f, ((float)i/(seg-1) - 0.5f)*angularSize, 0.0f) * new Vector3(0.0f, -1, 0);
			n[i*4+3] = Quaternion.Euler(0.0f, ((float)i/(seg-1) - 0.5f)*angularSize, 0.0f) * new Vector3(0.0f, 1, 0);

			// u runs from 0 to 1 across the columns, and v is 0 at the bottom and 1 at the top on
			// both radii.
			u[i*4] = new Vector2((float)i*1/(seg-1), 0);
			u[i*4+1] = new Vector2((float)i*1/(seg-1), 1);
			u[i*4+2] = new Vector2((float)i*1/(seg-1), 0);
			u[i*4+3] = new Vector2((float)i*1/(seg-1), 1);
		}
		
        // Each pair of neighbouring columns adds 12 entries for its outer and inner walls and 12
        // for its bottom and top faces. For seg 6 the walls fill t[0..59], the end caps t[60..71],
        // and the faces start at t[72].
        int[] t = new int[4*(seg-1)*6 + 12 + 6*4*(seg-1)];
		for (int i = 0; i < seg-1; i++) {
			// Index i*4+k picks vertex k of column i. These two triangles form the outer wall
			// between columns i and i+1, and the next two form the inner wall.
			t[i*12] = i*4; t[i*12+1] = (i+1)*4+1; t[i*12+2] = i*4+1;
			t[i*12+3] = i*4; t[i*12+4] = (i+1)*4; t[i*12+5] = (i+1)*4+1;
            
			t[i*12+6] = i*4+2; t[i*12+7] = i*4+3; t[i*12+8] = (i+1)*4+3;
			t[i*12+9] = i*4+2; t[i*12+10] = (i+1)*4+3; t[i*12+11] = (i+1)*4+2;
            
            // The bottom face joins vertices 0 and 2 of both columns, and the top face joins
            // vertices 1 and 3.
            t[(seg +i)*12] = i*4; t[(seg +i)*12+1] = (i+1)*4+2; t[(seg +i)*12+2] = (i+1)*4;
			t[(seg +i)*12+3] = i*4; t[(seg +i)*12+4] = i*4+2; t[(seg +i)*12+5] = (i+1)*4+2;
            
			t[(seg +i)*12+6] = i*4+1; t[(seg +i)*12+7] = (i+1)*4+1; t[(seg +i)*12+8] = (i+1)*4+3;
			t[(seg +i)*12+9] = i*4+3; t[(seg +i)*12+10] = i*4+1; t[(seg +i)*12+11] = (i+1)*4+3;
			
		}
		// The caps close the sides of the first and last columns and sit between the walls and the
		// faces.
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
