/*
 * Drives a cart along x toward the waypoints in Xposs and keeps it on the ground with two downward
 * rays from its front and rear. The difference of the two hit distances turns it, and their sum
 * pulls it up or down. With both rays hitting, it moves along the line between the hits; otherwise
 * it drifts and falls. It is destroyed below y = -15 and flings rigidbodies it touches.
 */
using UnityEngine;
using System.Collections.Generic;

public class Vagon : MonoBehaviour{
	public bool activ;
	Vector3 RayTo = Vector3.down*2.75f;
	Vector3[] RayPos = new Vector3[]{new Vector3(2.5f,-1,0),new Vector3(-2.5f,-1,0)};
	public Vector2 control = Vector2.zero;
	public enum Setting{Once,Cilce}
	public Setting mode = Setting.Cilce;
	public LayerMask mask;
	Vector3[] Pos = new Vector3[2];
	float vecT,VerT;
	int contact;
	public float maxSpeed = 15;
	float rotZspd;
	public List<float> Xposs = new List<float>();
	public int pos = 0;
	void OnDrawGizmos () {
		Gizmos.color = Color.green;
		Vector3 point = transform.position;
		if (Xposs.Count > 0) {
			foreach (float pos in Xposs) {
				point = transform.position;
				point[0] = pos;
				Gizmos.DrawWireSphere (point, 0.5f);
			}
		}
	}
	void Start () {
	}
	public void Activited () {
		activ = !activ;
	}
	public void Activited (bool on) {
		activ = on;
	}
	void Update () {
		if (activ) {
			if (Xposs.Count > 0) {

				// Speed grows by a tenth of the distance to the target each frame, clamped to
				// ±maxSpeed.
				control[0] += (( Xposs[pos]) - transform.position.x)*0.1f;
				control[0] = Mathf.Max (Mathf.Min (control[0], maxSpeed), -maxSpeed);
				// The arrival window scales with frame time, e.g. maxSpeed 15 at 0.02 s gives
				// 0.38.
				if (Mathf.Abs (Xposs[pos] - transform.position.x) < (maxSpeed+4)*Time.deltaTime ) {

					pos++;
					if (mode == Setting.Cilce) {
						pos %= Xposs.Count;
					} else {
						if(pos >= Xposs.Count){
							activ = false;
						}
					}
				}
			}
		}
		RaycastHit raycasthit;
		Vector3 origin;
		contact = 0;
		origin = transform.TransformPoint (RayPos [0]);
		if (Physics.Raycast (origin, -transform.up, out raycasthit, RayTo.magnitude, mask.value)) {
			vecT = raycasthit.distance;
			Debug.DrawLine (origin, raycasthit.point);
			Pos[0]=raycasthit.point;
			VerT = raycasthit.distance;
			contact +=1;
		} else {
			
			Pos[0] = origin - transform.up*RayTo.magnitude;
			// A missed ray counts as distance 5.
			vecT = 5;
			VerT = 5;
		}
		

		origin = transform.TransformPoint (RayPos [1]);
		if (Physics.Raycast (origin, -transform.up, out raycasthit, RayTo.magnitude, mask.value)) {
			vecT -= raycasthit.distance;
			Debug.DrawLine (origin, raycasthit.point);
			VerT += raycasthit.distance;
			Pos[1]=raycasthit.point;
			contact +=1;
		} else {
			Pos[1] = origin - transform.up*RayTo.magnitude;
			vecT -= 5;
			VerT += 5;
		}

		// VerT is 5 minus the summed distances, so both hits at 2.5 give 0 and both misses give
		// -5.
		VerT = 5 - VerT;

		if (contact==2) {
			control[1] = 0;
		rotZspd -= vecT*2;
		transform.Rotate (0, 0, rotZspd);
		control[0] *= 0.99f;
		transform.position += ((Pos[0]-Pos[1])*0.5f*control[0]+Vector3.up*VerT*2.5f)*Time.deltaTime;
		rotZspd *= 0.7f;
	} else {
			control[0] *= 0.999f;
			rotZspd -= vecT*0.2f;
			transform.Rotate (0, 0, rotZspd);
		
			transform.position += (Vector3.right*((Pos[0]-Pos[1]).magnitude)*0.5f*control[0]+Vector3.up*VerT*control[1])*Time.deltaTime;
			rotZspd *= 0.95f;
		}
			// In the air, e.g. VerT -5 raises control.y by 0.1 per frame, so the downward step
			// VerT*control.y grows.
			control[1]-=VerT*0.02f;
		if(transform.position[1]<-15){
			Destroy(this.gameObject);
		}

	}
	void OnTriggerStay(Collider other){
		if (other.rigidbody) {
			other.rigidbody.isKinematic = false;
			other.rigidbody.velocity += Vector3.right*control[0]*2;
			other.rigidbody.velocity += Vector3.up*control[1];
			other.collider.enabled = false;
		}

	}

}
