/*
 * Eases a child joint toward one of two angles chosen by mode and spins a gear child in step with
 * it. Activited toggles or sets the mode, and Update moves position toward pos[mode] at a rate set
 * by spd[mode].
 */
using UnityEngine;

public class Most : MonoBehaviour {

    private Transform join;
    private Transform gear;
    private Transform led;
    /// <summary>
    /// Must be 0 or 1, because it indexes the Vector2 fields pos and spd.
    /// </summary>
    public int mode = 0;
    /// <summary>
    /// Target angles in degrees: x for mode 0, y for mode 1.
    /// </summary>
    public Vector2 pos = new Vector2(90,0);
    public Vector2 spd = new Vector2(0.5f, 1);
    private float position = 45;
    // Use this for initialization
    void Start () {
        // Children named Join, Gear and LED must exist, or Update and Activited hit a null
        // reference.
        join = transform.FindChild("Join");
        gear = transform.FindChild("Gear");
        led = transform.FindChild("LED");
	}

    public void Activited()
    {
        if (mode == 0)
            mode = 1;
        else
            mode = 0;

        // Only this toggling overload notifies the LED child; Activited(bool) changes the mode
        // silently.
        led.SendMessage("Activited");
       
    }
    public void Activited(bool on)
    {
        if (on)
            mode = 1;
        else
            mode = 0;
       
    }
	// Update is called once per frame
	void Update () {
        // Each frame the joint moves (target - position) / spd * deltaTime degrees and the gear
        // turns ten times that; from 45 toward 90 with spd 0.5 and deltaTime 0.02, the joint moves
        // 1.8 degrees and the gear 18.
        gear.Rotate(0, 0, (pos[mode] - position) / spd[mode] * 10 * Time.deltaTime);
        position += (pos[mode]-position)/ spd[mode]*Time.deltaTime;
        join.localRotation = Quaternion.Euler(0, 0, position);
	}
}
