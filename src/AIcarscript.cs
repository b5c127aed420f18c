using UnityEngine;                               //required for Unity
using System.Collections;                        //required for C# Collection features
/// <summary>
/// Drives a car along waypoint children of pathgroup, brakes for cars tagged "streetcar" ahead, and
/// breaks standoffs between braking cars.
/// </summary>
public class AIcarscript : MonoBehaviour
{  
	public Transform[]path;          //Path nodes in the world
	public Transform pathgroup;      //The entire parent node for the waypoint
	public Vector3 CenterOfMass = new Vector3();       //Center of mass offset for stability
	public WheelCollider wheelfl;    //Wheel colliders
	public WheelCollider wheelfr;
	public WheelCollider wheelbl;
	public WheelCollider wheelbr;

	public float maxsteer = 60f;     //Max steering angle serves as a gain here
	public float distfrompath = 1f;  //Distance from the path to check when it has reached some location
	public float maxtorque = 100f;   //The maximum torque amount that the engine can give 
	public float topspeed = 40f;     //We are calculating the top speed of the vehicle and applying a gradual decceleration force after toospeed
	public float deecelerationspeed = 10f;//Deceleration speed is the amount by which braketorque is multiplied to gradually increase the brake torque while decelerating
	public float sensorlength = 3f;  //Sensor length is the length with which the raycast will extend in the front
	public float frontsensorstartpoint = 2f;//Is the distance from the center of the car at which the ray is shot at the front
	public float frontsensorsidedist = 5f;//Is the distance on the sideways from the frontsensorstart pt. (for slight angle)
	public float frontsensorangle = 60f;//Is the angle of the ray sideways from the frontsensorstartpoint
	public float maxbraketorque = 50f;//max brake torque

	public int currentpathobj;       //Integer that will represent the node the car is currently heading to
	public float currentspeed;       //Represents the current speed
	public bool isbraking = false;   //Set to true when to apply brakes
	public int detectcount = 0;     //Checks if the sensors are detecting something
	public bool deadlocksituation = false;    //Will be TRUE when a deadlock has happened
	private float timer = 0f;       //A timer to solve that deadlocks 

	void Start ()
	{
		gameObject.rigidbody.centerOfMass = CenterOfMass;
		getpath ();//Grab the path objects and their transforms and save them in the array
	}
	//end Start

	void getpath ()
	{
		// The result also contains pathgroup's own transform, not only its children; getsteer skips it.
		path = pathgroup.gameObject.GetComponentsInChildren<Transform> ();
	}
	//end getpath

	void getsteer () //For looking where the car is supposed to head to
	{
		if (!deadlocksituation) {

			if (path [currentpathobj] != pathgroup) {
				// The waypoint's height is replaced by the car's, so only the horizontal offset
				// counts.
				Vector3 relativevector = transform.InverseTransformPoint (new Vector3 (path [currentpathobj].position.x, transform.position.y, path [currentpathobj].position.z));         
				// Scales maxsteer by the sideways share of the offset; a target at local (3, 0, 4)
				// gives 60 * 3 / 5 = 36 degrees.
				float newsteer = maxsteer * (relativevector.x / relativevector.magnitude);        
				//Get a relative vector                                           
				wheelfl.steerAngle = newsteer; //We have multiplied it by maxsteer to make sure it doesnt full lock immediate        
				wheelfr.steerAngle = newsteer; //but is nearer to 0.

				// Advance once within distfrompath, wrapping to the first entry after the last.
				if (relativevector.magnitude <= distfrompath) {
					currentpathobj++;
					if (currentpathobj >= path.Length) {
						currentpathobj = 0;  //wrap around
					}
				}
			} else {
				currentpathobj++;
			}
		}
	}
	//end getsteer

	void move ()//To apply a torque and make the car bahead
	{
		if (!isbraking) {
			// Wheel circumference times rpm times 60 over 1000; radius 0.5 at 200 rpm gives about
			// 37.7.
			currentspeed = (float)(6.28 * wheelbr.radius * wheelbr.rpm * 60 / 1000);//Calculate current speed
			if (currentspeed <= topspeed) {
				wheelbl.motorTorque = maxtorque;
				wheelbr.motorTorque = maxtorque;
				wheelbr.brakeTorque = 0;
				wheelbl.brakeTorque = 0;
			} else {
				// Over topspeed the rear wheels get a small brake instead of torque.
				wheelbr.brakeTorque = deecelerationspeed;
				wheelbl.brakeTorque = deecelerationspeed;
				wheelbl.motorTorque = 0;
				wheelbr.motorTorque = 0;
			}
		}
	}
	//end move

	void sensors ()
	{      
		if (!deadlocksituation) {
			detectcount = 0;
			Vector3 posst = transform.position;       //raycast start pt: the position of self
			// World height 1, not an offset from the car.
			posst.y = 1;                      //make it 1+ to not touch the ground
			posst += transform.forward * frontsensorstartpoint; //update the postin of the player acc
			RaycastHit hit;                   //a var to grndle the getting of values when a raycast collides
			if (Physics.Raycast (posst, transform.forward, out hit, sensorlength)) {   //For normal front sensor
				if (hit.transform != gameObject.transform && hit.transform.tag == "streetcar") {
					isbraking = true;               //If there is collision then cancel the throttle and increase the brake torque
					Debug.DrawLine (posst, hit.point, Color.cyan);  //Draw ray
					detectcount++;
				}
			}
			//Right facing sensor
			if (Physics.Raycast (posst, Quaternion.AngleAxis (frontsensorangle, transform.up) * transform.forward, out hit, sensorlength + 1)) {
				if (hit.transform != gameObject.transform && hit.transform.tag == "streetcar") {
					isbraking = true;               //If there is collision then cancel the throttle and increase the brake torque  
					Debug.DrawLine (posst, hit.point, Color.cyan);  //Draw ray
					detectcount++;
				}
			}
			//Left facing sensor
			if (Physics.Raycast (posst, Quaternion.AngleAxis (-frontsensorangle, transform.up) * transform.forward, out hit, sensorlength + 1)) {
				if (hit.transform != gameObject.transform && hit.transform.tag == "streetcar") {
					isbraking = true;               //If there is collision then cancel the throttle and increase the brake torque 
					Debug.DrawLine (posst, hit.point, Color.cyan);  //Draw ray
					detectcount++;
				}
			}  
			// detectcount is reset each run, so braking ends only on a frame where no ray hits
			// another car.
			if (detectcount == 0) {
				isbraking = false;              //If none of the sensors is detecting then throttle is applied again 
			}
		}
	}
	//end sensor

	void brake ()                       //for applying brakes
	{      
		if (isbraking) {                    //if flag is true
			// Only the front wheels brake; rear torque is cut here and restored by move on a later
			// frame.
			wheelfr.brakeTorque = maxbraketorque;
			wheelfl.brakeTorque = maxbraketorque; //apply gradual brake torque
			wheelbr.motorTorque = 0;
			wheelbl.motorTorque = 0;
		} else if (!isbraking) {
			wheelfr.brakeTorque = 0;
			wheelfl.brakeTorque = 0;
		}
	}
	//end brake

	void checkdeadlock ()
	{
		// Every "streetcar" in this radius must carry AIcarscript, since its isbraking is read.
		Collider[] colls = Physics.OverlapSphere (transform.position, 10f);   //get the objects around

		for (int i = 0; i<colls.Length; i++) {                                //For all those objects
			if (colls [i].tag == "streetcar" && colls [i].gameObject != gameObject && colls [i].GetComponent<AIcarscript> ().isbraking) { 
			///then that object is a car and it is not self and it has isbraking true
				if (isbraking) {    //if self's isbaking is true that is there is a deadlock 
					// Clearing isbraking makes later matches in this loop skip, so the fix runs at
					// most once per call.
					isbraking = false;             //then do a dirty fix
					deadlocksituation = true;      //Set deadlock situation
					// getsteer and sensors are skipped during the deadlock, so this angle and the
					// cleared brake hold until the timer ends it.
					wheelfl.steerAngle = 35f;      //turn one of the wheels to the max
					wheelfr.steerAngle = 35f;      //turn opposite wheels to the same angle for symmetry because sine the wheel colliders are 
				}				//applied after every fixed update the wheels may appear at a different angle, u wont notice that
			}
		}
	}
	//end checkdeadlock

	void Update ()
	{
		getsteer ();    //The function for making sure the car reaches all the nodes sequentially until it heads to back to 1st node

		// Runs before move so move sees this frame's braking state.
		sensors ();     //To make sure the car stops when theres a car infront of it

		move ();        //start the car!

		// Runs after move so its zeroed rear torque wins while braking.
		brake ();       //apply brake when the car is supposed to stop

		checkdeadlock ();

		// The check comes before the increment, so the deadlock clears on the frame after the
		// timer passes 1 second.
		if (timer >= 1f) {
			deadlocksituation = false;    //For a dirty fix of deadlocks
			timer = 0f;                   //Set deadlock to false after sometime
		}
		if (deadlocksituation) {         //if there is a deadlock
			timer += Time.deltaTime;       //Increment the deadlock timer which when it reaches 1;
		}                                // will set deadlock situation to false

	}
	//end Update
}
//end AIcarscript
