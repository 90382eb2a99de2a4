/*
 * Draws four on-screen buttons and turns their touch states into Player flags: left, right and
 * jump while held, and a return to the menu when the menu button is released or Escape is pressed.
 */
using UnityEngine;
using TouchSystem;

public class Controller : MonoBehaviour {
	
	Texture texturs_butt;
	
	Rect[] texcord = new Rect[4];
	public Rect[] rects;
	
	Player controll;
	
	public touch_sys tcht = new touch_sys(4);
	
	public float Hpow;
	
	void Start () {
	
		texturs_butt = GlobalCode.GetAtlasMat(GlobalCode.GetAtlas("0")).mainTexture;
		
		texcord[0] = GlobalCode.Atlas[GlobalCode.GetAtlas("ButtonLeft")].Uvpos;
		texcord[1] = GlobalCode.Atlas[GlobalCode.GetAtlas("ButtonRight")].Uvpos;
		
		texcord[2] = GlobalCode.Atlas[GlobalCode.GetAtlas("ButtonJump")].Uvpos;
		texcord[3] = GlobalCode.Atlas[GlobalCode.GetAtlas("Menu")].Uvpos;
		
		controll = GetComponent<Player>();

		Vector2 stRect = Vector2.zero;

		// rects are laid out for an 800x480 screen and scaled to the real one; each index must
		// exist in the four-button touch_sys and in texcord.
		stRect.x = (Screen.width/800f);
		stRect.y = (Screen.height/480f);
		
		for(int i=0;i<rects.Length;i++)
		{
		
			tcht.Set_rect(i,(int)(rects[i].x*stRect.x),(int)(rects[i].y*stRect.y),
											(int)(rects[i].width*stRect.x),(int)(rects[i].height*stRect.y));
		
		}
		
		tcht.Reset();
		
	}
	
	void OnGUI()
	{
	
		for(int i=0;i<rects.Length;i++)
		{
		GUI.DrawTextureWithTexCoords(tcht.Get_Rect(i),texturs_butt,texcord[i],true);
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
	
		tcht.Update();
		
		// Check is reported only from a button's second touched frame, so the first (Press) frame
		// does not move the player; left takes priority over right.
		if(tcht.Get_activ(0) == TouchCheck.Check)
		{
		    controll.TLeft = true;
		}
		else if(tcht.Get_activ(1) == TouchCheck.Check)
		{
		    controll.TRight = true;
		}
    	else Hpow = 0;
		
		Hpow = Mathf.Clamp(Hpow,-1,1);
		
		if(tcht.Get_activ(2) == TouchCheck.Check)
		{
		    controll.TJump = true;
		}
		
		if(tcht.Get_activ(3) == TouchCheck.Relase || Input.GetKeyDown(KeyCode.Escape))
		{
		    Application.LoadLevel("Menu");
		}
		
	}
	
}
