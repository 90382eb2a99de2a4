/*
 * Level 0 loads scene index 3; any other value names LevelN_Files and opens the Loader scene.
 */
using UnityEngine;

public class NextLVL : MonoBehaviour
{
    public int LVL;	
	public void NextLevel () {
        if (LVL == 0)
            Application.LoadLevel(3);
        else
        {
            GlobalCode.levelLoad = "Level" + LVL + "_Files";
            Application.LoadLevel("Loader");
        }
	}
}
