/*
 * Animates by swapping atlas meshes. Start turns frame names into atlas indices and sets the
 * material once. In Update, Cicle wraps animN, Once stops at the last frame, PingPong reverses
 * speed at either end, and None freezes. With four frames in PingPong, animN reaching 4 becomes 3
 * and the speed flips sign.
 */
using UnityEngine;

public class Sprite_mesh : MonoBehaviour {
	public string[] animFrameName = new string[0];
	[HideInInspector]
	public int[] animFrame;
	public float animN = 0;
	public float animSpeed = 1;
	public enum animEnum{Once, Cicle, PingPong, None};
	public animEnum animMode = animEnum.Cicle;
	public bool activ = true;
	
	MeshFilter mesh;
	
	public void Activited (){
		activ = !activ;	
	}
	public void Activited (bool on){
		activ = on;	
	}
	
	
	void Start () {
		mesh = GetComponent<MeshFilter>();
		
		if(animFrameName.Length > 0){
			animFrame = new int[animFrameName.Length];
			for (int i=0; i<animFrameName.Length; i++) {
				animFrame[i] = GlobalCode.GetAtlas(animFrameName[i]);
			}
		}
		
		renderer.material = GlobalCode.GetAtlasMat(animFrame[(int)animN]);
		mesh.mesh = GlobalCode.GetAtlasMesh(animFrame[(int)animN]);
		
	}
	void Update () {
		if(animMode != animEnum.None){
		if(activ)animN += animSpeed*Time.deltaTime;
		if(animMode == animEnum.Cicle) animN %= animFrame.Length;
		if(animMode == animEnum.Once && animN >= animFrame.Length) {activ = false; animN = animFrame.Length-1;}
		if(animMode == animEnum.PingPong){
			if(animN >= animFrame.Length) { animN = animFrame.Length-1; animSpeed *= -1;}
			if(animN <= 0) { animN = 1;  animSpeed *= -1;}
		}
		
		mesh.mesh = GlobalCode.GetAtlasMesh(animFrame[(int)animN]);
		}
	}
}
