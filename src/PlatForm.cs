/*
 * Moves the object along a list of waypoints. idvec is the position along the path in segment
 * units and advances by spd per second while act is set. It wraps around when cicle is set and
 * otherwise clamps at the last waypoint.
 */
using UnityEngine;
using System.Collections.Generic;

public class Platform : MonoBehaviour {
	public float idvec = 0f;
	public float spd = 0f;
	public bool cicle = false;
	public bool act = false;
	public List<Vector3> vectors3 = new List<Vector3>();
	void Start () {
	
	}
	void OnDrawGizmos() {
		Gizmos.color= Color.blue;
		if(vectors3.Count > 0)
		foreach (Vector3 v3 in vectors3) {
			Gizmos.DrawWireSphere(v3, .5f);
		}
	}
	Vector3 poscicle(float pos){
		pos %= vectors3.Count;
		float s = ((pos % 1f)*180);
		float ss = (s*Mathf.PI)/180;
		int num = (int)Mathf.Floor(pos);
		int next = (num + 1) % vectors3.Count;
		
		return Vector3.Slerp (vectors3[num],vectors3[next],1f - (1f+Mathf.Cos(ss))/2f);
	}
	Vector3 pos(float pos, bool cicle){
		
		if(cicle) pos %= vectors3.Count;
		else pos = Mathf.Min(pos,vectors3.Count-1f);
		
		// The segment fraction f becomes a weight (1-cos(πf))/2, which eases in and out: f=0.5
		// gives 0.5, f=0.25 gives about 0.146. At the clamped end, num is the last point and the
		// weight is 0.
		float s = ((pos % 1f)*180);
		float ss = (s*Mathf.PI)/180;
		int num = (int)Mathf.Floor(pos);
		int next = (num + 1) % vectors3.Count;
		
		return vectors3[num] + (vectors3[next] - vectors3[num])*(1f - (1f + Mathf.Cos(ss))/2f);
	}
	public void Activited(){
		act = !act;	
	}
	public void Activited(bool on){
		act = on;	
	}
	void FixedUpdate () {
		if(vectors3.Count > 0)
		transform.position = pos(idvec, cicle);
					
		if(act) idvec += spd * Time.fixedDeltaTime;
		if(cicle) idvec %= vectors3.Count; else idvec =  Mathf.Min(idvec,vectors3.Count-1f);
	}
}
