/*
 * Turns a mesh's vertex heights into a moving sine wave on every frame, reading sine values from a
 * 360-entry table built once in Start.
 */
using UnityScript.Lang;

[System.Serializable]
public class mesh_waves : UnityEngine.MonoBehaviour
{
    public float waves_heightor = 0.25f;
    public float waves_speedor = 12f;
    private float[] sin_table;

    public virtual void Start()
    {
        sin_table = new float[360];

        for (int i = 0; i < 360; i++)
        {
            this.sin_table[i] = UnityEngine.Mathf.Sin(0.0174532924f * i);
        }
    }

    public virtual void Update()
    {
        // Editing sharedMesh changes every object that uses this mesh.
        UnityEngine.Mesh mesh = (this.GetComponent(typeof(UnityEngine.MeshFilter)) as UnityEngine.MeshFilter).sharedMesh;
        UnityEngine.Vector3[] vertices = mesh.vertices;
        UnityEngine.Vector3[] normals = mesh.normals;
        for (int i = 0; i < vertices.Length; i++)
        {
            // Phase is speed * time + 2 * index radians, wrapped into [0, 2π) and turned into
            // whole degrees (0–359). Example: at time 0, vertex 1 has phase 2 rad, which maps to
            // index 114, giving sin ≈ 0.91 and height ≈ 0.23.
            vertices[i].y = this.sin_table[(int)UnityEngine.Mathf.Floor(57.29578f * UnityEngine.Mathf.Repeat(this.waves_speedor * UnityEngine.Time.time + i * 2, 6.283185f))] * this.waves_heightor;
        }
        mesh.vertices = vertices;
        mesh.RecalculateNormals();
    }

    public virtual void Main()
    {
    }
}
