/*
 * Drops an object toward the ground below its start once activated, by an Activited message or, in
 * Player mode, when the player is near. After time seconds it falls with growing speed until it
 * passes the ground height found at Start; it is then destroyed, or with repear hidden and
 * restored by Reset after timeRepear.
 */
using UnityEngine;

public class Droped : MonoBehaviour {

	public bool repear = false,activ;
	
	Transform player;
	
	float spd = 0;
	float timeT;
	float timerT;
	float posY;
	public enum Setting
	{
		Player,Trigger
	}
	public float timeRepear = 1;
	public float speed = 15;
	public float time = 1;
	public Setting type = Setting.Trigger;
	
	Vector3 pos = Vector3.zero;
	
	// Use this for initialization
	void Start () {
	
		if(!GlobalCode.EditorMode)
		player = GameObject.Find("PLayer").transform;
		
		pos = transform.position;
		
		RaycastHit hit;
		
		if(Physics.Raycast(transform.position , Vector3.down,out hit)) {
			
			posY = hit.point.y;
		}
			
	}
	
	public void Activited()
	{
		activ = true;
	}
	
	public void Activited(bool on)
	{
		activ = on;
	}
	
	// Update is called once per frame
	void Update ()
	{
	
		if(type == Setting.Player && !GlobalCode.EditorMode && player != null)
		{
		
			// Triggers while the object lies between 15 units left and 4 units right of the
			// player.
			if(transform.position[0] < player.position[0]+4 && transform.position[0] > player.position[0]-15)
			{
				activ = true;
			}
		
		}
		
		if(activ)
		{
		
			if(timeT > time)
			{
			
				// Speed feeds on itself; with speed 15 and 0.02 s frames spd goes 0.3, then 0.606.
				spd += (spd+speed)*Time.deltaTime;
			
			transform.position += Vector3.down*spd*Time.deltaTime;
			
			if(transform.position[1] < posY)
			{
				if(repear)
				{
				transform.position = Vector3.down*10;
				renderer.enabled = false;
				
					timerT += Time.deltaTime;
					
					if(timerT > timeRepear)
					{
						Reset();
					}
				}
				else
				{
					Destroy(gameObject);
				}
			}
			
			}
			else
			{
				timeT += Time.deltaTime;
			}
		
		}
	
	}
	
	void Reset()
	{
	
		activ = false;
		spd = 0;
		timeT = 0;
		timerT = 0;
		renderer.enabled = true;
		transform.position = pos;
	
	}
	
}
