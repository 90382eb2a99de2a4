/*
 * Destroys itself below y=-25; Activited spawns Create at its pose, then destroys itself.
 */
using UnityEngine;

public class Rock : MonoBehaviour {
	public Transform Create;
	void Update () {
		if(transform.position.y < -25)
			Destroy(gameObject);
	}
	public void Activited (){
		if(Create != null)
		Instantiate(Create, transform.position, transform.rotation);
		Destroy(gameObject);
		
	}
}
