using UnityEngine;

/// <summary>
/// Pickup marker. The player's car entering it takes one passenger, then heads for another patient
/// while there is room, else for a hospital.
/// </summary>
public class patient : MonoBehaviour {
    public Control control;

	void Start () {
        control = FindObjectOfType<Control>();
	}

    void OnTriggerEnter(Collider other)
    {
        if (other.name == "Car_player")
        {
            control.currentcapacity++;
            gameObject.SetActive(false);
            control.misstext.SetActive(true);
            if (control.currentcapacity < control.capacity)
            {
                control.newmiss();
            }
            else
            {
                control.newmissout();
            }
            if (control.TUTOR)
            {
                control.OpenTutor(4);
            }
        }
    }
}
