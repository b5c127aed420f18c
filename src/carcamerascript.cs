/*
 * Runs the in-game HUD, the round timer and the chase camera for the taxi. Start finds the object
 * tagged taxi and loads the saved score. Update counts the shared static maintime down, writes
 * money back every frame, and flags game over once time drops below zero. FixedUpdate picks the
 * yaw the camera should trail and sets the field of view, and LateUpdate eases the camera toward
 * that yaw and height. OnGUI draws money and time, plus the game-over and pause menus that freeze
 * or restore Time.timeScale.
 */
using UnityEngine;

public class carcamerascript : MonoBehaviour
{	
	public GameObject car;
	public GUIStyle cashS;
	public Rect cash;
	public Rect gametime;
	public GUIStyle gametimeS;
	public Rect play;
	public GUIStyle playS;
	public Rect pauseR;
	public GUIStyle pauseS;
	public Rect mainmenu;
	public GUIStyle mainmenuS;
	public Rect restart;
	public GUIStyle restartS;
	public Rect Gameover;
	public Rect Gameover1;
	public Rect Gameover2;
	public GUIStyle GameoverS;
	/// <summary>
	/// Shared with the other scripts: destination1 adds fares here, and Update saves it every frame
	/// under the PlayerPrefs key currentscore.
	/// </summary>
	public static float money=0;
	/// <summary>
	/// Seconds left in the round. destination1 adds a delivery allowance and takes it back on a
	/// miss, and hitting a passenger while a fare is on board costs 10.
	/// </summary>
	public static float maintime;
	public bool gameover_bool;
	public bool pause;
	public Texture2D pausemenu;
	private bool once;
	public static int level;
	public static int selectedcar;
	
	public Transform child;
	public float distance = 6.8f;
	public float height = 3.0f;
	public float rotationdamping = 3.0f;
	public float heightdamping = 2.0f;
	public float zoomratio = 0.7f;
	private Vector3 rotaionvector;
	public float defaultfov = 80.0f;
	
	public float native_width = 1280.0f;
	public float native_height = 800.0f;

	void OnGUI ()
	{
		
		// Layout rects are authored for 1280×800, and scaling the GUI matrix by screen size over
		// native size stretches them. For example, 1920×1080 gives factors of 1.5 and 1.35.
		float currentwidth = Screen.width / native_width;
		float currentheight = Screen.height / native_height;
		GUI.matrix = Matrix4x4.TRS(new Vector3(0,0,0), Quaternion.identity, new Vector3(currentwidth, currentheight, 1));
		
		GUI.Box(cash,"     "+Mathf.RoundToInt( money),cashS);
		GUI.Box(gametime,"         "+Mathf.RoundToInt(maintime),gametimeS);
		if(gameover_bool == true)
		{
			Time.timeScale = 0.0f;
			GUI.Box(Gameover,"  ",GameoverS);
			
			if(GUI.Button(Gameover1,string.Empty,mainmenuS))
			{
				Time.timeScale = 1.0f;
				Application.LoadLevel("mainmenu");
			}
			else if(GUI.Button(Gameover2,string.Empty,restartS))
			{
				// Time.timeScale is still 0 at this point, but Start sets it back to 1 in the
				// reloaded scene.
				Application.LoadLevel(Application.loadedLevel);
			}
		}	
		if(pause == true)
		{
			GUI.matrix = Matrix4x4.TRS(new Vector3(0,0,0), Quaternion.identity, new Vector3(currentwidth, currentheight, 1));
			GUI.Box(pauseR,string.Empty,pauseS);
			if(GUI.Button(play,string.Empty,playS))
			{
				pause = false;
				Time.timeScale = 1.0f;
			}
			if(GUI.Button(mainmenu,string.Empty,mainmenuS))
			{
				pause = false;
				Time.timeScale = 1.0f;
				Application.LoadLevel("mainmenu");
			}
			if(GUI.Button(restart,string.Empty,restartS))
			{
				pause = false;
				Time.timeScale = 1.0f;
				Application.LoadLevel(Application.loadedLevel);
			}
		}
	}
	
	void Start()
	{
		car = GameObject.FindGameObjectWithTag("taxi");
		maintime = 55.0f;
		Time.timeScale = 1.0f;
		money = PlayerPrefs.GetFloat("currentscore");
		defaultfov = 80;
		once = true;
		level = 0;
	}
	void Update()
	{
		PlayerPrefs.SetFloat("currentscore",money);
		maintime -= Time.deltaTime;
		if(maintime<0.0f)
		{
			gameover_bool = true;
			// once limits the game-over ad to a single showing per scene load, since this branch
			// runs on every frame after the timer expires.
			if(once&& HZInterstitialAd.isAvailable("default"))
			{
				HZInterstitialAd.show("default");
				once = false;
			}
		}	
		if(TouchControlsKit.InputManager.GetButtonDown("pause")&&pause==false)
		{
			pause = true;
			Time.timeScale =0.0f;
			if(HZInterstitialAd.isAvailable("default"))
			{
				HZInterstitialAd.show("default");
			}
		}
	}
	
	void LateUpdate()
	{
		float wantedrotationangle = rotaionvector.y;
		float wantedheight = car.transform.position.y + height;
		float currentrotationangle = this.gameObject.transform.eulerAngles.y;
		float currentheight = this.gameObject.transform.position.y;
		
		//angular damping
		currentrotationangle = Mathf.LerpAngle(currentrotationangle, wantedrotationangle, rotationdamping * Time.deltaTime);
		//height damping
		currentheight = Mathf.Lerp(currentheight, wantedheight, heightdamping * Time.deltaTime);
		
		Quaternion currentrotation = Quaternion.Euler(0, currentrotationangle, 0);
		
		Vector3 poschanger=car.gameObject.transform.position;
		poschanger.y = currentheight;
		this.gameObject.transform.position = poschanger;
		
		this.gameObject.transform.position -= currentrotation * Vector3.forward * distance;
		this.gameObject.transform.LookAt(car.transform.position);
	}
	
	void FixedUpdate()
	{
		Vector3 localvelocity = car.transform.InverseTransformDirection (car.gameObject.rigidbody.velocity);
		
		// Moving backwards faster than 0.5 along the car's own forward axis flips the wanted yaw
		// by 180, so LateUpdate swings the camera round to the car's front.
		if(localvelocity.z < -0.5)
		{
			rotaionvector.y = car.transform.eulerAngles.y + 180;
		}
		else
		{
			rotaionvector = car.transform.eulerAngles;
		}
		
		float speed = car.gameObject.rigidbody.velocity.magnitude;
		camera.fieldOfView = defaultfov + speed*zoomratio*Time.deltaTime;
		
		if(money<0)
		{
			print("gameover");
		}
	}
}
