/*
 * Destroys its object once its summed frame time passes 0.75 seconds.
 */
using UnityEngine;

public class rocketLifetime : MonoBehaviour {

	private float lifeTime = 0f;

	private void Update(){
		lifeTime += Time.deltaTime;
		if(lifeTime > 0.75f)
			Destroy (gameObject);
	}
}
