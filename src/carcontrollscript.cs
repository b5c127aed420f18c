/*
 * Drives the taxi from touch and keyboard input, animates its wheel meshes, records recent
 * positions for respawning and hands out delivery destinations. FixedUpdate sets motor, coast and
 * steering values, then calls suspention, handbrake and enginesound in that order, so the motor
 * check reads the braked value handbrake left on the previous step. Update fills the 100-slot
 * position ring and turns the wheel meshes. It calls setdest once per fare and keeps the shared
 * pointer aimed at the destination.
 */
using UnityEngine;

public class carcontrollscript : MonoBehaviour
{
	public WheelCollider wheelfr = new WheelCollider();
	public WheelCollider wheelfl = new WheelCollider();
	public WheelCollider wheelbr = new WheelCollider();
	public WheelCollider wheelbl = new WheelCollider();
	
	public Rect meterR;
	public Rect meterp;
	
	public GameObject frtransform;
	public GameObject fltransform;
	public GameObject bltransform;
	public GameObject brtransform;
	
	public GameObject brakelightleft;
	public GameObject brakelightright;
	
	public Vector3 cOfMass;
	
	public float maxtorque = 50.0f;
	public float loweststeeratspeed = 50.0f;
	public float lowspeedsteearandgle = 1.0f;
	public float highspeedsteearandgle = 0.1f;
	public float deaccelerationspeed = 10;
	public float toprevspeed = 30;
	public float topspeed = 30;
	public float maxbraketorque = 50;
	public float currentspeed;
	public bool braked =false;
	
	float mysidewayfriction;
	float myforwardfriction;
	
	float slipsidewayfriction;
	float slipforwardfriction;
	
	public int[] gearratio;
	public Texture2D speedometer;
	public Texture2D speedometerpointer;
	public GameObject spark;
	public GameObject collisionsound;
	public GameObject headlights;
	bool headlightson;
	
	/// <summary>
	/// Static so that passanger and destination1 can set and clear it; it stays true from a pickup
	/// until the drop-off or timeout.
	/// </summary>
	public static bool pasangeronboard = false;
	public  GameObject[] destinations= new GameObject[8];
	public float accc = 0.05f;
	
	public float native_width = 1280.0f;
	public float native_height = 800.0f;
	
	public GameObject destination;
	public  static bool destset=false;
	public static Transform pointer;
	public  float respawntime;
	public  bool stopfinding;
	public  int i;
	
	public void brake()
	{
		braked =true;
	}
	
	void Start()
	{
		
		i=0;
		// Every slot starts at the start position, so a reset before the ring fills comes back here.
		for(int k=0; k<lastknwonpos.Length; k++)
			lastknwonpos[k] = transform.position;
		// The rear-right wheel's forward and sideways stiffness are saved here as the grip that
		// handbrake restores on release.
		rigidbody.centerOfMass =  cOfMass;
		myforwardfriction = wheelbr.forwardFriction.stiffness;
		mysidewayfriction = wheelbr.sidewaysFriction.stiffness;
		
		slipforwardfriction = 0.001f;
		slipsidewayfriction =0.0001f;
		
		pasangeronboard=false;
		destset=false;
		
		headlightson =false;
		respawntime =0;
		// Only selectedcar values 0 and 1 are handled; any other value keeps the body children,
		// mass and maxtorque as set in the scene.
		if(carcamerascript.selectedcar == 0)
		{
			gameObject.transform.Find("taxibody").gameObject.SetActive(true); 
			gameObject.transform.Find("Taxi").gameObject.SetActive(false); 
			gameObject.rigidbody.mass= 500.0f;
			maxtorque =600.0f;
		}
		else if(carcamerascript.selectedcar == 1)
		{
			gameObject.transform.Find("taxibody").gameObject.SetActive(false); 
			gameObject.transform.Find("Taxi").gameObject.SetActive(true); 
			gameObject.rigidbody.mass= 800.0f;
			maxtorque =650.0f;
		}
		
	}
	void FixedUpdate()
	{
		if (Input.GetKeyDown("h"))
		{
			if(headlightson == false){
				headlights.gameObject.SetActive(true);
				headlightson =true;
			}
			else{
				headlights.gameObject.SetActive(false);
				headlightson =false;
			}
		}
		// Speed comes from rear-left wheel spin: 6.28·radius·rpm scaled by 16/1000. For example,
		// radius 0.4 at 500 rpm gives about 20.1; the value is negative when the wheel turns
		// backwards.
		currentspeed =  6.28f * (wheelbl.radius * wheelbl.rpm * 16f/1000f);
		
		// Drive torque is applied only between -toprevspeed and topspeed and while not braked;
		// otherwise the rear wheels get zero motor torque.
		if(currentspeed < topspeed && currentspeed > -toprevspeed && braked==false)
		{
			wheelbr.motorTorque = maxtorque * TouchControlsKit.InputManager.GetAxis("vertical", "Horizontal")  * Time.deltaTime ;
			wheelbl.motorTorque = maxtorque * TouchControlsKit.InputManager.GetAxis("vertical", "Horizontal")  * Time.deltaTime ;
			
		}
		else
		{
			wheelbr.motorTorque = 0;
			wheelbl.motorTorque = 0;
		}
		
		// With neither Vertical nor the touch accelerator held, a light brake torque on the rear
		// wheels slows the car like engine braking.
		if(!Input.GetButton("Vertical") && !TouchControlsKit.InputManager.GetButton("vertical"))
		{
			wheelbr.brakeTorque = deaccelerationspeed;
			wheelbl.brakeTorque = deaccelerationspeed;
			
		}
		else
		{
			wheelbr.brakeTorque = 0;
			wheelbl.brakeTorque = 0;
		}
		
		if(Input.GetKey("s") || Input.GetKey("down")|| braked== true)
		{
			
			brakelightright.gameObject.SetActive(true);
			brakelightleft.gameObject.SetActive(true);
			
		}
		else{
			brakelightright.gameObject.SetActive(false);
			brakelightleft.gameObject.SetActive(false);
		}
		// Lerp clamps the speed ratio to 0..1. At speed 25 with loweststeeratspeed 50, the angle
		// is Lerp(1, 0.1, 0.5) = 0.55, doubled to 1.1 at full input; from 50 upward it stays 0.2.
		float speedratio = gameObject.rigidbody.velocity.magnitude / loweststeeratspeed;
		float steeringangle = Mathf.Lerp(lowspeedsteearandgle, highspeedsteearandgle, speedratio);
		
		steeringangle = steeringangle * 2.0f * TouchControlsKit.InputManager.GetAxis("steeringWheel", "Horizontal");
		
		wheelfl.steerAngle = steeringangle;
		wheelfr.steerAngle = steeringangle;
		
		suspention();
		handbrake();
		enginesound();
		
	}
	void Update()
	{	if(stopfinding ==false){
		// Each frame writes slot i and advances i. When i reaches 100, the next frame only wraps
		// it to 0 and records nothing. Recording pauses while stopfinding is set.
		if(i<lastknwonpos.Length){
			lastknwonpos[i] = transform.position;
			i++;
		}
		else{
			i=0;
		}
		}
		// respawntime grows only while the car stays in contact with a streetcar, so about five
		// seconds stuck against one, or the reset button, respawns the car.
		if(respawntime>5.0f || TouchControlsKit.InputManager.GetButtonDown("reset"))
		{
			// The slot read is the oldest, i, about 2 s back (slot 0 when i is 100). The stored
			// position is lifted 4 units and the car is set upright.
			int oldest = i % lastknwonpos.Length;
			lastknwonpos[oldest].y = lastknwonpos[oldest].y+4.0f;
			transform.position = lastknwonpos[oldest];
			transform.rotation = Quaternion.identity;
			
			respawntime=0f;
			stopfinding = false;
		}
		frtransform.transform.Rotate(wheelfr.rpm/60f*360f*Time.deltaTime,0,0);
		fltransform.transform.Rotate(wheelfl.rpm/60f*360f*Time.deltaTime,0,0);
		brtransform.transform.Rotate(wheelbr.rpm/60f*360f*Time.deltaTime,0,0);
		bltransform.transform.Rotate(wheelbl.rpm/60f*360f*Time.deltaTime,0,0);
		
		Vector3 euler = new Vector3(0,wheelfr.steerAngle,0);
		Vector3 euler1 = new Vector3(0,wheelfl.steerAngle,0);
		frtransform.transform.localEulerAngles =euler;
		fltransform.transform.localEulerAngles = euler1;
		
		if(pasangeronboard==true && destset ==false)
		{
			setdest();
			destset = true;
		}
		
		if(pasangeronboard == true)
		{
			pointer.LookAt(destination.transform.position);
		}
	}
	
	void setdest()
	{
		int random =Random.Range(0,destinations.Length);
		destination =destinations[random];
		Vector3 pos = destination.transform.position;
		// The chosen destination and the car's arrow child are each lowered 20 units. destination1
		// raises both by 20 when the fare ends, so these offsets must match.
		pos.y = pos.y-20;
		destination.transform.position = pos;
		destination1 td = destination.GetComponent<destination1>();
		// These flags make destination1 compute the time allowance from the static distance on its
		// next Update and start counting it down.
		td.timerset = true;
		td.togTimer =true;
		destination1.distance = Vector3.Distance(pos,transform.position);
		Transform[] trans =gameObject.GetComponentsInChildren<Transform>();
		
		for(int i=0; i<trans.Length; i++)
		{
			if(trans[i].tag =="arrow")
			{
				Vector3 pos1 = trans[i].transform.position;
				pos1.y =pos1.y-20;
				trans[i].transform.position = pos1;
				pointer = trans[i];
			}
		}
	}
	void OnGUI()
	{
		float currentwidth = Screen.width / native_width;
		float currentheight = Screen.height / native_height;
		GUI.matrix = Matrix4x4.TRS(new Vector3(0,0,0), Quaternion.identity, new Vector3(currentwidth, currentheight, 1));
		
		GUI.DrawTexture(meterR,speedometer);
		float angle;
		// The needle maps |currentspeed| / topspeed onto 0..180 degrees, clamped by Lerp. For
		// example, 15 of 30 gives 90, whether moving forwards or in reverse.
		float velocity = currentspeed / topspeed;
		
		if(currentspeed >=0)
		{	angle = Mathf.Lerp(0,180,velocity);
		}
		else
		{	angle = Mathf.Lerp(0,180, -velocity);
		}
		GUIUtility.RotateAroundPivot(angle, new Vector2(Screen.width/1.16f,Screen.height/1.55f));
		GUI.DrawTexture(meterp,speedometerpointer);
	}
	
	void OnCollisionStay(Collision other)
	{
		
		if(other.transform.tag == "streetcar")
		{
			respawntime = respawntime+ Time.deltaTime;
			stopfinding = true;
			
		}
	}	
	
	public  Vector3[] lastknwonpos=new Vector3[100];
	void OnCollisionEnter(Collision other)
	{	
		if(other.transform != gameObject.transform)
		{
			if(other.contacts.Length > 0)
			{	
				// Contacts with the passenger tags red, blue and green make no effects; any other
				// contact spawns one spark and one sound object per contact point.
				if(other.gameObject.tag !="red" && other.gameObject.tag != "blue" && other.gameObject.tag != "green"){
					for(int i=0; i<other.contacts.Length; i++)
					{			
						Instantiate(spark,other.contacts[i].point, Quaternion.identity);
						Instantiate(collisionsound,other.contacts[i].point, Quaternion.identity);
					}
				}
			}
		}
	}
	
	void setslip( float currentforwardfriction,float currentsidewaysfriction)
	{
		
		// WheelFrictionCurve is a struct, so the rear-left curves are copied, their stiffness is
		// changed, and the copies are assigned to both rear wheels.
		WheelFrictionCurve side1 = wheelbl.sidewaysFriction;
		WheelFrictionCurve forward1 = wheelbl.forwardFriction;
		
		side1.stiffness =currentsidewaysfriction;
		forward1.stiffness = currentforwardfriction;
		
		wheelbr.forwardFriction = forward1;
		wheelbr.sidewaysFriction = side1;
		wheelbl.forwardFriction = forward1;
		wheelbl.sidewaysFriction = side1;
	}
	void handbrake()
	{
		// braked mirrors the handbrake button on each fixed step, so a value set through brake()
		// lasts only until the next call here.
		if(TouchControlsKit.InputManager.GetButton("handbrake"))
		{
			braked =true;
		}
		else{
			braked =false;
		}
		if(braked)
		{
			
			wheelfr.brakeTorque = maxbraketorque;
			wheelfl.brakeTorque = maxbraketorque;
			
			wheelbr.motorTorque =0;
			wheelbl.motorTorque =0;
			
			// Above speed 1, rear grip drops to 0.001 forward and 0.0001 sideways so the back end
			// slides; at lower speeds both stiffness values are set to 1.
			if(gameObject.rigidbody.velocity.magnitude > 1)
			{
				setslip(slipforwardfriction,slipsidewayfriction);
				
			}
			else
			{
				setslip(1f,1f);
			}
		}
		else
		{
			wheelfr.brakeTorque = 0;
			wheelfl.brakeTorque = 0;
			setslip(myforwardfriction, mysidewayfriction);
			
		}
		
		
	}
	void enginesound()
	{
		// gearratio holds rising speed thresholds, and the last threshold passed sets the pitch.
		// With {20, 40, 60} and speed 30, z=0 gives 30/20 + 0.2 = 1.7, then z=1 breaks. Below the
		// first threshold the pitch is left unchanged.
		for(int z=0; z< gearratio.Length; z++)
		{
			if(gearratio[z] > currentspeed)
			{
				break;
			}
			float minrange =0f;
			float maxrange=0f;
			if(z==0)
			{
				 minrange =0f;
				 maxrange = gearratio[z];
			}
			else
			{
				 minrange =gearratio[z-1];
				 maxrange = gearratio[z];
			}
			
			float enginepitch = (currentspeed - minrange) / (maxrange - minrange) + 0.2f;
			gameObject.audio.pitch = enginepitch;
		}
	}
	
	void suspention()
	{
		
		
		RaycastHit hit;
		Vector3 wheelpos;
		
		// Each wheel casts downward over radius plus suspension travel. On a hit, the mesh sits
		// one radius above the ground point; otherwise it hangs at full extension.
		if(Physics.Raycast(wheelfl.transform.position, -wheelfl.transform.up, out hit, (wheelfl.radius + wheelfl.suspensionDistance)))
			wheelpos = hit.point + wheelfl.transform.up * wheelfl.radius;
		else
			wheelpos = wheelfl.transform.position - wheelfl.transform.up * wheelfl.suspensionDistance;
		fltransform.transform.position = wheelpos;
		
		if(Physics.Raycast(wheelfr.transform.position, -wheelfr.transform.up, out hit, (wheelfr.radius + wheelfr.suspensionDistance)))
			wheelpos = hit.point + wheelfr.transform.up * wheelfr.radius;
		else
			wheelpos = wheelfr.transform.position - wheelfr.transform.up * (wheelfr.suspensionDistance);
		frtransform.transform.position = wheelpos;
		
		if(Physics.Raycast(wheelbl.transform.position, -wheelbl.transform.up, out hit, (wheelbl.radius + wheelbl.suspensionDistance)))
			wheelpos = hit.point + wheelbl.transform.up * wheelbl.radius;
		else
			wheelpos = wheelbl.transform.position - wheelbl.transform.up * wheelbl.suspensionDistance;
		bltransform.transform.position = wheelpos;
		
		if(Physics.Raycast(wheelbr.transform.position, -wheelbr.transform.up, out hit, (wheelbr.radius + wheelbr.suspensionDistance)))
			wheelpos = hit.point + wheelbr.transform.up * wheelbr.radius;
		else
			wheelpos = wheelbr.transform.position - wheelbr.transform.up * wheelbr.suspensionDistance;
		brtransform.transform.position = wheelpos;
		
		
	}
}
