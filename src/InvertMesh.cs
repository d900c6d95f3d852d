using UnityEngine;

// Usage: attach to a mesh that you want to flip arround (for example a 3D TextMesh text)
[RequireComponent (typeof(MeshFilter))]
public class InvertMesh : MonoBehaviour {

    // Use this for initialization
    void Start () {
        MeshFilter filter = this.GetComponent(typeof (MeshFilter)) as MeshFilter;
        if (filter != null)
        {
            // Reading filter.mesh gives this object its own mesh instance, so shared mesh assets
            // are not modified.
            Mesh mesh = filter.mesh;
     
            // Invert faces
            Vector3[] normals = mesh.normals;
            for(int i = 0; i < normals.Length; i++)
                normals[i] = -normals[i];
            mesh.normals = normals;
     
            for(int m = 0; m < mesh.subMeshCount; m++)
            {
                int[] triangles = mesh.GetTriangles(m);
                // Swapping two indices per triangle reverses the winding, so the other side's
                // faces render. The flipped normals above keep lighting consistent.
                for(int i = 0; i < triangles.Length; i += 3)
                {
                    int temp = triangles[i + 0];
                    triangles[i + 0] = triangles[i + 1];
                    triangles[i + 1] = temp;
                }
                mesh.SetTriangles(triangles, m);
            }
        }
    }
    
    // Update is called once per frame
    void Update () {
        
    }
}
