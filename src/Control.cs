/*
 * Runs a timed passenger mission and the driving UI around it. Start seats the player in
 * car_transform, then StartMiss shows one random patient, adds travel time and loads upgrades and
 * score from PlayerPrefs. While Pause is false, Update counts time down and drains fuel while the
 * car moves. It wins once lvlcount reaches lvlcountneed and shows the end menu when time runs out;
 * LateUpdate does the same when fuel is gone. Button handlers pause, resume, switch cameras and
 * radio, and move the player in and out of the car, pairing Pause with Time.timeScale.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Control : MonoBehaviour
{

    public AudioClip Butt;

    public Camera GUICam;

    /// <summary>
    /// Tag of the car the player is in or beside; Damage_car compares it with each car's own tag to
    /// decide which car's health the life bar shows.
    /// </summary>
    public string name_car;

    /// <summary>
    /// Current view index: 0 or 1 while cycling cameras in the car, and 6 on foot.
    /// </summary>
    public int cam;
    public GameObject camera;
    public RCCCarCamera CarCamera;

    /// <summary>
    /// Car viewpoints copied from the car's Cameras. Index 3 is the driving follow view and index 5
    /// the on-foot view.
    /// </summary>
    public GameObject[] View;
    public GameObject Player;
    public GameObject player_detected;
    public Transform car_transform;
    public GameObject car_body;
    public GameObject car_salon;
    public GameObject player_mesh;
    public GameObject Win_menu;
    public GameObject end_menu;
    public GameObject pause_menu;
    /// <summary>
    /// Set whenever gameplay is frozen; Update skips all of its work while it is true.
    /// </summary>
    public bool Pause;
    public bool Quit;
    public bool Replay;
    public ScreenFader screenFader;


    private bool move;
    private Vector2 xy_move_gui; 

    public GameObject joystick;
    public Vector2 xy_move;
    public float accel;
    public bool brake;
    public GameObject by_auto_btn;
    public GameObject by_shoot_btn;
    public GameObject move_btn;
    public GameObject kppD_btn;
    public GameObject kppR_btn;
    public GameObject ugon;
    public GameObject life_bar;

    public int botnum;

    public bool mission;

    public GameController cc;



    public AudioClip[] radio;
    public int i_radio;
    public AudioSource radio_source;

    bool start;
    private float _t;


    public int status;
    public int aggression;
    public int multiple;
    private bool radiob;
    public Cam my_camera;
    private bool missOn;
    /// <summary>
    /// Seconds left on the mission clock. Missions add to it, and Update counts it down unless
    /// Timer is set.
    /// </summary>
    public float time;
    public patient[] missions;
    public hospital[] missionsOut;
    public GameObject currmiss;

    public float Add_accel=0.1f;
    public float diff;
    public float diffcoaf;
    /// <summary>
    /// Fuel tank size: 200 plus 20 per tank upgrade level, e.g. 220 at level 1.
    /// </summary>
    public float waterbar;
    /// <summary>
    /// Fuel left. It drops in steps of 15 while the car moves, and at 0 LateUpdate ends the round.
    /// </summary>
    public float waterbarcurrent;
    public int capacity;
    public int currentcapacity;
    public float power;
    public float enginespeed;
    /// <summary>
    /// Upgrade levels read from the PlayerPrefs keys "lvl0" to "lvl2", each defaulting to 1. They
    /// feed engine speed, tank size and capacity.
    /// </summary>
    int[] lvl;

    public Text scoretext;
    public Text scoretext2;
    public Text scoretext3;
    public Text lvltext;
    public Text firetext;
    public Text capacitytext;
    public int score;
    public int lvlcount;
    public int lvlcountneed;
    /// <summary>
    /// Divisor for the time later missions grant: each unit of distance gives 1/5 of a second.
    /// </summary>
    public int lvlprogress;

    public GameObject joy1;

    public Text timer;

    public GameObject wbar;
    public GameObject wbarColor;

    public bool TUTOR;
    public bool tutorOpened;

    public GameObject _TUTOR;
    public GameObject[] Tutotial;

    public bool oneshot;

    public bool fade;

    /// <summary>
    /// Seconds left on the score popup's fade; UpdateScore restarts it at 3.
    /// </summary>
    public float timeradd;


    public Toggle tut;

    public GameObject[] migalka;
    /// <summary>
    /// Runs from 0 to 1 second and back, alternating migalka[0] and migalka[1] each half second.
    /// </summary>
    public float migalkatimer;

    public GameObject misstext;
    /// <summary>
    /// Seconds misstext has been visible; it is hidden after 4.
    /// </summary>
    public float misstimer;

    /// <summary>
    /// Clock for the low-fuel blink, reset after 0.7 seconds.
    /// </summary>
    public float fueltimer;

    /// <summary>
    /// While true, the mission clock is held.
    /// </summary>
    public bool Timer;

    /// <summary>
    /// Keeps TUTOR and the saved "tutor" preference in step with the toggle.
    /// </summary>
    private void ValueChangeCheck()
    {
        if(tut.isOn)
        {
            PlayerPrefs.SetInt("tutor", 1);
            TUTOR = true;
        }
        else
        {
            PlayerPrefs.SetInt("tutor",0);
            TUTOR = false;
        }

    }
	// Use this for initialization
	void Start ()
    {
        // The listener is added before loadprefs sets tut.isOn, so that assignment may call it
        // again with the value just read.
        tut.onValueChanged.AddListener(delegate
       {
           ValueChangeCheck();
       });

        start = true;
        cc = FindObjectOfType<GameController>();
        i_radio = 0;
        ugon.SetActive(false);

        cam = 0;
        // These camera settings are replaced in the start block below, which switches to View[3].
        my_camera.target = View[0].transform;
        my_camera.Switch = true;
        camera.transform.localPosition = Vector3.zero;
        camera.transform.localEulerAngles = Vector3.zero;

        Quit = false;
        Replay = false;

        Pause = false;
        end_menu.SetActive(false);    
        pause_menu.SetActive(false);
        by_auto_btn.SetActive(true);
        
        // start is set true just above, so this block always runs once. It seats the player in the
        // car, hands on the car's tag and hides the on-foot player.
        if (start)
        {
            Debug.LogError("Нажали");
            GetComponent<AudioSource>().PlayOneShot(Butt);
            UI.button = null;
            UI.butt = 0;
            move_btn.SetActive(false);
            // Parents the player detector to the car so it rides along, centred horizontally but
            // keeping its own height.
            player_detected.transform.parent = car_transform;
            car_transform.GetComponent<RCCCarControllerV2>().enabled = true;
            name_car = car_transform.GetComponent<Cameras>().name_car;
            player_detected.transform.localPosition = new Vector3(0, player_detected.transform.localPosition.y, 0);
            player_detected.transform.localEulerAngles = Vector3.zero;
            Player.SetActive(false);           
            by_auto_btn.SetActive(true);

            my_camera.target = View[3].transform;
            my_camera.Switch = true;
            camera.transform.localPosition = Vector3.zero;
            camera.transform.localEulerAngles = Vector3.zero;

            cam = 0;

            start = false;
        }

        StartMiss();
	}
    void UpdateGUI()
    {
        lvltext.text = "Passengers: " + lvlcount.ToString() + '/' + lvlcountneed.ToString();
        capacitytext.text = "Passengers: " + currentcapacity.ToString();
    }
    /// <summary>
    /// Adds sc, clamps the total at 0, stores it and shows it. E.g. a score of 3 and sc of -5 gives
    /// 0 and the popup "-5 penalty". With sc of 0 the popup text stays, but its fade restarts.
    /// </summary>
    public void UpdateScore(int sc)
    {
        score+=sc;
        if (score < 0) score = 0;
        PlayerPrefs.SetInt("score", score);
        if (sc > 0)
        {
            scoretext2.text = "+"+sc.ToString();
        }
        else if(sc<0)
        {
            scoretext2.text = sc.ToString()+ " penalty";
        }
        timeradd = 3;
        // The labels read the stored value back, so they match what PlayerPrefs holds.
        scoretext.text = "Money: " + PlayerPrefs.GetInt("score", 0);
        scoretext3.text = "Money: " + PlayerPrefs.GetInt("score", 0);
    }
    /// <summary>
    /// Shows panel i and freezes time if tutorials are on. tutorOpened blocks a second panel until
    /// closeTutor clears it. With tutorials off, it only makes sure time runs.
    /// </summary>
    public void OpenTutor(int i)
    {
        HideJOY();
        if(!tutorOpened)
        {
            if(TUTOR)
            {
                Tutotial[i].SetActive(true);
                Pause = true;
                Time.timeScale = 0;
            }
            else
            {
                Pause = false;
                Time.timeScale = 1;
            }

          

            tutorOpened = true;
        }
        
    }
    /// <summary>
    /// Chains the next panel: closing 1 opens 2, and closing 2 opens 3, each after OpenTutorLater's
    /// wait. Closing 5 turns tutorials off for later sessions too.
    /// </summary>
    public void closeTutor(int i)
    {
        Tutotial[i].SetActive(false);
        tutorOpened = false;
        if(i==1) 
        {
            StartCoroutine(OpenTutorLater(2));
        }
        // For an integer i this holds only for 2.
        if (i >= 2 && i < 3)
        {
            StartCoroutine(OpenTutorLater(i+1));
        }
        if (i == 5)
        {
            PlayerPrefs.SetInt("tutor", 0);
            TUTOR = false;
        }
        
    }
    /// <summary>
    /// Derives car stats from the upgrade levels. At level 1 everywhere the tank holds 220,
    /// capacity is 1 and top speed is 32.
    /// </summary>
    void loadprefs()
    {
        lvl = new int[3];
        for (int i = 0; i < lvl.Length; i++)
        {
            lvl[i] = PlayerPrefs.GetInt("lvl"+i, 1);
        }
        waterbar = 200 + lvl[1] * 20;
        waterbarcurrent = waterbar;
        capacity = lvl[2];
        currentcapacity = 0;
        enginespeed = 30 + lvl[0] * 2;
        score = PlayerPrefs.GetInt("score", 0);

        car_transform.GetComponent<RCCCarControllerV2>().maxspeed = enginespeed;
        if(PlayerPrefs.GetInt("tutor", 1)!=0)
        {
            TUTOR = true;
            tut.isOn = true;
        }
        else
        {
            TUTOR = false;
            tut.isOn = false;
        }
        UpdateScore(0);
    }
    void StartMiss()
    {
        // FindObjectsOfType returns only active objects, so these lists hold what is active at
        // Start. Each one is then hidden, so only currmiss shows.
        missions = FindObjectsOfType<patient>();
        missionsOut = FindObjectsOfType<hospital>();

        foreach (patient p in missions)
        {
            p.gameObject.SetActive(false);
        }

        foreach (hospital p in missionsOut)
        {
            p.gameObject.SetActive(false);
        }
        int loc = PlayerPrefs.GetInt("Location");
        // Level 2 gives (8+16)/2 = 12 passengers.
        lvlcountneed = (8 + 8 * PlayerPrefs.GetInt("LevelCurrent" + loc, 1)) / 2;
        // missions must not be empty, or this index fails.
        currmiss = missions[Random.Range(0, missions.Length)].gameObject;
        currmiss.SetActive(true);
        // The first mission grants half its distance in seconds, e.g. 300 units away adds 150 s.
        time += (Player.transform.position - currmiss.transform.position).magnitude / 2;
        lvlcount = 0;
        lvlprogress = 5;
        // loadprefs runs before the tutorial check, so TUTOR reflects the saved choice.
        loadprefs();
        if (TUTOR)
        {
            OpenTutor(0);
        }
    }

    public bool create;

    public void newmiss()
    {
        currmiss = missions[Random.Range(0, missions.Length)].gameObject;
        currmiss.SetActive(true);
        // Later missions grant distance divided by lvlprogress, e.g. 100 units gives 20 s. The
        // same point can be picked again.
        time += (Player.transform.position - currmiss.transform.position).magnitude / lvlprogress;
    }
    public void newmissout()
    {
        currmiss = missionsOut[Random.Range(0, missionsOut.Length)].gameObject;
        currmiss.SetActive(true);
        time += (Player.transform.position - currmiss.transform.position).magnitude / lvlprogress;
    }

    /// <summary>
    /// WaitForSeconds counts scaled time, so the delay advances only while Time.timeScale is above
    /// 0.
    /// </summary>
    IEnumerator OpenTutorLater(int i)
    {
        yield return new WaitForSeconds(3);
        OpenTutor(i);
    }

    void Win()
    {
        Time.timeScale = 0;
        Win_menu.SetActive(true);
        button_pause();
        SavePlayerLevel();
        pause_menu.SetActive(false);
        PlayerPrefs.SetInt("Win", 1);
    }

    /// <summary>
    /// Unlocks the next level only when the level just won is at or past the highest unlocked. E.g.
    /// winning level 3 with LevelEnded 3 stores 4, while winning level 1 leaves it unchanged.
    /// </summary>
    void SavePlayerLevel()
    {
        int loc = PlayerPrefs.GetInt("Location",0);
        int LevelNum = PlayerPrefs.GetInt("LevelCurrent" + loc, 1);
        int LevelEnded = PlayerPrefs.GetInt("LevelEnded" + loc,1);

        if(LevelNum>=LevelEnded)
        {
            PlayerPrefs.SetInt("LevelEnded" + loc, LevelEnded + 1);
        }
    }
	
	void Update ()
    {
	    if(!Pause)
        {
            if(TUTOR)
            {
                if(!oneshot)
                {
                    // Tutorial 1 opens once, the first time the car goes faster than 10 in either
                    // direction; oneshot stops it reopening.
                    if (Mathf.Abs(car_transform.GetComponent<RCCCarControllerV2>().speed) > 10)
                    {
                        OpenTutor(1);
                        oneshot = true;
                    }
                }
            }

            if (timeradd > 0)
            {
                timeradd -= Time.deltaTime;
                // Alpha follows the seconds left, so the popup fades during its last second. After
                // that the text is cleared.
                scoretext2.color = new Color(1, 1, 1, timeradd);
            }
            else
            {
                scoretext2.text = null;
            }
            // Fuel drops by 15 on frames where frameCount % 200 is 1 while speed is over 4. A 220
            // tank goes 220, 205, … 10, -5, so it lasts 15 drops, about 3000 moving frames. The
            // else branch clamps a negative level to 0.
            if (car_transform.GetComponent<RCCCarControllerV2>().speed > 4 && Time.frameCount % 200 == 1)
            {
                if (waterbarcurrent > 0)
                {
                    waterbarcurrent -= 15f;
                }
                else
                {
                    waterbarcurrent = 0;
                }
            }

            if(misstext.activeSelf)
            {
                misstimer += Time.deltaTime;
                if(misstimer>4)
                {
                    misstimer = 0;
                    misstext.SetActive(false);
                }
            }

            // In each second, migalka[0] shows during the first half and migalka[1] during the
            // second.
            if(migalkatimer<0.5)
            {
                migalka[0].SetActive(true);
                migalka[1].SetActive(false);
            }
            else if(migalkatimer>0.5&&migalkatimer<1)
            {
                migalka[1].SetActive(true);
                migalka[0].SetActive(false);
            }
            else if(migalkatimer > 1)
            {
                migalkatimer = 0;
            }

            migalkatimer += Time.deltaTime;

            if(!Timer)
            time -= Time.deltaTime;

            string t;
            // Pads seconds under 10, e.g. 125.7 s shows "2:05".
            if ((int)time % 60 < 10)
            {
                t = ((int)time / 60 ).ToString() + ":0" + ((int)time % 60).ToString();
            }
            else
            {
                t = ((int)time / 60).ToString() + ":" + ((int)time % 60).ToString();
            }
            timer.text = "Time: " + t;
            
            UpdateGUI();

            // Bar width is the fuel fraction, e.g. 110 of 220 gives 0.5.
            wbar.transform.localScale = new Vector3(waterbarcurrent / waterbar, 0.5f, 1);

            // Under a quarter tank the coloured bar blinks: off until 0.3 s, on until 0.7 s, then
            // the cycle restarts.
            if (waterbarcurrent < waterbar / 4)
            {
                fueltimer += Time.deltaTime;

                if(fueltimer < 0.3)
                {
                    wbarColor.SetActive(false);
                }
                else if( fueltimer > 0.3 && fueltimer < 0.7)
                {
                    wbarColor.SetActive(true);
                }
                else if (fueltimer > 0.7)
                {
                    fueltimer = 0;
                }
            }
            else
            {
                wbarColor.SetActive(true);
            }

            if (time > 0)
            {
                // The win check runs only while time remains. Win also calls button_pause itself.
                if (lvlcount >= lvlcountneed)
                {
                    button_pause();
                    Win();
                }
            }
            else
            {
                // When time reaches 0 the round ends: the car is locked, the joystick hidden and
                // the end menu shown.
                Pause = true;
                car_transform.GetComponent<RCCCarControllerV2>().enabled = false;
                HideJOY();
                Time.timeScale = 0;
                end_menu.SetActive(true);
            }
        }
    }

    void LateUpdate()
    {
        // This runs whether or not Pause is set, so an empty tank keeps the car stopped and the
        // end menu up every frame.
        if (waterbarcurrent <= 0)
           {
                car_transform.GetComponent<RCCCarControllerV2>().rigid.velocity = Vector3.zero;
                Pause = true;
                car_transform.GetComponent<RCCCarControllerV2>().enabled = false;
                HideJOY();
                Time.timeScale = 0;
                end_menu.SetActive(true);
           }
    }

    public void HideJOY()
    {
        joy1.GetComponent<Canvas>().enabled = false;
    }
    public void ShowJOY()
    {
        joy1.GetComponent<Canvas>().enabled = true;
    }
    
       

    /// <summary>
    /// Freezes the game and disables car control. button_play reverses this, but leaves the car
    /// off while the player is on foot (move_btn shown).
    /// </summary>
    public void button_pause()
    {
        GetComponent<AudioSource>().PlayOneShot(Butt);
        UI.button = null;
        UI.butt = 0;
        Pause = true;
        Time.timeScale = 0;
        misstext.SetActive(false);
        by_auto_btn.SetActive(false);
        pause_menu.SetActive(true);
        HideJOY();
        car_transform.GetComponent<RCCCarControllerV2>().enabled = false;

    }
    public void button_radio()
    {
        GetComponent<AudioSource>().PlayOneShot(Butt);
        UI.button = null;
        UI.butt = 0;
        // Each press flips the radio. Turning it on plays the current clip, and either way the
        // index moves on, wrapping after the last clip; with 3 clips, 2 goes to 0.
        radiob = !radiob;
        if (radiob == false)
        {
            radio_source.Stop();
        }
        else
        {
            radio_source.clip = radio[i_radio];
            radio_source.Play();
        }
        i_radio++;
        if (i_radio > radio.Length - 1)
        {
            i_radio = 0;
        }


    }
    public void button_cam()
    {
        // Cameras switch only while driving. cam alternates between 0 and 1, setting CarCamera
        // height to 4.36 or 30.
        if (by_auto_btn.activeSelf)
        {
            GetComponent<AudioSource>().PlayOneShot(Butt);
            UI.button = null;
            UI.butt = 0;
            cam++;
            if (cam >= 2)
            {
                cam = 0;
            }
            switch (cam)
            {
                case 0:
                    CarCamera.height = 4.36f;
                    break;
                case 1:
                    CarCamera.height = 30;
                    break;
            }

            if (cam == 3)
            {
                my_camera.Switch = true;
            }
            else
            {
                // Switch is false for both of these views, so Cam sits at View[cam] and turns
                // toward its rotation.
                my_camera.Switch = false;
            }
            my_camera.target = View[cam].transform;
            Debug.Log("VIEW" + cam);
            camera.transform.localPosition = Vector3.zero;
            camera.transform.localEulerAngles = Vector3.zero;
        }
    }

    public void button_ugon()
    {
        // While driving, this leaves the car: it stops and disables the car and raises its mass to
        // 5000. It shows the joystick and move button and uses View[5].
        if (by_auto_btn.activeSelf)
        {
            Debug.LogError("Нажали");
            car_transform.GetComponent<Rigidbody>().velocity = Vector3.zero;
            car_transform.GetComponent<RCCCarControllerV2>().enabled = false;
            car_transform.GetComponent<Rigidbody>().velocity = Vector3.zero;
            car_transform.GetComponent<Rigidbody>().mass = 5000;
            GetComponent<AudioSource>().PlayOneShot(Butt);
            UI.button = null;
            UI.butt = 0;
            ShowJOY();
            move_btn.SetActive(true);
            my_camera.target = View[5].transform;
            my_camera.Switch = true;
            camera.transform.localPosition = Vector3.zero;
            camera.transform.localEulerAngles = Vector3.zero;

            car_transform.GetComponent<RCCCarControllerV2>().enabled = false;
            by_auto_btn.SetActive(false);
            cam = 6;
        }
        else
        {
            // On foot, this re-enters the car: mass goes back to 1500, controls come on and the
            // view returns to View[3].
            car_transform.GetComponent<RCCCarControllerV2>().enabled = true;
            car_transform.GetComponent<Rigidbody>().mass = 1500;
            Debug.LogError("Нажали");
            GetComponent<AudioSource>().PlayOneShot(Butt);
            UI.button = null;
            UI.butt = 0;
            move_btn.SetActive(false);
            HideJOY();
            car_transform.GetComponent<RCCCarControllerV2>().enabled = true;
            by_auto_btn.SetActive(true);
            my_camera.target = View[3].transform;
            my_camera.Switch = true;
            camera.transform.localPosition = Vector3.zero;
            camera.transform.localEulerAngles = Vector3.zero;
            cam = 0;
        }
    }
    public void button_exit()
    {
        GetComponent<AudioSource>().PlayOneShot(Butt);
        UI.button = null;
        UI.butt = 0;
        Quit = true;
        // Time.timeScale carries over scene loads, so it is reset to 1 first. Quit and Replay keep
        // Damage_car from ending the round during the switch.
        Time.timeScale = 1;
        screenFader.fadeState = ScreenFader.FadeState.In;
        Application.LoadLevel("Screen1");
    }
    public void button_shop()
    {
        GetComponent<AudioSource>().PlayOneShot(Butt);
        UI.button = null;
        UI.butt = 0;
        Quit = true;
        Time.timeScale = 1;
        screenFader.fadeState = ScreenFader.FadeState.In;
        Application.LoadLevel("Screen3");
    }

    public void button_replay()
    {
        GetComponent<AudioSource>().PlayOneShot(Butt);
        UI.button = null;
        UI.butt = 0;
        Replay = true;
        Time.timeScale = 1;
        screenFader.fadeState = ScreenFader.FadeState.In;
        Application.LoadLevel(Application.loadedLevelName);
    }
    /// <summary>
    /// button_kprD and button_Kprf only swap which of the two gear buttons is visible.
    /// </summary>
    public void button_kprD()
    {
        GetComponent<AudioSource>().PlayOneShot(Butt);
        UI.button = null;
        UI.butt = 0;
        kppD_btn.SetActive(false);
        kppR_btn.SetActive(true);
    }
    public void button_Kprf()
    {
        GetComponent<AudioSource>().PlayOneShot(Butt);
        UI.button = null;
        UI.butt = 0;
        kppD_btn.SetActive(true);
        kppR_btn.SetActive(false);
    }
    public void button_play()
    {
        GetComponent<AudioSource>().PlayOneShot(Butt);
        UI.button = null;
        UI.butt = 0;
        Pause = false;
        Time.timeScale = 1;
        by_auto_btn.SetActive(!move_btn.activeSelf);
        pause_menu.SetActive(false);
        end_menu.SetActive(false);
        car_transform.GetComponent<RCCCarControllerV2>().enabled = !move_btn.activeSelf;
    }
}
