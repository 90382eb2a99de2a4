/*
 * Handles pickups, damage and facing for the player object, working through Player's fields and
 * GlobalCode counters. Damage starts a blink in which the sprite renderer toggles at fixed
 * intervals, and while it runs Damaged does nothing. When the player is at one life, damage
 * destroys the object. The sprite eases toward a yaw of 0 or 180 depending on the sign of the
 * horizontal velocity.
 */
using UnityEngine;

public class PlayerAdvenced : MonoBehaviour {
	
	Player PL;
	Transform spr;
	float lkTo = 0;
	int lookTo = 0;
	int[] to = {0,180};
	float dam = 0;
	float damTimeStat = 0.1f;
	float damTime = 1;
	
	AudioSource srcsnd;
	
	void Start () {
		spr = transform.FindChild("SpritePL");
		PL = gameObject.GetComponent<Player>();
		srcsnd = GetComponent<AudioSource>();
	}
	
	
	void Update () {
		// dam = 60·0.1·2 = 12 toggles, one every 0.1 s, so the blink lasts about 1.2 s and ends
		// with the sprite visible.
		if(damTime <= 0){
			spr.renderer.enabled = !spr.renderer.enabled;
			dam--;
			damTime += damTimeStat;
		}
		if(dam <= 0){
			spr.renderer.enabled = true;
			damTime = 0;
		}else{
			damTime = Mathf.Max(0,damTime-Time.deltaTime);
		}
		
		if(PL.Velocity[0] > 0) lookTo = 0;
		if(PL.Velocity[0] < 0) lookTo = 1;
		
		// Eases toward the target yaw at rate 8 per second; at zero velocity the last direction is
		// kept.
		lkTo += (to[lookTo]-lkTo) * Time.deltaTime * 8;
		spr.localRotation = Quaternion.Euler(0,lkTo,0);
	}
	
	void OnTriggerEnter (Collider other) {
		if(other.name == "Coin"){
			srcsnd.PlayOneShot(GlobalCode.sounds[0]);
			GlobalCode.Coin(1);
			Destroy(other.gameObject);
		}
		if(other.name == "Star"){
			srcsnd.PlayOneShot(GlobalCode.sounds[1]);
			GlobalCode.Star(1);
			Destroy(other.gameObject);
		}
		if(other.name == "Live"){
			srcsnd.PlayOneShot(GlobalCode.sounds[8]);
			GlobalCode.Live(1);
			Destroy(other.gameObject);
		}
		
		if(other.name == "Helix"){
			srcsnd.PlayOneShot(GlobalCode.sounds[7]);
			PL.JumpSet(other.GetComponent<Helix>().Power);	
		}
		
		if(other.tag == "Trigger"){
			srcsnd.PlayOneShot(GlobalCode.sounds[11]);
			other.SendMessage("Activited");
		}
		if(other.name == "Key" && !PL.Key){
			PL.Key = true;
			srcsnd.PlayOneShot(GlobalCode.sounds[8]);
			Destroy(other.gameObject);
		}
		
		if(other.name == "Nextlevel") other.SendMessage("NextLevel");
		
		if(other.tag == "Water") GetComponent<AudioSource>().PlayOneShot(GlobalCode.sounds[6]);
	}
	
	public void Damaged(){
		if(GlobalCode.Lives > 1){
			if(dam <= 0){
				srcsnd.PlayOneShot(GlobalCode.sounds[5]);
				GlobalCode.Live(-1);
				dam = 60*damTimeStat*2;
			}
		}else Destroy(gameObject);
	}
	/// <summary>
	/// Unlike Damaged, this ignores a running blink and always takes a life.
	/// </summary>
	public void DamagedForce(){
		if(GlobalCode.Lives > 1){
			srcsnd.PlayOneShot(GlobalCode.sounds[3]);
			GlobalCode.Live(-1);
			dam = 60*damTimeStat*2;
		}else Destroy(gameObject);
	}
	
	void OnTriggerStay(Collider other){
		if(other.transform.tag == "Damage"){
			Damaged();
		}
		if(other.tag == "Water"){
			PL.WaterOn();
		}
	}
	
	void OnControllerColliderHit(ControllerColliderHit hit){
		
		if(hit.transform.name == "Cell")
		{
			Vector3 pl = PL.transform.position;
			
			// Only a hit from above damages a Cell; the sound plays only when falling faster than
			// 5.
			if(pl.y > hit.transform.position.y){
				
				if(PL.Velocity[1] < -5)
				srcsnd.PlayOneShot(GlobalCode.sounds[5]);
				
				hit.transform.GetComponent<Cell_create>().Damaged();
			}
		}
		
		if(hit.transform.tag == "Damage")
		{
			if(hit.transform.name == "TNT"){
				Destroy(hit.gameObject);
				DamagedForce();
			}else Damaged();
		}
		
		if(hit.transform.tag == "Trigger") hit.gameObject.SendMessage("Activited",true);
		
		if(PL.Key)
		{
			// The one key is used up by the first locked door it opens.
			if(hit.transform.name == "Lock_door1" || hit.transform.name == "Lock_door2"){
				PL.Key = false;
				srcsnd.PlayOneShot(GlobalCode.sounds[2]);
				Destroy(hit.gameObject);
			}			
		}
	}
}
