/*
 * A waiting passenger that, after six seconds, runs toward a taxi within 5 units once no fare is
 * on board. Touching the taxi either becomes a pickup or costs round time.
 */
using UnityEngine;

public class passanger : MonoBehaviour {
	
	public bool start = false;
	private Animator anim;
	float timer = 0.0f;
	float picktimer=2.0f;
	bool pick =false;
	void Start () {
		anim = GetComponent<Animator>();
		timer = 0;
		start = false;
		picktimer=2.0f;
		pick =false;
	}
	
	// Update is called once per frame
	void Update () {
		if(timer>=6.0f)
		{
			start =true;
		}
		else{
			timer +=Time.deltaTime;
		}
		
		if(start == true)
		{
			Collider[] cols = Physics.OverlapSphere(transform.position,5);
			for(int i= 0; i<cols.Length; i++)
			{
				if(cols[i].tag == "taxi" && carcontrollscript.pasangeronboard == false)
				{
					// picktimer drops for each taxi collider found, so the run starts after about
					// two seconds near the taxi.
					picktimer =picktimer - Time.deltaTime;
					if(picktimer <= 0)
					{
						gameObject.transform.LookAt(cols[i].transform.position);
						anim.SetBool("Run",true);
						transform.Translate(Vector3.forward*Time.deltaTime*4);
					}
				}
				
			}
		}	
		
	}
	
	void OnCollisionEnter(Collision col)
	{
		if(col.gameObject.tag=="taxi" && carcontrollscript.pasangeronboard ==false)
		{
			picktimer=2.0f;
			// A pickup sets the shared flag and records the fare type from this object's tag:
			// green is 0, blue is 1 and red is 2.
			carcontrollscript.pasangeronboard = true;
			if(gameObject.tag == "green")
			{
				destination1.type = 0;
			}
			else if(gameObject.tag == "blue")
			{
				destination1.type = 1;
			}
			else if(gameObject.tag == "red")
			{
				destination1.type = 2;
			}
			Destroy(gameObject);
		}
		else if(col.gameObject.tag == "taxi" && carcontrollscript.pasangeronboard==true)
		{
			// Hitting a taxi that already carries a fare removes this passenger and costs 10
			// seconds.
			carcamerascript.maintime -= 10.0f;
			Destroy(gameObject);
			
		}
	}
}
