/*
 * Watches a trigger for the player's car while the player is on foot and shows the ugon prompt
 * during contact. It copies that car's views, tag, body and interior into Control, so button_ugon
 * acts on that car.
 */
using UnityEngine;

public class Car_detected : MonoBehaviour {
    public GameObject ugon;
    int contacts;
    public Control control;
	// Use this for initialization
	void Start () {
        contacts = 0;
	}

    /// <summary>
    /// contacts counts player-car contacts since the last physics step. If none came in, ugon is
    /// hidden, then the count resets.
    /// </summary>
    void FixedUpdate()
    {
        if (contacts == 0)
        {
            ugon.SetActive(false);
        }
        contacts = 0;
    }
	void OnTriggerStay (Collider other) {
        // by_auto_btn is shown only while driving, so this branch runs just for a player on foot.
        if (!control.by_auto_btn.activeSelf)
        {
            if (other.name == "Car_player")
            {
                if (!ugon.activeSelf)
                {
                    ugon.SetActive(true);
                }
                Cameras c = other.GetComponent<Cameras>();

                control.car_transform = other.transform;
                // Five views are copied, so both View arrays need at least five entries.
                control.View[0] = c.View[0];
                control.View[1] = c.View[1];
                control.View[2] = c.View[2];
                control.View[3] = c.View[3];
                control.View[4] = c.View[4];
                control.name_car = c.name_car;
                control.car_body = c.car_body;
                control.car_salon = c.car_salon;
         
                contacts++;
            }
            if (contacts == 0)
            {
                control.name_car = "";
            }           
        }
        
    }
}
