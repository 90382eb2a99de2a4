/*
 * Builds a level under this transform from a text asset, and writes the current children back in
 * the same format. The first section pairs a prefab name from GlobalCode.objects with one "(x, y,
 * z)" line per copy to instantiate. After LOGIC come blocks that each start with an object index,
 * give one setting per line for that object's behaviour, and end with NEXT; END stops reading.
 * Save walks the children in order and writes name and position lines, then a LOGIC block for each
 * child whose name has settings to keep.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Globalization;

public class Object_get : MonoBehaviour {
	public TextAsset fileAsset;
	/// <summary>
	/// Name of the file Save writes under Application.dataPath; Load reads fileAsset instead.
	/// </summary>
	public string file = "Obj.txt";
	Transform Prefab;
	void Start () {
		// The inspector value of fileAsset is replaced before loading, so at startup the level
		// always comes from GlobalCode.objectsFile.
		fileAsset = GlobalCode.objectsFile;
		Load ();
	}
	[ContextMenu("Clear")]
	public void Clear(){
		// Children are collected before any is destroyed. Destroy takes effect at the end of the
		// frame, so they still count as children until then.
		List<Transform> objects = new List<Transform>();
		for (int i=0; i<transform.childCount; i++) {
			objects.Add(transform.GetChild(i));		
		}
		foreach (var obj in objects) {
			Destroy(obj.gameObject);		
		}
	}	
	[ContextMenu("Load")]	
	public void Load(){

		string[] lines = fileAsset.text.Split(new[] {'\n'});
		
		// Instantiated copies in creation order; the first line of each LOGIC block indexes into
		// this list.
		List<Transform> objects = new List<Transform>();
		
		Vector3 pos = Vector3.zero;
		// prefab and name carry over between position lines, so a name line followed by two "(x,
		// y, z)" lines makes two copies of that prefab.
		Transform prefab = null;
		Transform obj = null;
		string text = string.Empty;
		string name = string.Empty;
		
		bool logic = false;
		

		// Counts the setting lines read so far in the current block; it is reset when a new index
		// line is read.
		int n = 0;
		
		foreach (var line in lines) {
			// Every line loses the CR of CRLF endings, so lines that end in LF only read the same.
			text = line.TrimEnd('\r');
			
			if(text == "LOGIC"){ 
				logic = true; 
				// Clearing obj makes the next line read as a block index rather than a setting.
				obj = null; 
				continue;
			}
			if(text == "END") break;
			
			if(logic){
				if(text == "NEXT") obj = null; else
				if(obj == null) {
					n = 0;
					obj = objects[int.Parse(text)];
				} else
				{
					
					// Every setting line is passed to Helix.Set; Save writes one such line
					// (Power).
					if(obj.name == "Helix"){
						
						obj.GetComponent<Helix>().Set(float.Parse(text,CultureInfo.InvariantCulture));
						if(GlobalCode.EditorMode) obj.GetComponent<Helix>().enabled = false;
					}
					if(obj.name == "Button" || obj.name == "Button2"){
						n++;
						if(n == 1)obj.GetComponent<ButtonPress>().myltyPress = bool.Parse(text);
						if(n == 2)obj.GetComponent<ButtonPress>().rePresstime = float.Parse(text,CultureInfo.InvariantCulture);
						// Target indices go through transform.GetChild, so they count children in
						// order, not entries of objects.
						if(n > 2)obj.GetComponent<ButtonPress>().Targets.Add(transform.GetChild(int.Parse(text)));
						if(GlobalCode.EditorMode) obj.GetComponent<ButtonPress>().enabled = false;
					}
					if(obj.name == "PlatformDynamic" || obj.name == "Woodplatf3" || obj.name == "HalfCircle" || obj.name == "HalfCircle2" || obj.name == "Circlemini"){
						n++;
						if(n == 1)obj.GetComponent<Platform>().act = bool.Parse(text);
						if(n == 2)obj.GetComponent<Platform>().cicle = bool.Parse(text);
						if(n == 3)obj.GetComponent<Platform>().idvec = float.Parse(text,CultureInfo.InvariantCulture);
						if(n == 4)obj.GetComponent<Platform>().spd = float.Parse(text,CultureInfo.InvariantCulture);
						// The fifth and each later line become waypoints.
						if(n >= 5)obj.GetComponent<Platform>().vectors3.Add(stringToVec(text));
						if(GlobalCode.EditorMode) obj.GetComponent<Platform>().enabled = false;
					}
					if(obj.name == "Parents"){
						n++;
						if(n == 1) obj.GetComponent<transfported>().angle = float.Parse(text,CultureInfo.InvariantCulture);
						if(n == 2) obj.GetComponent<transfported>().speed = float.Parse(text,CultureInfo.InvariantCulture);
						if(n == 3) obj.GetComponent<transfported>().objects.Add(transform.GetChild(int.Parse(text)));
						// After angle and speed the lines alternate: n=3 adds an object, n=4 adds
						// its rotated flag, and n-=2 drops back to 2, so the next line is again an
						// object.
						if(n == 4) {
							obj.GetComponent<transfported>().rotated.Add(bool.Parse(text));
							n-=2;
						}
						if(GlobalCode.EditorMode) obj.GetComponent<transfported>().enabled = false;
					}
					if(obj.name == "Vagon"){
						n++;
						if(n == 1) obj.GetComponent<Vagon>().activ = bool.Parse(text);
						if(n == 2) obj.GetComponent<Vagon>().pos = int.Parse(text);
						if(n == 3) obj.GetComponent<Vagon>().maxSpeed = float.Parse(text,CultureInfo.InvariantCulture);
						if(n == 4) obj.GetComponent<Vagon>().mode = (Vagon.Setting) int.Parse(text);
						// n-- keeps n at 4, so every line from the fifth on is another Xposs
						// entry.
						if(n == 5) {
							obj.GetComponent<Vagon>().Xposs.Add(float.Parse(text,CultureInfo.InvariantCulture));
							n--;
						}
						if(GlobalCode.EditorMode) obj.GetComponent<Vagon>().enabled = false;
					}
					if(obj.name == "Cell"){
						// Index into GlobalCode.objects, matching what Save writes through
						// Get(name).
						obj.GetComponent<Cell_create>().ObjectT = GlobalCode.objects[int.Parse(text)];
						if(GlobalCode.EditorMode) obj.GetComponent<Cell_create>().enabled = false;
					}
					if(obj.name == "Nextlevel"){
						n++;
						NextLVL NLVL = obj.GetComponent<NextLVL>();
						BoxCollider coll = obj.GetComponent<BoxCollider>();
						if(n == 1) NLVL.LVL = int.Parse(text);
						if(n == 2) coll.size = stringToVec(text);
					}
				}
				continue;	
			}
			
			// Get returns -1 for lines that are not prefab names; a line that is neither a name
			// nor parenthesised is skipped.
			if(Get(text) > -1){
				prefab = GlobalCode.objects[Get(text)];
				name = text;
				continue;
			}
			if(text.StartsWith("(") && text.EndsWith(")")){					
				pos = stringToVec(text);
				obj = (Transform)Instantiate(prefab);
				obj.position = pos;
				obj.parent = transform;
				obj.name = name;
				// In editor mode the copy named "PLayer" is made inactive.
				if(GlobalCode.EditorMode) if(obj.name == "PLayer") obj.gameObject.active = false;
				objects.Add(obj);
				continue;
			}
		}		
	}
	/// <summary>
	/// Parses "(x, y, z)" as written by Vector3.ToString, so "(1.5, 2.0, 0.0)" gives (1.5, 2, 0).
	/// The numbers are read with the invariant culture's decimal point, as Save writes them.
	/// </summary>
	Vector3 stringToVec(string textT){
		Vector3 pos1 = Vector3.zero;
		
		// After the '(' is dropped, "(1.5, 2.0, 0.0)" becomes "1.5, 2.0, 0.0)". The space left
		// before the second and third numbers is accepted by float.Parse's default style.
		textT = textT.Remove(0,1);
		
		pos1[0] = float.Parse( textT.Substring(0,textT.IndexOf(",")),CultureInfo.InvariantCulture );
		textT = textT.Remove(0,textT.IndexOf(",")+1);
		pos1[1] = float.Parse( textT.Substring(0,textT.IndexOf(",")),CultureInfo.InvariantCulture );
		textT = textT.Remove(0,textT.IndexOf(",")+1);
		pos1[2] = float.Parse( textT.Substring(0,textT.IndexOf(")")),CultureInfo.InvariantCulture );
		return pos1;
	}
	
	[ContextMenu("Save")]	
	public void Save(){
		List<string> lines = new List<string>();
		
		List<Transform> objects = new List<Transform>();
		List<int> logics = new List<int>();

		string text = string.Empty;

		// A name line is written only when the name differs from the previous written child's.
		// Consecutive same-named children share one name line, while a name that comes back later
		// is written again.
		for (int i=0; i<transform.childCount; i++) {
			if(transform.GetChild(i).name == "Graph"){
				if(transform.GetChild(i).name != text){
					text = transform.GetChild(i).name;
					lines.Add(text);
				}
				lines.Add(transform.GetChild(i).position.ToString("R"));
			}
			
			else if(Get(transform.GetChild(i).name) > -1){
				if(transform.GetChild(i).name != text){
					text = transform.GetChild(i).name;
					lines.Add(text);
				}
				lines.Add(transform.GetChild(i).position.ToString("R"));
			}
			// Every child is added, written or not, so an index in objects equals the child index
			// that Load's GetChild calls use.
			objects.Add(transform.GetChild(i));
			// logics holds the child indices of children that get a settings block; a "Cepi" child
			// gets only its index and NEXT.
			if(transform.GetChild(i).name == "Button" || transform.GetChild(i).name == "Button2" || transform.GetChild(i).name == "HalfCircle" || transform.GetChild(i).name == "HalfCircle2" || transform.GetChild(i).name == "Circlemini" || transform.GetChild(i).name == "PlatformDynamic" || transform.GetChild(i).name == "Woodplatf3" || transform.GetChild(i).name == "Helix" || transform.GetChild(i).name == "Parents" || transform.GetChild(i).name == "Vagon" || transform.GetChild(i).name == "Cell" || transform.GetChild(i).name == "Cepi" || transform.GetChild(i).name == "Nextlevel") logics.Add(i);
		}
		
		
		lines.Add("LOGIC");
		
		for (int i=0; i<logics.Count; i++) {
			// The block header is the child index that Load reads back as an index into its
			// objects list.
			lines.Add(logics[i].ToString());
			
			if(objects[logics[i]].name == "Button" || objects[logics[i]].name == "Button2"){
				ButtonPress but = transform.GetChild(logics[i]).GetComponent<ButtonPress>();
				lines.Add(but.myltyPress.ToString());
				lines.Add(but.rePresstime.ToString(CultureInfo.InvariantCulture));	
				for (int j=0; j<but.Targets.Count; j++) {
					// Each target is written as its index in objects, or -1 if it is not a child
					// of this transform.
					lines.Add( Get(objects, but.Targets[j]).ToString() );
				}
			}
			
			if(objects[logics[i]].name == "PlatformDynamic" || objects[logics[i]].name == "Woodplatf3" || objects[logics[i]].name == "HalfCircle" || objects[logics[i]].name == "HalfCircle2" || objects[logics[i]].name == "Circlemini"){
				Platform pl = transform.GetChild(logics[i]).GetComponent<Platform>();
				lines.Add(pl.act.ToString());
				lines.Add(pl.cicle.ToString());
				lines.Add(pl.idvec.ToString(CultureInfo.InvariantCulture));
				lines.Add(pl.spd.ToString(CultureInfo.InvariantCulture));
				for (int j=0; j<pl.vectors3.Count;j++) {
					lines.Add(pl.vectors3[j].ToString("R"));
				}
			}
			if(objects[logics[i]].name == "Parents"){
				transfported prnt = transform.GetChild(logics[i]).GetComponent<transfported>();
				lines.Add(prnt.angle.ToString(CultureInfo.InvariantCulture));
				lines.Add(prnt.speed.ToString(CultureInfo.InvariantCulture));
				for (int j=0; j<prnt.objects.Count; j++) {
					// The index and rotated flag are written in pairs, which is the order Load's
					// n-=2 loop expects.
					lines.Add( Get(objects, prnt.objects[j]).ToString() );
					lines.Add(prnt.rotated[j].ToString());
				}
			}
			if(objects[logics[i]].name == "Helix"){
				Helix hlx = transform.GetChild(logics[i]).GetComponent<Helix>();
				lines.Add(hlx.Power.ToString(CultureInfo.InvariantCulture));
			}
			if(objects[logics[i]].name == "Vagon"){
				Vagon vgn = transform.GetChild(logics[i]).GetComponent<Vagon>();
				lines.Add(vgn.activ.ToString());
				lines.Add(vgn.pos.ToString());
				lines.Add(vgn.maxSpeed.ToString(CultureInfo.InvariantCulture));
				lines.Add(((int)vgn.mode).ToString());
				for (int j=0; j<vgn.Xposs.Count; j++) {
					lines.Add(vgn.Xposs[j].ToString(CultureInfo.InvariantCulture));
				}
			}
			if(objects[logics[i]].name == "Cell"){
				Cell_create cel = transform.GetChild(logics[i]).GetComponent<Cell_create>();
				// A Cell's prefab is stored by the index of its name in GlobalCode.objects.
				lines.Add( Get(cel.ObjectT.name).ToString() );
			}
			if(objects[logics[i]].name == "Nextlevel"){
				NextLVL NLVL = transform.GetChild(logics[i]).GetComponent<NextLVL>();
				BoxCollider coll = transform.GetChild(logics[i]).GetComponent<BoxCollider>();
				lines.Add(NLVL.LVL.ToString());
				lines.Add(coll.size.ToString("R"));
			}
			
			
			lines.Add("NEXT");
		}
		
		
		lines.Add("END");
		// WriteAllLines ends each line with a newline; Load splits on '\n' and trims any '\r'.
		File.WriteAllLines(Application.dataPath+"/"+file,lines.ToArray());
	}
	/// <summary>
	/// Reference search; returns -1 when obj is not in the list.
	/// </summary>
	int Get(List<Transform> list, Transform obj){
		for (int i=0; i<list.Count; i++) {
			if(list[i] == obj) return i;		
		}
		return -1;
	}
	/// <summary>
	/// Matches by name against GlobalCode.objects; -1 means the name is not a known prefab.
	/// </summary>
	int Get(string nm){
		for (int i=0; i<GlobalCode.objects.Count; i++) {
			if(GlobalCode.objects[i].name == nm) return i;		
		}
		return -1;
	}
}
