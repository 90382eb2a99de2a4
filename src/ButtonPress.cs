/*
 * Relays an "Activited" message to each non-null target, then either waits rePresstime seconds
 * before firing again (myltyPress) or removes this component so it fires once; the gizmo draws
 * lines to the targets.
 */
using UnityEngine;
using System.Collections.Generic;

public class ButtonPress : MonoBehaviour {
	
	public List<Transform> Targets = new List<Transform>();
	
	public float rePresstime = 1;
	
	public bool myltyPress; float rePress;

	void OnDrawGizmosSelected()
	{
	
		Gizmos.color = Color.white;
	
		foreach (Transform tran in Targets) {
			
			if(tran != null)
			Gizmos.DrawLine(transform.position,tran.position);
			
		}
	
	}
	
	void Activited()
	{
	
		if(rePress <= 0)
		{
			foreach (Transform tran in Targets) {
				if(tran != null)
				tran.SendMessage("Activited");
			}
			
			if(myltyPress) rePress = rePresstime;
			else Destroy(this);
		}
	
	}
	
	void Update()
	{
		rePress = Mathf.Max(0,rePress-Time.deltaTime);
	}
	
}
