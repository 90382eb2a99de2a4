/*
 * Counts down near the player and hurts them when it runs out: Update arms the countdown when the
 * player comes within Dis, and on expiry calls GlobalCode.Live(-32) and
 * PlayerAdvenced.DamagedForce before going idle. Activited toggles or sets the running mode from
 * outside, and OnGUI draws the remaining time as atlas digits at the object's screen position.
 */
using UnityEngine;

public class DangerTimer : MonoBehaviour
{
	
	public int mode = 0;
	public float Timer = 8.0f;
	public float Dis = 225.0f;
	float TimerStart;
	Camera cameraObj;
	GameObject PL;
	
	Vector3 screenScale = Vector2.zero,pos = Vector3.zero;
	
	// Use this for initialization
	void Start ()
	{
	
		cameraObj = Camera.mainCamera;
		PL = GameObject.Find("PLayer");
		TimerStart = Timer;
	
	}
	
	
	public void Activited()
	{
	
		if(mode == 0)
		{
			mode = 1;
		}
		else
		{
			mode = 0;
		}
	
	}
	
	public void Activited(bool on)
	{
	
		if(on)
		{
			mode = 1;
		}
		else
		{
			mode = 0;
		}
	
	}
	
	
	// Update is called once per frame
	void Update ()
	{
	
		screenScale.x = (Screen.width/800f);
		screenScale.y = (Screen.height/480f);
		// Integer division, so any screen narrower than twice its height gives a digit scale of 1.
		screenScale.z = (Screen.width/Screen.height);
	
		if(mode == 1)
		{
		
			Timer -= Time.deltaTime;
			
			// Timer is refilled to its starting value, so a player still within Dis re-arms a
			// full countdown.
			if(Timer < 0)
			{
				GlobalCode.Live(-32);
				PL.GetComponent<PlayerAdvenced>().DamagedForce();
				mode = 0;
				Timer = TimerStart;
			}
			
		}
		else
		{
			if(PL && Vector3.Distance(transform.position,PL.transform.position) < Dis)
			{
				mode = 1;
			}
		}
		
	}
	
	void DrawNumb(Vector2 pos,float scale,string text) // рисуема цыфра без материала
	{
		
		int i ,id;
		float alc;
		
		alc = 0;
		for(i=0;i<text.Length;i++)
		{
			
			
			id = GlobalCode.GetAtlas(text.Substring (i,1));
			
			TextureAtlas texAtlas = GlobalCode.Atlas[id];
			
			Texture tex = GlobalCode.GetAtlasMat(texAtlas.materialID).mainTexture;
			
			GUI.DrawTextureWithTexCoords(new Rect(pos.x+alc,pos.y,texAtlas.textureScale.x*scale,texAtlas.textureScale.y*scale),tex,texAtlas.Uvpos);
			
			alc += texAtlas.textureScale.x*scale;
			
		}
	
	}
	
	void OnGUI()
	{
		
		pos = cameraObj.WorldToScreenPoint(transform.position);
		// WorldToScreenPoint counts y from the bottom of the screen, GUI from the top.
		pos.y = Screen.height - pos.y;
		
		
		// Shows Timer in sixtieths of a second, so 8 s reads 480.
		DrawNumb(pos,4 * screenScale.z,((int)(Timer*60)).ToString());
		
	}
	
}
