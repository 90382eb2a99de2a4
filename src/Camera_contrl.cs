/*
 * Follows the player horizontally inside the level width and draws the HUD: an eased score, lives
 * as shrinking hearts, a key icon and a Game Over menu. Update re-measures the camera's offset
 * from its bottom-left viewport edge, and OnPreRender clamps the follow position with it so the
 * view stays within 0 and the Level width. The player is looked up lazily, and while none is found
 * OnGUI shows Replay and Main Menu buttons.
 */
using UnityEngine;

public class Camera_contrl : MonoBehaviour {
	
	Transform obj;
	
	float minx;
	float maxx;
	
	float minxx = -5.0f;
	float maxxx = 5.0f;
	
	Vector2 pos = new Vector2(30.7f,-5.0f);
	
	Vector3 screenScale = Vector2.zero,temp_pos = Vector3.zero;
	
	int scores;
	Texture GUITextureRend;
	Rect LiveTexture,LiverectPos,KeyTexture,KeyrectPos;
	
	Player PL;
	
	Controller contrl;
	
	void Start () {
		
		screenScale.x = (Screen.width/800f);
		screenScale.y = (Screen.height/480f);
		// Integer division, so any screen narrower than twice its height gives 1 and the score
		// digits scale in whole steps.
		screenScale.z = (Screen.width/Screen.height);
		
		Ray ray5= camera.ViewportPointToRay (Vector3.zero);
		
		Debug.DrawRay(ray5.origin,ray5.direction);
		
		// Horizontal distance from the camera to the origin of the ray through the bottom-left
		// viewport corner; both margins use it, so left and right are treated alike.
		minxx = transform.position[0] - ray5.origin[0];
		maxxx = transform.position[0] - ray5.origin[0];

		
		minx = 0;
		maxx = GameObject.Find("Level").GetComponent<Level>().Width;
		
		GUITextureRend = GlobalCode.GetAtlasMat(GlobalCode.GetAtlas("sprite13_heart")).mainTexture;
		
		LiveTexture = GlobalCode.Atlas[GlobalCode.GetAtlas("sprite13_heart")].Uvpos;
		KeyTexture = GlobalCode.Atlas[GlobalCode.GetAtlas("Key")].Uvpos;
		
		LiverectPos = new Rect(5,5,768*LiveTexture.width,768*LiveTexture.height);
		KeyrectPos = new Rect(5,5+768*LiveTexture.height,768*LiveTexture.width,768*LiveTexture.height);
		
	}
	
	void OnDrawGizmosSelected()
	{
	
		Gizmos.color = Color.white;
	
		Gizmos.DrawWireSphere(Vector2.right*maxx,1);
		Gizmos.DrawWireSphere(Vector2.right*minx,1);
	
	}
	
	void Update ()
	{
		
		if(Input.GetKeyDown(KeyCode.Escape) && GlobalCode.EditorMode )
		{
			Application.LoadLevel("Menu");
		}
		
		// The player is searched for only while more than one life remains; otherwise obj stays
		// null and the Game Over menu appears.
		if(obj == null && !GlobalCode.EditorMode && GlobalCode.Lives > 1)
		{
		
			obj = GameObject.Find("PLayer").transform;
			
			if(obj)
			PL = obj.GetComponent<Player>();
			
		}
	
		if(maxx == 0)
		{
			maxx = GameObject.Find("Level").GetComponent<Level>().Width;
		}
		
		Ray ray5= camera.ViewportPointToRay (Vector3.zero);
		
		Debug.DrawRay(ray5.origin,ray5.direction);
		
		minxx = transform.position[0] - ray5.origin[0];
		maxxx = transform.position[0] - ray5.origin[0];
		
		// Moves scores about a tenth of the way toward Coins*10+Stars*25 each frame with integer
		// division; e.g. target 100 from 0 gives 10, then 19, and a gap of 0 adds nothing.
		scores += (GlobalCode.Coins*10+GlobalCode.Stars*25-scores+10)/11;
		
	}
	
	void OnPreRender() {
		
		// With no player, temp_pos keeps its last value, so the camera holds still; y and z always
		// come from pos.
		if(obj)
		{
			temp_pos[0] = Mathf.Clamp(obj.position[0],minx+minxx,maxx-maxxx);
			temp_pos[1] = pos[0];
			temp_pos[2] = pos[1];
		}
		transform.position = temp_pos;
		
	}
	
	void DrawNumb(Vector2 pos,float scale,string text) // рисуема цыфра без материала
	{
		
		int i,id;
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
	
	void OnGUI () {
		
		
		DrawNumb(new Vector2(Screen.width/2,10*screenScale.y),5*screenScale.z,scores.ToString());
		
		int j,i=1,k = 0;
		
		j=GlobalCode.Lives;
		
		// Draws Lives-1 hearts, the i-th at 1/i of full size and placed after the previous ones;
		// e.g. Lives 4 gives widths w, w/2, w/3.
		for(i=1;i<j;i++)
		{
			
			GUI.DrawTextureWithTexCoords(new Rect(LiverectPos.x+k,LiverectPos.y,LiverectPos.width/i,LiverectPos.height/i),GUITextureRend,LiveTexture);
			k+= (int)LiverectPos.width/i;
			
		}
		
		if(obj && PL.Key)
		{
			GUI.DrawTextureWithTexCoords(KeyrectPos,GUITextureRend,KeyTexture);
		}
		
		if(obj == null)
		{
		
			GUI.Box(new Rect((Screen.width/2)-150,(Screen.height/2)-100,300,50),"Game Over");
			
			if(GUI.Button(new Rect((Screen.width/2)-300,(Screen.height/2)-50,300,200),"Replay"))
			{
				GlobalCode.Reset();
				Application.LoadLevel("Level");
			}
			
			if(GUI.Button(new Rect((Screen.width/2),(Screen.height/2)-50,300,200),"Main Menu"))
			{
				Application.LoadLevel("Menu");
			}
			
		}
		
	}
	
}
