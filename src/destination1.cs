/*
 * Handles a fare's drop-off point and its timers. Once setdest lowers this object and sets its
 * flags, Update turns the static distance and passenger type into a time allowance, adds it to
 * carcamerascript.maintime and counts it down. Staying in the trigger pays the fare, leaves a
 * passenger model behind and raises this object and the arrow back up. A timeout does the same
 * raise but takes the allowance back.
 */
using UnityEngine;

public class destination1 : MonoBehaviour {
	
	public GameObject passangerred;
	public GameObject passangergreen;
	public GameObject passangerblue;
	public GameObject customer;
	public static int type = 0;
	public float destTime;
	public bool togTimer;
	
	public static float distance;
	
	public bool timerset;
	public GUIStyle timeS;
	public  Rect timeR;
	
	public bool toggle;
	public float timwasset;
	
	public float droptime;
	public float changetime;
	
	public bool droptimer;
	public bool changetimer;
	
	public float native_width = 1280.0f;
	public float native_height = 800.0f;
	
	void Start () {
		
		type =0;
		togTimer=false;
		distance = 0.0f;

		toggle = false;
		timwasset =0.0f;
		
		droptime = 2.0f;
		droptimer = false;
		
		changetime =5.0f;
		changetimer = false;
	}
	
	void OnTriggerStay(Collider col)
	{
		// droptime counts down from 2 only while the taxi stays inside, and OnTriggerExit resets
		// it, so the taxi must wait about two seconds in a single stay.
		if(col.gameObject.tag =="taxi" && droptime>0){
			droptimer = true;
		}
		if(col.gameObject.tag =="taxi" && droptime<0)
		{
			Vector3 pos = gameObject.transform.position;
			pos.y = 0;
			
			// The fare follows the static type that passanger set at pickup: type 0 pays 5, type 1
			// pays 10 and type 2 pays 17.
			if(type == 0)
			{
				customer =(GameObject)Instantiate(passangergreen, pos,Quaternion.identity );	
				customer.transform.collider.enabled =false;
				customer.rigidbody.useGravity = false;
				carcamerascript.money +=5;
			}
			else if(type == 1)
			{
				customer =(GameObject)Instantiate(passangerblue,pos,Quaternion.identity);
				customer.transform.collider.enabled =false;
				customer.rigidbody.useGravity = false;
				carcamerascript.money += 10;
			}
			else if(type==2)
			{
				customer =(GameObject)Instantiate(passangerred,pos,Quaternion.identity);
				customer.transform.collider.enabled =false;
				customer.rigidbody.useGravity = false;
				carcamerascript.money +=17;
			}
			
			
			
			carcontrollscript.pasangeronboard =false;
			carcontrollscript.destset = false;
			Vector3 destpos = transform.position;
			destpos.y = destpos.y+20;
			transform.position = destpos;
			Vector3 arrowpos = carcontrollscript.pointer.transform.position;
			arrowpos.y =arrowpos.y+20;
			carcontrollscript.pointer.transform.position =arrowpos;
			destTime =0;
			togTimer=false;
			toggle = false;
			
			droptime = 2.0f;
			droptimer=false;
			
			// This starts a 5-second countdown in Update, after which the dropped passenger's
			// collider and gravity are switched back on.
			changetimer =true;

		}
	}
	
	void OnTriggerExit(Collider col)
	{
		if(col.gameObject.tag =="taxi"){
			droptimer =false;
			droptime = 2.0f;
		}
	}
	
	void Update()
	{
		if(changetimer==true)
		{
			changetime  = changetime - Time.deltaTime;
		}
		
		if(changetime <=0)
		{
			try{
			
			customer.transform.collider.enabled = true;
			customer.rigidbody.useGravity = true;
		
			// If no fare is on board, a waiting green passenger is replaced by a blue one and a
			// blue one by a red one. The timer reset below runs even if these steps throw.
			if(customer.tag =="green" && carcontrollscript.pasangeronboard == false)
			{
					
				Instantiate(passangerblue,customer.transform.position,Quaternion.identity);
				Destroy(customer);
			}
			else if(customer.tag =="blue" && carcontrollscript.pasangeronboard == false)
			{
				Instantiate(passangerred,customer.transform.position,Quaternion.identity);
				Destroy(customer);
			}
			}
			catch{
				
			}
			
			changetime =5.0f;
			changetimer = false;
		}
			
		if(droptimer == true)
		{
			droptime = droptime - Time.deltaTime;
		}
		// toggle makes the allowance count only once per fare. Because this check comes before the
		// timerset block, maintime grows on the frame after destTime is computed.
		if(destTime>0 && toggle==false)
		{
			carcamerascript.maintime +=destTime;
			toggle=true;
		}
		if(timerset == true)
		{
			if(type ==0)
			{
				// The allowance is distance/10 plus 40, 30 or 15 by type. For example, distance
				// 200 with type 1 gives 20 + 30 = 50 seconds.
				destTime = distance/10.0f;
				destTime = destTime+40;
				timwasset =destTime;
			}
			else if(type==1)
			{
				destTime = distance/10.0f;
				destTime = destTime+30;
				timwasset =destTime;
			}
			else if(type ==2)
			{
				destTime = distance/10.0f;
				destTime = destTime+15;
				timwasset =destTime;
			}
			timerset= false;
		}	
		if(togTimer==true)
		{
			destTime -=Time.deltaTime;
		}
		if(togTimer == true && destTime <= 0)
		{
			carcontrollscript.pasangeronboard =false;
			carcontrollscript.destset =false;
			Vector3 pos = transform.position;
			pos.y = pos.y+20;
			transform.position =pos;
			
			Vector3 pos1 = carcontrollscript.pointer.transform.position;
			pos1.y = pos1.y+20;
			carcontrollscript.pointer.transform.position = pos1;
			
			// timwasset holds the full allowance, so a missed delivery removes everything that was
			// granted, such as those 50 seconds.
			carcamerascript.maintime -= timwasset;
			destTime = 0;
			togTimer=false;
			toggle= false;
		}
	}
	
	void OnGUI()
	{
		float currentwidth = Screen.width / native_width;
		float currentheight = Screen.height / native_height;
		GUI.matrix = Matrix4x4.TRS(new Vector3(0,0,0), Quaternion.identity, new Vector3(currentwidth, currentheight, 1));
		
		if(togTimer ==true)
		{
			GUI.Box(timeR,"      "+Mathf.RoundToInt(destTime), timeS);
		}
	}
}
