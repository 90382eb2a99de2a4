/*
 * A breakable cell that spawns a child copy of ObjectT above it and, on Damaged, loses one Hit at
 * most every 0.5 s while blinking its renderer every 0.1 s; a call at Hit 0 moves the child to the
 * cell's parent and destroys the cell.
 */
using UnityEngine;

public class Cell_create : MonoBehaviour {
	
	public Transform ObjectT = null;
	private Transform obj;
	public int Hit = 2;
	float hitTime = 0.5f;
	float hitT = 0;
	
	float hitRend = 0.1f;
	
	void Start () {
	
		if(ObjectT != null)
		{
			obj = (Transform)Instantiate(ObjectT,new Vector3(transform.position.x,transform.position.y+1.6f,transform.position.z+0.1f),transform.rotation);
			obj.name = ObjectT.name;
			obj.transform.parent = transform;
		}
	}
	
	public void Damaged()
	{
	
		if(Hit == 0)
		{
			if(obj != null)
			obj.parent = transform.parent;
			Destroy(gameObject);
		}
		
		if(hitT <= 0)
		{
			hitT = hitTime;
			Hit--;
		}
	
	}
	
	void Update () {
		
		if(hitT > 0)
		{
			
			hitT = Mathf.Max(hitT-Time.deltaTime,0);
			hitRend = Mathf.Max(hitRend-Time.deltaTime,0);
			
			if(hitRend <= 0)
			{
				renderer.enabled = !renderer.enabled;
				hitRend = 0.1f;
			}
			
		}
		else
		{
			renderer.enabled = true;
		}
	
	}
}
