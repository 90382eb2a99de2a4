/*
 * Draws texture centered, stretched by the screen size over 800×480, and quits on Escape or any
 * touch.
 */
using UnityEngine;

public class TBC : MonoBehaviour {
	public Texture texture;
    Rect pos = new Rect(0, 0, 0, 0);
	void Update () {
        Vector2 size = Vector2.zero;
        // E.g. on 1600×960 both scales are 2, so a 400×240 texture is drawn 800×480 at (400, 240).
        size[0] = (float)Screen.width/800;
        size[1] = (float)Screen.height/480;
        pos.x = (Screen.width-texture.width*size[0])/2;
        pos.y = (Screen.height-texture.height*size[1])/2;
        pos.width = texture.width * size[0];
        pos.height = texture.height * size[1];
        if (Input.GetKeyDown(KeyCode.Escape) || Input.touchCount > 0) {
            Application.Quit();
        }
	
	}
    void OnGUI() {
        GUI.DrawTexture(pos, texture);
    }
}
