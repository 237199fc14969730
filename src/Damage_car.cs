/*
 * Tracks one car's health, starting at 500. Each trigger outside the listed scenery and spawn
 * names costs 1 point and plays a hit sound. Water sets health to 0 and ends the round at once.
 * Below 200 a fire effect is attached once. When this is the car Control tracks, its health drives
 * the life bar, and a drop below 0 spawns an explosion and ends the round.
 */
using UnityEngine;

public class Damage_car : MonoBehaviour {
    public int health;
    public Control control;
    public Cameras cameras;
    public AudioClip hit;
    public AudioSource damage_audio;
    bool oneshot;
	// Use this for initialization
	void Start () {
        health = 500;
        cameras = GetComponent<Cameras>();
        control = FindObjectOfType<Control>();
	}
	
	// Update is called once per frame
	void Update () {
        if (health < 200)
        {
            if (!oneshot)
            {
                // The fire spawns 2 units along world z and is parented so it follows the car.
                GameObject o = Instantiate(Resources.Load("fx_fire"), transform.position + new Vector3(0, 0, 2), Quaternion.identity) as GameObject;
                o.transform.parent = transform;
            }
            oneshot = true;
        }
        if (control.name_car == cameras.name_car)
        {
            // Bar width is health over 500, e.g. 250 gives 0.5.
            control.life_bar.transform.localScale = new Vector3(health / 500f, 0.5f, 1);
            // The Replay, Quit and end-menu checks keep this from firing again on later frames or
            // during a scene switch.
            if (health < 0 && !control.Replay && !control.Quit && !control.end_menu.activeSelf)
            {
                GameObject p = (GameObject)Instantiate(Resources.Load("Explosion", typeof(GameObject)));
                p.transform.position = transform.position;

                control.Pause = true;
                Time.timeScale = 0;
                control.end_menu.SetActive(true);
                FindObjectOfType<GameController>().Replay();
            }
        }
	}

    void OnTriggerEnter(Collider other)
    {
        if(other.name == "Water")
        {
            health = 0;
            GameObject p = (GameObject)Instantiate(Resources.Load("Explosion", typeof(GameObject)));
            p.transform.position = transform.position;

            control.Pause = true;
            Time.timeScale = 0;
            control.end_menu.SetActive(true);
        }
        // "Water" is not in this list, so a water hit also subtracts 1, leaving health at -1. The
        // end menu is already open, so Update does not explode the car a second time.
        if (other.name != "road" && other.name != "Terrain_land" && other.name != "point_man" && other.name != "point_car" && other.name != "res_man" && other.name != "res_car" && other.name != "Car_detected" && other.name != "ai_man")
        {
            health--;
            damage_audio.PlayOneShot(hit);
        }


    }
}
