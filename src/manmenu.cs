/*
 * Draws the main menu scaled from a 1280×800 layout and starts the interstitial ad service. Play
 * lifts this object 40 units and switches to a two-position car selection whose arrow buttons
 * slide it sideways; the other buttons open external store pages.
 */
using UnityEngine;

public class manmenu : MonoBehaviour {
	public GUIStyle mainmenuS;
	public Rect mainmenu;
	public Rect play;
	public GUIStyle playS;
	public Rect moregames;
	public GUIStyle moregamesS;
	public Rect rateus;
	public GUIStyle rateusS;
	public Rect right;
	public GUIStyle rightS;
	public Rect left;
	public GUIStyle leftS;
	
	public float native_width = 1280.0f;
	public float native_height = 800.0f;
	bool once;	
	float timer;
	public Vector3 target;
	public int move;
	bool carselect;	
	void OnGUI () {
		
		float currentwidth = Screen.width / native_width;
		float currentheight = Screen.height / native_height;
		GUI.matrix = Matrix4x4.TRS(new Vector3(0,0,0), Quaternion.identity, new Vector3(currentwidth, currentheight, 1));
		
		GUI.Box(mainmenu,"  ",mainmenuS);
		
		if(carselect == false)
		{
			if(GUI.Button(play,string.Empty,playS))
			{
				Vector3 raised = transform.position;
				raised.y = raised.y +40.0f;
				transform.position = raised;
				target = transform.position;
				carselect= true;
			}
			if(GUI.Button(moregames,string.Empty,moregamesS))
			{
				Application.OpenURL("https://play.google.com/store/apps/developer?id=Example+Studio");
			}
			if(GUI.Button(rateus,string.Empty,rateusS))
			{
				Application.OpenURL("https://play.google.com/store/apps/details?id=com.examplestudio.taxi.app");
			}
		}
		
		if(carselect == true)
		{	
			// Each OnGUI call moves the object 1.5·deltaTime of the remaining distance toward
			// target.
			transform.position = Vector3.Lerp(transform.position,target, 1.5f* Time.deltaTime);
			
			// move stays within 0..1: right shifts target 40 units left only from 1, and left
			// shifts it 40 units right only from 0.
			if(GUI.Button(right,string.Empty,rightS)&& move>0)
			{
				target.x = target.x-40.0f;
				move--;
			}
			if(GUI.Button(left,string.Empty,leftS)&& move <1)
			{
				target.x = target.x+40.0f;
				move++;
			}
			
		}
	}
	

	// Use this for initialization
	void Start () {
		
		HeyzapAds.start("YOUR_HEYZAP_PUBLISHER_ID", HeyzapAds.FLAG_NO_OPTIONS);
		HZInterstitialAd.fetch("default");
		
		once = true;
		timer= 3.0f;
		carselect =false;
	}
	
	// Update is called once per frame
	void Update () {
		timer = timer- Time.deltaTime;
		// A second interstitial is loaded once, three seconds after Start.
		if(once )
		{
			if(timer<=0)
			{
				AdmobAdds.Load_Interstitial();
				once =false;
			}
		}
	}
}
