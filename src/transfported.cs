/*
 * Swings its transform about z as angle times the sine of dir, with dir growing by speed degrees
 * per second, and carries objects with it. Start stores each object's local offset. Update puts
 * each object back at that offset and copies the rotation where rotated is true, so rotated needs
 * an entry per object.
 */
using UnityEngine;
using System.Collections.Generic;
public class transfported : MonoBehaviour {
	public float angle;
	float angleT;
	public float speed;
	public List<Transform> objects = new List<Transform>();
	List<Vector3> posobjects = new List<Vector3>();
	public List<bool> rotated = new List<bool>();
	float dir;
	void Start(){
		foreach (Transform trans in objects) {
			posobjects.Add(transform.InverseTransformPoint(trans.position));
		}
		
		
	}
	void OnDrawGizmos () {
		foreach (Transform trans in objects) {
			if(trans != null){
				Gizmos.DrawSphere(transform.position,0.5f);
				Gizmos.DrawSphere(trans.position,0.5f);
				Gizmos.DrawLine(transform.position,trans.position);
			}
			// Rays mark the swing limits below the pivot, e.g. angle 30 gives (±5, -8.7).
			Gizmos.DrawRay(transform.position,new Vector2(Mathf.Cos((angle-90)*Mathf.PI/180)*10,Mathf.Sin((angle-90)*Mathf.PI/180)*10));
			Gizmos.DrawRay(transform.position,new Vector2(-Mathf.Cos((angle-90)*Mathf.PI/180)*10,Mathf.Sin((angle-90)*Mathf.PI/180)*10));
		}
	}
	// Update is called once per frame
	void Update () {
		angleT = Mathf.Sin (dir * Mathf.PI / 180) * angle;
		dir += speed * Time.deltaTime; 
		transform.rotation = Quaternion.Euler (0, 0, angleT);
		for (int i = 0; i < posobjects.Count; i++) {
			if(objects[i] == null) continue;
			objects[i].position = transform.TransformPoint(posobjects[i]);
			if (rotated[i]){
				objects[i].rotation = transform.rotation;
			}
		}
	}
}
