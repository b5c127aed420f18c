using UnityEngine;                               //required for Unity
using System.Collections;                        //required for C# Collection features

public class pathscript : MonoBehaviour
{ 
	public Transform[]path;               //This is the array of path nodes where the cars will drive
	public Color raycolor = new Color();  //The color which is used to indicate the nodes of the path
	void Start ()
	{
		// At play the inspector colour is replaced by yellow.
		raycolor = Color.yellow;   //Set the color to yellow
	}
	//end start
	void OnDrawGizmos ()                   //Function to show hints in the scene view
	{
		Gizmos.color = raycolor;
		// Rebuilt on every draw so added or moved nodes show at once; the result includes this
		// object, which is skipped.
		path = gameObject.GetComponentsInChildren<Transform> ();

		for (int i=0; i<path.Length; i++) {
			if (path [i] != gameObject.transform) {
				Vector3 pos1 = path [i].position;     //store position of first node
				// Each node links back to the previous entry; nothing joins the last node to the
				// first.
				if (i > 0) {
					Vector3 pos2 = path [i - 1].position; //store position of previous 
					if (path [i - 1] != gameObject.transform)
						Gizmos.DrawLine (pos2, pos1);  //Draw a ray between them
					Gizmos.DrawWireSphere (pos1, 0.1f);  //draw a sphere to show node
				} 
			}
		} 
	}
	//end OnDrawGizmos
	// Update is called once per frame
	void Update ()
	{
	}
	//end update
}
//end pathscript
