/*
 * Gives each car a random numeric tag, e.g. 37.2 becomes "3720", which other code compares to
 * match cars.
 */
using UnityEngine;

public class Cameras : MonoBehaviour {
    public string name_car;
	public GameObject[] View;
    public GameObject car_body;
    public GameObject car_salon;

	// Use this for initialization
	void Awake () {
        name_car = "" + (int)Mathf.Round(Random.Range(0,100f) * 100f);
	}
	

}
