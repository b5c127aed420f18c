using UnityEngine;

public class car1 : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	}
	//end Start
	void OnMouseDown ()
	{
		// Index 0 is stored statically before the "AI" scene loads.
		carcamerascript.selectedcar = 0;
		Application.LoadLevel ("AI");
	}
	//end OnMouseDown
	// Update is called once per frame
	void Update ()
	{
	}
	//end Update
}
//end car1
