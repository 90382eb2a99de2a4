/*
 * Rewrites Test.txt under Application.dataPath with its lines in reverse order, triggered from the
 * component's context menu.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;
using System.IO;

public class Reversed : MonoBehaviour {
	List <string> strng = new List<string>();
	[ContextMenu("Reverse")]
	void Reverse(){
		string[] lines = System.IO.File.ReadAllLines(Application.dataPath+"/Test.txt");
		
		// Cleared so a second run does not append to old lines.
		strng.Clear();
		foreach(string line in lines)                   
		{
			strng.Add(line);
		}
		strng.Reverse();
		System.IO.File.WriteAllLines(Application.dataPath+"/Test.txt", strng.ToArray());
	}
	void Update () {
	
	}
}
