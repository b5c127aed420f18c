using UnityEngine;

/// <summary>
/// Destroys its own GameObject once destroyafter seconds have passed, 0.5 by default.
/// </summary>
public class destroytimer : MonoBehaviour {
	
	private float timer = 0.0f;
	public float destroyafter = 0.5f;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		timer +=Time.deltaTime;
		
		if(destroyafter <= timer)
		{
			Destroy(this.gameObject);
		}
	}
}
