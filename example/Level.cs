/*
 * Builds the playable scene in code: Build resets the engine and then creates the driven car and a
 * second idle car, the Control object with the menus, buttons, labels and sounds it is wired to,
 * the camera with its districts, three patients, two hospitals, a loop of traffic waypoints and a
 * pedestrian source. Every object goes through the helpers Obj, Add, Trigger and Car, and Level's
 * fields keep the parts the example reads. The components' own Awake, Start and trigger calls come
 * later, from Engine.Run.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The level's objects as its scene would hold them, wired as the engine's inspector would wire
/// them. The player starts at the origin; patients and hospitals lie about 45 units away.
/// </summary>
public class Level
{
    public Control control;
    public GameObject car, car2, traffic;
    public patient[] patients;
    public hospital[] hospitals;
    public Point_car[] points;
    public Res_Man res_Man;
    public Cam cam;
    public GameObject[] districts;

    static GameObject Obj(string name, float x = 0, float z = 0, Transform parent = null, bool active = true)
    {
        GameObject o = new GameObject(name);
        // Parent is set before localPosition because the parent setter keeps the world position,
        // so the offset given here ends up relative to the parent; in the other order it would
        // stay a world position.
        o.transform.parent = parent;
        o.transform.localPosition = new Vector3(x, 0, z);
        o.SetActive(active);
        return o;
    }

    static T Add<T>(string name, float x = 0, float z = 0, Transform parent = null) where T : Component, new()
    {
        return Obj(name, x, z, parent).AddComponent<T>();
    }

    static Collider Trigger(GameObject o, float radius)
    {
        // Engine.Triggers reports a pair when their centres are closer than the sum of their radii
        // and at least one is a trigger; for example, the car (1.5) meets a patient (2) within 3.5
        // units.
        Collider c = o.AddComponent<Collider>();
        c.isTrigger = true;
        c.radius = radius;
        return c;
    }

    static Cameras Car(float x, float z, bool driven)
    {
        // Both cars carry the name Car_player, which is the name the patient and hospital triggers
        // check.
        GameObject o = Obj("Car_player", x, z);
        o.AddComponent<Rigidbody>().mass = 1500;
        o.AddComponent<Collider>().radius = 1.5f;
        // Only the driven car's controller runs, because Engine.Run sends no Start or FixedUpdate
        // to a disabled Behaviour.
        o.AddComponent<RCCCarControllerV2>().enabled = driven;
        Cameras c = o.AddComponent<Cameras>();
        c.View = new GameObject[5];
        for (int i = 0; i < 5; i++)
        {
            c.View[i] = Obj("View" + i, 0, -i, o.transform);
        }
        c.car_body = Obj("car_body", 0, 0, o.transform);
        c.car_salon = Obj("car_salon", 0, 0, o.transform);
        o.AddComponent<Damage_car>().damage_audio = o.AddComponent<AudioSource>();
        return c;
    }

    public static Level Build()
    {
        // Reset must come first, since every new GameObject registers in the scene list that Reset
        // clears.
        Engine.Reset();
        Level l = new Level();
        Control c = l.control = Add<Control>("Control");
        c.gameObject.AddComponent<AudioSource>();
        Cameras first = Car(0, 0, true);
        l.car = first.gameObject;
        l.car2 = Car(0, -10, false).gameObject;
        c.car_transform = l.car.transform;
        c.View = new GameObject[6];
        // Control gets six views: the driven car's five, then View5 under Player, 3 units behind
        // it.
        first.View.CopyTo(c.View, 0);
        c.Player = Obj("Player");
        c.View[5] = Obj("View5", 0, -3, c.Player.transform);
        c.player_detected = Obj("Car_detected", 0, 0, c.Player.transform);
        Trigger(c.player_detected, 3);
        Car_detected detected = c.player_detected.AddComponent<Car_detected>();
        detected.control = c;
        detected.ugon = c.ugon = Obj("ugon");

        // Win and end menus start hidden, because Program stops its loop as soon as either one is
        // active.
        c.Win_menu = Obj("Win_menu", active: false);
        c.end_menu = Obj("end_menu", active: false);
        c.pause_menu = Obj("pause_menu", active: false);
        c.by_auto_btn = Obj("by_auto_btn");
        c.move_btn = Obj("move_btn");
        c.kppD_btn = Obj("kppD_btn");
        c.kppR_btn = Obj("kppR_btn", active: false);
        c.life_bar = Obj("life_bar");
        c.wbar = Obj("wbar");
        c.wbarColor = Obj("wbarColor");
        c.misstext = Obj("misstext", active: false);
        c.migalka = new[] { Obj("migalka_red"), Obj("migalka_blue") };
        c.joy1 = Add<Canvas>("joy1").gameObject;
        c.Tutotial = new GameObject[6];
        for (int i = 0; i < 6; i++)
        {
            // Panels start hidden; patient and hospital open panels 4 and 5 while TUTOR is set,
            // and Program closes any that are open.
            c.Tutotial[i] = Obj("Tutorial" + i, active: false);
        }
        c.tut = Add<Toggle>("tut");
        c.timer = Add<Text>("timer");
        c.scoretext = Add<Text>("scoretext");
        c.scoretext2 = Add<Text>("scoretext2");
        c.scoretext3 = Add<Text>("scoretext3");
        c.lvltext = Add<Text>("lvltext");
        c.capacitytext = Add<Text>("capacitytext");
        c.radio_source = Add<AudioSource>("radio");
        c.radio = new AudioClip[3];
        for (int i = 0; i < 3; i++)
        {
            c.radio[i] = new AudioClip { name = "station" + i };
        }
        GameObject fader = Obj("ScreenFader");
        fader.AddComponent<Image>();
        c.screenFader = fader.AddComponent<ScreenFader>();

        l.cam = c.my_camera = Add<Cam>("Main Camera");
        l.cam.lineOfSightMask = 1 << 8;
        c.CarCamera = l.cam.gameObject.AddComponent<RCCCarCamera>();
        c.camera = Add<Camera>("Camera", 0, 0, l.cam.transform).gameObject;
        l.districts = new[] { Obj("district0", 0, 0), Obj("district1", 60, 0), Obj("district2", 0, 200), Obj("district3", -250, 0) };
        l.cam.gameObject.AddComponent<City_district>().district = l.districts;

        l.patients = new patient[3];
        for (int i = 0; i < 3; i++)
        {
            // i%2 picks the column and i/2 the row, 12 apart, giving patients at (40,0), (52,0)
            // and (40,12).
            l.patients[i] = Add<patient>("patient", 40 + 12 * (i % 2), 12 * (i / 2));
            Trigger(l.patients[i].gameObject, 2);
        }
        l.hospitals = new hospital[2];
        for (int i = 0; i < 2; i++)
        {
            // This gives hospitals at (46,6) and (52,12).
            l.hospitals[i] = Add<hospital>("hospital", 46 + 6 * i, 6 + 6 * i);
            Trigger(l.hospitals[i].gameObject, 2);
        }
        Add<GameController>("GameController");

        // Traffic goes round a square of waypoints north of the start.
        l.points = new Point_car[4];
        for (int i = 0; i < 4; i++)
        {
            // i/2 steps x and (i+1)/2%2 steps z, giving (-60,60), (-60,90), (-30,90), (-30,60), so
            // consecutive points are corners of one 30-unit square.
            l.points[i] = Add<Point_car>("point_car", -60 + 30 * (i / 2), 60 + 30 * ((i + 1) / 2 % 2));
            Trigger(l.points[i].gameObject, 1);
        }
        for (int i = 0; i < 4; i++)
        {
            // Each point names only the following one, and point 3 wraps to point 0, so the round
            // has no end.
            l.points[i].next = new[] { l.points[(i + 1) % 4].gameObject };
        }
        l.traffic = Obj("ai_car", -60, 60);
        Trigger(l.traffic, 1.5f);
        l.traffic.AddComponent<NavMeshAgent>().speed = 5;
        // The AI car starts on point 0 and aims at point 1.
        l.traffic.AddComponent<Ai_Car>().target = l.points[1].transform.position;

        // The pedestrian is a template that Res_Man copies, so it stays inactive itself.
        l.res_Man = Add<Res_Man>("res_man", -40, -40);
        // All three slots start at 0, meaning free, so Res_Man's first Update spawns three
        // pedestrians.
        l.res_Man.man = new int[3];
        l.res_Man.ai_man = Obj("ai_man", active: false);
        l.res_Man.ai_man.AddComponent<Ai_Man>();
        l.res_Man.ai_man.AddComponent<Animator>();
        l.res_Man.ai_man.AddComponent<CharacterController>();
        for (int i = 0; i < 3; i++)
        {
            // Pedestrian points lie at (-40,-30), (-30,-30) and (-20,-30); no field keeps them.
            Trigger(Obj("point_man", -40 + 10 * i, -30), 1);
        }
        return l;
    }
}
