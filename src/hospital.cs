using UnityEngine;

/// <summary>
/// Drop-off marker. The player's car entering it delivers every passenger on board for 10 money
/// each, then heads for a new patient. Tutorial panel 5 opens here; closing it ends the tutorial.
/// </summary>
public class hospital : MonoBehaviour {
    public Control control;

	void Start () {
        control = FindObjectOfType<Control>();
	}

    void OnTriggerEnter(Collider other)
    {
        if (other.name == "Car_player")
        {
            control.lvlcount += control.currentcapacity;
            control.UpdateScore(10 * control.currentcapacity);
            control.currentcapacity = 0;
            gameObject.SetActive(false);
            control.misstext.SetActive(true);
            control.newmiss();
            if (control.TUTOR)
            {
                control.OpenTutor(5);
            }
        }
    }
}
