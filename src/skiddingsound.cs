/*
 * Lays skid marks, smoke and skid sounds under a wheel. Each frame Update reads the ground contact
 * of the WheelCollider on this object and compares the absolute sideways slip with skidat. While
 * slip reaches that threshold, smoke emission stays on and skidmesh adds one quad per frame, each
 * joined to the edge where the previous one ended. When slip drops below it, smoke stops and
 * skidding resets so the next mark begins a new strip.
 */
using UnityEngine;

public class skiddingsound : MonoBehaviour
{
    public GameObject skidsound;
    public GameObject skidsmoke;
    public float skidat = 1f;
    private float currentfriction;
    public float soundemm = 15f;
    private float soundwait;
    /// <summary>
    /// 0 makes the next mark start a new strip; 1 makes it continue from lastpos.
    /// </summary>
    private int skidding;
    private Vector3[] lastpos = new Vector3[2];
    public Material skidmaterial;
    public float markwidth = 0.2f;

    private void Start()
    {
    }

    private void Update()
    {
        WheelHit hit;
        WheelCollider wheel = GetComponent<WheelCollider>();
        wheel.GetGroundHit(out hit);
        this.currentfriction = Mathf.Abs(hit.sidewaysSlip);
        if ((this.skidat <= this.currentfriction) && (this.soundwait <= 0f))
        {
            Instantiate(this.skidsound, hit.point, Quaternion.identity);
            // With soundemm at 15 this wait runs out after about 1/15 s, so sounds spawn at most
            // roughly fifteen times a second.
            this.soundwait = 1f;
        }
        this.soundwait -= Time.deltaTime * this.soundemm;
        if (this.skidat <= this.currentfriction)
        {
            this.skidsmoke.particleEmitter.emit = true;
            this.skidmesh();
        }
        else
        {
            this.skidsmoke.particleEmitter.emit = false;
            this.skidding = 0;
        }
    }

    private void skidmesh()
    {
        WheelHit hit;
        WheelCollider wheel = GetComponent<WheelCollider>();
        wheel.GetGroundHit(out hit);
        GameObject mark = new GameObject("Mark");
        MeshFilter filter = mark.AddComponent<MeshFilter>();
        MeshRenderer renderer = mark.AddComponent<MeshRenderer>();
        Mesh mesh = new Mesh();
        Vector3[] vertices = new Vector3[4];
        int[] triangles = new int[] { 0, 1, 2, 2, 3, 0 };
        if (this.skidding == 0)
        {
            // Both pairs of corners coincide, giving a zero-area quad that only records a line
            // markwidth to each side of the contact, 0.01 up, turned with the wheel.
            vertices[0] = hit.point + (Quaternion.Euler(transform.eulerAngles.x, transform.eulerAngles.y, transform.eulerAngles.z) * new Vector3(this.markwidth, 0.01f, 0f));
            vertices[1] = hit.point + (Quaternion.Euler(transform.eulerAngles.x, transform.eulerAngles.y, transform.eulerAngles.z) * new Vector3(-this.markwidth, 0.01f, 0f));
            vertices[2] = hit.point + (Quaternion.Euler(transform.eulerAngles.x, transform.eulerAngles.y, transform.eulerAngles.z) * new Vector3(-this.markwidth, 0.01f, 0f));
            vertices[3] = hit.point + (Quaternion.Euler(transform.eulerAngles.x, transform.eulerAngles.y, transform.eulerAngles.z) * new Vector3(this.markwidth, 0.01f, 0f));
            this.lastpos[0] = vertices[2];
            this.lastpos[1] = vertices[3];
            this.skidding = 1;
        }
        else
        {
            // The previous trailing corners become this quad's leading edge, swapped so the
            // triangle winding matches the new corners.
            vertices[1] = this.lastpos[0];
            vertices[0] = this.lastpos[1];
            vertices[2] = hit.point + (Quaternion.Euler(transform.eulerAngles.x, transform.eulerAngles.y, transform.eulerAngles.z) * new Vector3(-this.markwidth, 0.01f, 0f));
            vertices[3] = hit.point + (Quaternion.Euler(transform.eulerAngles.x, transform.eulerAngles.y, transform.eulerAngles.z) * new Vector3(this.markwidth, 0.01f, 0f));
            this.lastpos[0] = vertices[2];
            this.lastpos[1] = vertices[3];
        }
        mesh.vertices = vertices;
        mesh.triangles = triangles;
        mesh.RecalculateNormals();
        Vector2[] uvs = new Vector2[mesh.vertices.Length];
        for (int i = 0; i < uvs.Length; i++)
        {
            // UVs come from world x and z, so the texture tiles in world space rather than per
            // quad.
            uvs[i] = new Vector2(mesh.vertices[i].x, mesh.vertices[i].z);
        }
        mesh.uv = uvs;
        filter.mesh = mesh;
        renderer.material = this.skidmaterial;
        mark.AddComponent<destroytimer>();
    }
}
