/*
 * Draws one atlas frame on a mesh and cuts its top edge at the first collider on mask above the
 * object. Start maps frame names to atlas indices via GlobalCode and builds the mesh for frame
 * animN. Each frame, Update casts upward and rebuilds the vertices and uvs, moving corners 2 and 3
 * toward corners 0 and 1 by ypos.
 */
using UnityEngine;


public class Sprite_mesh2 : MonoBehaviour {

	public enum animEnum{Once,Cicle,PingPong,None}
	
	public string[] animFrameName = new string[0];
	[HideInInspector]public int[] animFrame;//list of mesh texture
	public float animSpeed = 1;
	public float animN;
	public animEnum animMode = animEnum.Cicle;//Look at possible option animination
	public bool activ = true;//turn Sprite
    MeshFilter mesh;
	Mesh MSH;
	Vector3[] vertex;
	Vector3[] vertexT;
	Vector2[] uv;
	Vector2[] uvT;
	public float ypos = 1;
	Vector2 vpos = Vector2.zero;
	public LayerMask mask;
	public void Activited(){
		activ = !activ;
	}
	public void Activited(bool on){
		activ = on;
	}
	// Use this for initialization
	void Start () {
        MSH = new Mesh();
        mesh = GetComponent<MeshFilter>();
        if (animFrameName.Length > 0)
        {// convert from String to int
            animFrame = new int[animFrameName.Length];
            for (int i = 0; i < animFrameName.Length; i++)
            {
                // Frame indices come from the atlas name lookup; animN, truncated to int, picks
                // which one is shown.
                animFrame[i] = GlobalCode.GetAtlas(animFrameName[i]);
            }
        }
		renderer.material = GlobalCode.GetAtlasMat (animFrame [ (int)animN ]);
		MSH.vertices = GlobalCode.GetAtlasMesh(animFrame[ (int) animN ]).vertices;
		MSH.uv = GlobalCode.GetAtlasMesh(animFrame[ (int) animN ]).uv;
		MSH.triangles = GlobalCode.GetAtlasMesh(animFrame[ (int) animN ]).triangles;
		MSH.normals = GlobalCode.GetAtlasMesh(animFrame[ (int) animN ]).normals;

		mesh.mesh = MSH;
	}
	
	// Update is called once per frame
	void Update () {
		vpos[0] = transform.position.x;
		vpos[1] = transform.position.y;
		RaycastHit raycasthit;

		if (Physics.Raycast (vpos, transform.up, out raycasthit, GlobalCode.Atlas [animFrame [(int)animN]].textureScale.y, mask.value))
		{
			// Fraction of the frame's height that is clear, e.g. a hit at 1 with textureScale.y 4
			// gives 0.25.
			ypos = raycasthit.distance/GlobalCode.Atlas [animFrame [(int)animN]].textureScale.y;
		}
		else
			ypos = 1;
		ypos = Mathf.Max (0, Mathf.Min (ypos, 1));
		uvT = GlobalCode.GetAtlasMesh(animFrame[ (int) animN ]).uv;
		uv = uvT;
		vertexT = GlobalCode.GetAtlasMesh(animFrame[ (int) animN ]).vertices;
		// vertex and uv are the same arrays as vertexT and uvT, so the next lines rewrite entries
		// 2 and 3 in place, each read before it is overwritten.
		vertex = vertexT;

		vertex [2] = vertexT [0]+ (vertexT [2] - vertexT [0]) * ypos;
		vertex [3] = vertexT [1]+ (vertexT [3] - vertexT [1]) * ypos;

		uv [2] = uvT [0]+ (uvT [2] - uvT [0]) * ypos;
		uv [3] = uvT [1]+ (uvT [3] - uvT [1]) * ypos;
	
		MSH.vertices = vertex;
		MSH.uv = uv;
	
	}
}
