/*
 * Moves a CharacterController from its own Velocity. The mode index picks the rows of gravity,
 * speed and friction. LateUpdate resets mode to 0 and clears the touch flags, so water mode and
 * touch input last only while something sets them again each frame.
 */
using UnityEngine;

public class Player : MonoBehaviour {
	[HideInInspector]
	public bool Key = false;
	
	[HideInInspector]
	public bool TJump = false;
	[HideInInspector]
	public bool TLeft = false;
	[HideInInspector]
	public bool TRight = false;
	[HideInInspector]
	public float HTspd = 0f;
	
	[HideInInspector]
	public Vector2 Velocity = Vector2.zero;
	
	public int mode = 0; // Mode Play
	
	public Vector2[] graviry = 
	{
		(-Vector2.up)*160, // Ground -UP
		(-Vector2.up)*60, //  Water - UP /2
	};
	
	public int mods = 0;
	
	public Vector2[] speed = 
	{
		new Vector2(55,60), //Geound
		new Vector2(10,7), //Water
	};
	public Vector2[] speedFric = 
	{
		new Vector2(10,30),
		new Vector2(4,2),
	};
	
	public bool kinetic = true;
	
	CharacterController chr = null;
	Transform platform = null;
	Vector3 lastcontact = Vector3.zero;
	
	[HideInInspector]
	public Vector3 SpawnPos = Vector3.zero;
	
	float wmax = 1062.96f;
	
	void Start () {
		Physics.gravity = Vector3.down * 10;
		
		SpawnPos = transform.position;
		chr = GetComponent<CharacterController>();
	}
	
	void Update () {
		if(kinetic){
			// With friction x of 10, each frame drops a twentieth of the horizontal speed.
			Velocity[0] += (0-Velocity[0])/(speedFric[mode][0] * 2);
			Velocity[1] += (0-Velocity[1])/(speedFric[mode][1] * 3);
		}
		
		if(Input.GetKey(KeyCode.Space) || TJump)
			if(chr.isGrounded || mode == 1){
			if(mode == 0)GetComponent<AudioSource>().PlayOneShot(GlobalCode.sounds[7]);
			Velocity[1] += speed[mode][1];
		}
		
		if(Input.GetKey(KeyCode.RightArrow) || TRight)
			Velocity[0] += (speed[mode][0]-Velocity[0])/speedFric[mode][0];
		if(Input.GetKey(KeyCode.LeftArrow) || TLeft)
			Velocity[0] += (-speed[mode][0]-Velocity[0])/speedFric[mode][0];
		
			Velocity[0] += speed[mode][0]*HTspd/speedFric[mode][0];
			
		if(platform){
			
			
			// Moves by however far the last contact point has shifted in world space since the
			// hit, so the player rides moving objects.
			chr.Move(platform.TransformPoint(lastcontact) - transform.position);
			
			platform = null;
			
			
		}
		
		
		Velocity += graviry[mode] * Time.deltaTime;
		chr.Move(Velocity * Time.deltaTime);
		if(chr.isGrounded){
			Velocity[1] = 0;
			
			
			//Applying
			Velocity[0] += (0-Velocity[0])/(speedFric[mode][0] * 2);
		}
		
		// Falling below y=-1 respawns the player. ReSpawn calls Damaged and also takes a life
		// through GlobalCode.Live.
		if(transform.position.y < -1) ReSpawn();
		
		// Clamps x to [2, wmax], caps y at 1536·scale_world and forces z to 0.
		transform.position = new Vector3( Mathf.Clamp(transform.position.x, 2, wmax), Mathf.Min(1536*GlobalCode.scale_world, transform.position.y),0 );
	}
	void LateUpdate(){
		if(mode > 0) mode = 0;
		TJump = false;
		TLeft = false;
		TRight = false;
	}
	public void JumpSet(float Vspd){
		Velocity[1] = Vspd;
	}
	public void ReSpawn(){
		GetComponent<PlayerAdvenced>().Damaged();
		platform = null;
		Velocity = Vector2.zero;
		
		transform.position = SpawnPos;
		
		
		GlobalCode.Live(-1);
	}
	public void WaterOn(){
		mode = 1;
	}
	void OnControllerColliderHit(ControllerColliderHit hit){
		
		platform = hit.transform;
		// Stores the player's position in the hit object's local space for the next Update.
		lastcontact = platform.InverseTransformPoint(transform.position);
	}
}
