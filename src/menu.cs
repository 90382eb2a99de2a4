/*
 * Main menu that resets GlobalCode, scales two buttons from an 800x480 layout onto touch areas,
 * and either starts level 1 or level 4 through the Loader scene or quits. Touch presses and
 * keyboard keys lead to the same actions.
 */
using UnityEngine;
using TouchSystem;

public class Menu : MonoBehaviour {


    /// <summary>
    /// Button rects in 800x480 design units; only the first two become touch areas.
    /// </summary>
    public Rect[] rects = new Rect[] { new Rect(300, 200, 200, 50), new Rect(300,270,200,50), new Rect(700,16,64,64) };

    private touch_sys tch = new touch_sys(5);
    bool[] levels = new bool[4];
    public Texture2D[] texturs_butt = new Texture2D[3];
    private string levelsname;

    // Use this for initialization
    void Start () {
        GlobalCode.Reset();

        // Секция разблокировки 
        for (int a = 0; a < levels.Length; a++)
        {
            levels[a] = true;
        }



        Vector2 scale = Vector2.zero;

        // Scale factors from the 800x480 layout; on a 1600x960 screen, rect 0 (300,200,200,50)
        // becomes (600,400,400,100).
        scale[0] = (float)Screen.width / 800;
        scale[1] = (float)Screen.height / 480;

        tch.Set_rect(0, (int)(rects[0].x * scale[0]), (int)(rects[0].y * scale[1]), (int)(rects[0].width * scale[0]), (int)(rects[0].height * scale[1]));
        tch.Set_rect(1, (int)(rects[1].x * scale[0]), (int)(rects[1].y * scale[1]), (int)(rects[1].width * scale[0]), (int)(rects[1].height * scale[1]));

        tch.Reset();
        Resources.UnloadUnusedAssets();
    }
	
	// Update is called once per frame
	void Update () {
 
        tch.Update();
        
        // && binds tighter than ||, so key 1 starts level 1 even when levels[0] is false.
        if(tch.Get_activ(0) == TouchCheck.Press && levels[0] || Input.GetKey(KeyCode.Alpha1))
        {
            GlobalCode.levelLoad = "Level1_Files";
            Application.LoadLevel("Loader");
        }
        // Level 4 can be reached from the keyboard only.
        if (Input.GetKey(KeyCode.Alpha4))
        {
            GlobalCode.levelLoad = "Level4_Files";
            Application.LoadLevel("Loader");
        }
        if (tch.Get_activ(1) == TouchCheck.Press || Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
    }

    void OnGUI()
    {

        // Повторная секция разблокировка
        if (levels[0]) GUI.DrawTexture(tch.Get_Rect(0), texturs_butt[0]);
        GUI.DrawTexture(tch.Get_Rect(1), texturs_butt[1]);
    }
}
