using UnityEngine;

public class car2 : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	}
	//end Start
	void OnMouseDown ()
	{
		// Index 1 is stored statically before the "AI" scene loads.
		carcamerascript.selectedcar = 1;
		Application.LoadLevel ("AI");
	}
	//end OnMouseDown
	// Update is called once per frame
	void Update ()
	{
	}
	//end Update
}
