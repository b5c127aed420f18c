using System;
using UnityEngine;

/// <summary>
/// Plays a timed skid sound, toggles tyre smoke and lays skid-mark quads while the wheel's sideways
/// slip is at or above skidat.
/// </summary>
public class skiddingsound : MonoBehaviour
{
    public GameObject skidsound;
    public GameObject skidsmoke;
    public float skidat = 1f;
    private float currentfriction;
    public float soundemm = 15f;
    private float soundwait;
    private int skidding;
    private Vector3[] lastpos = new Vector3[2];
    public Material skidmaterial;
    public float markwidth = 0.2f;

    public skiddingsound()
    {
    }

    private void Start()
    {
    }

    private void Update()
    {
        WheelHit hit = new WheelHit();
        WheelCollider component = (WheelCollider) base.gameObject.transform.GetComponent(typeof(WheelCollider));
        component.GetGroundHit(out hit);
        this.currentfriction = Mathf.Abs(hit.sidewaysSlip);
        // soundwait counts down from 1 at soundemm per second, so with soundemm 15 a new sound can
        // start about every 1/15 s.
        if ((this.skidat <= this.currentfriction) && (this.soundwait <= 0f))
        {
            UnityEngine.Object.Instantiate(this.skidsound, hit.point, Quaternion.identity);
            this.soundwait = 1f;
        }
        // Decrements every frame, so soundwait goes negative while not skidding and the first skid
        // frame plays at once.
        this.soundwait -= Time.deltaTime * this.soundemm;
        if (this.skidat <= this.currentfriction)
        {
            this.skidsmoke.particleEmitter.emit = true;
            this.skidmesh();
        }
        else
        {
            this.skidsmoke.particleEmitter.emit = false;
            // Resetting makes the next skid start a fresh strip instead of joining to the old end
            // points.
            this.skidding = 0;
        }
    }

    /// <summary>
    /// Builds one quad per frame as a new object, each left to destroytimer for removal.
    /// </summary>
    private void skidmesh()
    {
        WheelHit hit = new WheelHit();
        WheelCollider component = (WheelCollider) base.gameObject.transform.GetComponent(typeof(WheelCollider));
        component.GetGroundHit(out hit);
        GameObject obj2 = new GameObject("Mark");
        MeshFilter filter = obj2.AddComponent("MeshFilter") as MeshFilter;
        MeshRenderer renderer = obj2.AddComponent("MeshRenderer") as MeshRenderer;
        Mesh mesh = new Mesh();
        Vector3[] vectorArray = new Vector3[4];
        int[] numArray = new int[] { 0, 1, 2, 2, 3, 0 };
        // On the first frame both edges sit at the same point, giving a zero-length quad that only
        // seeds lastpos.
        if (this.skidding == 0)
        {
            // The 0.01 lift keeps the mark just above the ground to avoid z-fighting.
            vectorArray[0] = hit.point + (Quaternion.Euler(base.transform.eulerAngles.x, base.transform.eulerAngles.y, base.transform.eulerAngles.z) * new Vector3(this.markwidth, 0.01f, 0f));
            vectorArray[1] = hit.point + (Quaternion.Euler(base.transform.eulerAngles.x, base.transform.eulerAngles.y, base.transform.eulerAngles.z) * new Vector3(-this.markwidth, 0.01f, 0f));
            vectorArray[2] = hit.point + (Quaternion.Euler(base.transform.eulerAngles.x, base.transform.eulerAngles.y, base.transform.eulerAngles.z) * new Vector3(-this.markwidth, 0.01f, 0f));
            vectorArray[3] = hit.point + (Quaternion.Euler(base.transform.eulerAngles.x, base.transform.eulerAngles.y, base.transform.eulerAngles.z) * new Vector3(this.markwidth, 0.01f, 0f));
            this.lastpos[0] = vectorArray[2];
            this.lastpos[1] = vectorArray[3];
            this.skidding = 1;
        }
        else
        {
            // Reusing the previous far edge joins this quad to the last one without a gap.
            vectorArray[1] = this.lastpos[0];
            vectorArray[0] = this.lastpos[1];
            vectorArray[2] = hit.point + (Quaternion.Euler(base.transform.eulerAngles.x, base.transform.eulerAngles.y, base.transform.eulerAngles.z) * new Vector3(-this.markwidth, 0.01f, 0f));
            vectorArray[3] = hit.point + (Quaternion.Euler(base.transform.eulerAngles.x, base.transform.eulerAngles.y, base.transform.eulerAngles.z) * new Vector3(this.markwidth, 0.01f, 0f));
            this.lastpos[0] = vectorArray[2];
            this.lastpos[1] = vectorArray[3];
        }
        mesh.vertices = vectorArray;
        mesh.triangles = numArray;
        mesh.RecalculateNormals();
        Vector2[] vectorArray2 = new Vector2[mesh.vertices.Length];
        for (int i = 0; i < vectorArray2.Length; i++)
        {
            // UVs come from world x/z, so the texture tiles seamlessly across joined quads.
            vectorArray2[i] = new Vector2(mesh.vertices[i].x, mesh.vertices[i].z);
        }
        mesh.uv = vectorArray2;
        filter.mesh = mesh;
        renderer.renderer.material = this.skidmaterial;
        obj2.AddComponent<destroytimer>();
    }
}
