/*
 * Tests a driving level end to end: each test builds the level with Level.Build, seeds the
 * PlayerPrefs values the control reads, and advances the frame loop with Engine.Run before
 * checking the control, cars, pedestrians, districts and camera. Play and DriveInto are the shared
 * path. Play stores the built level and its control in the two fields, so it must run before
 * DriveInto, the field c or any test step that reads them. xUnit makes a new class instance per
 * test, so these fields never carry over between tests.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine stand-in holds the scene in static state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test a job, each on the example's level run by the frame loop, then the rules they rest on.
/// </summary>
public class LevelTests
{
    /// <summary>
    /// Set by Play, or by a test that builds the level itself; DriveInto and every assertion on the
    /// scene read it.
    /// </summary>
    Level level;
    Control c;

    /// <summary>Builds the level, sets the saved values that Start reads, and runs the first frame.</summary>
    Control Play(bool tutor = false, int score = 0, int levelCurrent = 1)
    {
        // The values must be written after Build and before the first Run; written after Run,
        // Start would have read whatever PlayerPrefs held before.
        level = Level.Build();
        PlayerPrefs.SetInt("tutor", tutor ? 1 : 0);
        PlayerPrefs.SetInt("score", score);
        // With the default of 1 a win needs 8 deliveries, and with 2 it needs 12, as the tests
        // below assert.
        PlayerPrefs.SetInt("LevelCurrent0", levelCurrent);
        Engine.Run();
        return c = level.control;
    }

    /// <summary>
    /// Teleports the first car onto the target and runs one frame, so the target's trigger fires as
    /// if it had been driven into.
    /// </summary>
    void DriveInto(GameObject target)
    {
        level.car.transform.position = target.transform.position;
        Engine.Run();
    }

    /// <summary>
    /// Builds a bare trigger collider; the tests use the names rock, Water and collider to hit
    /// different damage rules.
    /// </summary>
    static void Trigger(string name, Vector3 at)
    {
        GameObject o = new GameObject(name);
        o.AddComponent<Collider>().isTrigger = true;
        o.transform.position = at;
    }

    static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;

    /// <summary>
    /// Instantiated copies carry Unity's "(Clone)" suffix, so the tests count spawned effects by
    /// that full name.
    /// </summary>
    static int Count(string name) => Object.FindObjectsOfType<Transform>().Count(t => t.name == name);

    [Fact]
    public void LevelStartSeatsThePlayerAndSetsTheFirstTarget()
    {
        // Builds by hand instead of through Play so that lvl0 to lvl2 are set before the first
        // frame; maxspeed 36, waterbar 260 and capacity 2 are the values asserted to follow from
        // them.
        level = Level.Build();
        PlayerPrefs.SetInt("lvl0", 3);
        PlayerPrefs.SetInt("lvl1", 3);
        PlayerPrefs.SetInt("lvl2", 2);
        Engine.Run();
        c = level.control;
        Assert.Same(level.car.transform, c.player_detected.transform.parent);
        Assert.False(c.Player.activeSelf);
        Assert.Equal(new[] { c.currmiss }, level.patients.Select(p => p.gameObject).Where(p => p.activeSelf));
        Assert.DoesNotContain(level.hospitals, h => h.gameObject.activeSelf);
        // The first target's allowance is half its distance: a target 40 units away gives 20
        // seconds.
        Assert.Equal(Distance(c.Player.transform.position, c.currmiss.transform.position) / 2, c.time, 3);
        Assert.Equal(36, level.car.GetComponent<RCCCarControllerV2>().maxspeed);
        Assert.Equal(260, c.waterbar);
        Assert.Equal(2, c.capacity);
        Assert.True(c.Tutotial[0].activeSelf);
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void PassengersArePickedUpAndDeliveredUntilTheLevelIsWon()
    {
        Play();
        // The first drive picks up the patient and turns the target into a hospital; the second
        // delivers for 10 money and moves the target on to a new patient.
        DriveInto(c.currmiss);
        Assert.Equal(1, c.currentcapacity);
        Assert.NotNull(c.currmiss.GetComponent<hospital>());
        DriveInto(c.currmiss);
        Assert.Equal("Passengers: 1/8", c.lvltext.text);
        Assert.Equal("Money: 10", c.scoretext.text);
        Assert.NotNull(c.currmiss.GetComponent<patient>());
        // Seven more pickup and delivery pairs bring the count to 8 of 8, which wins level 1 and
        // raises LevelEnded0 to 2.
        for (int i = 1; i < 8; i++)
        {
            DriveInto(c.currmiss);
            DriveInto(c.currmiss);
        }
        Assert.True(c.Win_menu.activeSelf);
        Assert.Equal(2, PlayerPrefs.GetInt("LevelEnded0"));
    }

    [Fact]
    public void TimerReadsMinutesAndSecondsAndRunningOutEndsTheGame()
    {
        Play();
        // 125.5 seconds reads 2:05, so the fraction is dropped and seconds are zero padded; 75.5
        // gives 1:15.
        c.time = 125.5f;
        Engine.Run();
        Assert.Equal("Time: 2:05", c.timer.text);
        c.time = 75.5f;
        Engine.Run();
        Assert.Equal("Time: 1:15", c.timer.text);
        // One frame takes 0.01 below zero, which ends the game and switches off the car
        // controller.
        c.time = 0.01f;
        Engine.Run();
        Assert.True(c.end_menu.activeSelf);
        Assert.False(level.car.GetComponent<RCCCarControllerV2>().enabled);
    }

    [Fact]
    public void FuelDrainsWhileDrivingAndAnEmptyTankEndsTheGame()
    {
        Play();
        Assert.Equal(c.waterbar, c.waterbarcurrent);
        Rigidbody body = level.car.GetComponent<Rigidbody>();
        body.velocity = new Vector3(0, 0, 5);
        // Two hundred frames at speed 5 take 15 off the tank; a tank of 10 empties within the next
        // 200 frames, which ends the game and stops the body.
        Engine.Run(200);
        Assert.Equal(c.waterbar - 15, c.waterbarcurrent);
        c.waterbarcurrent = 10;
        Engine.Run(200);
        Assert.True(c.end_menu.activeSelf);
        Assert.Equal(Vector3.zero, body.velocity);
    }

    [Fact]
    public void TrafficCarTouchedByThePlayerCostsFiveMoneyNeverBelowZero()
    {
        // A score of 7 minus 5 leaves 2, and the second touch takes 2 down to 0, not -3.
        Play(score: 7);
        level.traffic.transform.position = level.car.transform.position;
        Engine.Run();
        Assert.Equal(2, PlayerPrefs.GetInt("score"));
        // Moving the traffic car away between touches makes the second touch a new contact.
        level.traffic.transform.position = new Vector3(-60, 0, 60);
        Engine.Run();
        level.traffic.transform.position = level.car.transform.position;
        Engine.Run();
        Assert.Equal(0, PlayerPrefs.GetInt("score"));
        Assert.Equal("Money: 0", c.scoretext.text);
    }

    [Fact]
    public void TutorialPanelsFollowTheDriveAndCanBeTurnedOff()
    {
        Play(tutor: true);
        // Closing panel 0 and resuming, then moving, shows panel 1 on the next frame.
        c.closeTutor(0);
        c.button_play();
        level.car.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 5);
        Engine.Run();
        Assert.True(c.Tutotial[1].activeSelf);
        for (int i = 1; i < 4; i++)
        {
            c.closeTutor(i);
            c.button_play();
            // After a panel closes, none shows for 140 frames, and within the next 20 frames the
            // next one appears.
            Engine.Run(140);
            Assert.DoesNotContain(c.Tutotial, t => t.activeSelf);
            Engine.Run(20);
            // Closing panels 1 and 2 queues the next one; closing panel 3 queues none.
            Assert.Equal(i < 3, c.Tutotial[i + 1].activeSelf);
        }
        // Index 5 turns the tutorial off and saves tutor as 0; switching the toggle off and on
        // again restores both.
        c.closeTutor(5);
        Assert.False(c.TUTOR);
        Assert.Equal(0, PlayerPrefs.GetInt("tutor"));
        c.tut.isOn = false;
        c.tut.isOn = true;
        Assert.True(c.TUTOR);
        Assert.Equal(1, PlayerPrefs.GetInt("tutor"));
    }

    [Fact]
    public void ButtonsPauseSwitchAndLeaveTheLevel()
    {
        Play();
        RCCCarControllerV2 car = level.car.GetComponent<RCCCarControllerV2>();
        c.button_pause();
        Assert.True(c.pause_menu.activeSelf && c.Pause && !car.enabled);
        Assert.Equal(0, Time.timeScale);
        c.button_play();
        Assert.False(c.pause_menu.activeSelf || c.Pause || !car.enabled);
        Assert.Equal(1, Time.timeScale);
        c.button_radio();
        Assert.True(c.radio_source.isPlaying);
        c.button_radio();
        Assert.False(c.radio_source.isPlaying);
        // The camera button swaps the height between 30 and 4.36.
        c.button_cam();
        Assert.Equal(30, c.CarCamera.height);
        c.button_cam();
        Assert.Equal(4.36f, c.CarCamera.height);
        c.button_kprD();
        Assert.True(c.kppR_btn.activeSelf && !c.kppD_btn.activeSelf);
        c.button_Kprf();
        Assert.True(c.kppD_btn.activeSelf && !c.kppR_btn.activeSelf);
        // Each leaving button is pressed while paused with the fader faded out. Every press must
        // request its scene, set timeScale back to 1 and start the fade in.
        foreach ((System.Action press, string scene) in new (System.Action, string)[] { (c.button_exit, "Screen1"), (c.button_shop, "Screen3"), (c.button_replay, Application.loadedLevelName) })
        {
            c.button_pause();
            c.screenFader.fadeState = ScreenFader.FadeState.Out;
            press();
            Assert.Equal(scene, Application.requestedLevel);
            Assert.Equal(1, Time.timeScale);
            Assert.Equal(ScreenFader.FadeState.In, c.screenFader.fadeState);
        }
        // One frame later the fader image is no longer fully transparent.
        Engine.Run();
        Assert.True(c.screenFader.GetComponent<Image>().color.a > 0);
    }

    [Fact]
    public void LeavingTheCarAndTakingAnother()
    {
        Play();
        Rigidbody body = level.car.GetComponent<Rigidbody>();
        body.velocity = new Vector3(0, 0, 5);
        // Getting out stops the car, makes it 5000 mass and hides the get-in button.
        c.button_ugon();
        Assert.Equal(Vector3.zero, body.velocity);
        Assert.Equal(5000, body.mass);
        Assert.False(level.car.GetComponent<RCCCarControllerV2>().enabled || c.by_auto_btn.activeSelf);
        // Pausing and resuming on foot keeps the player out of the car.
        c.button_pause();
        c.button_play();
        Assert.False(level.car.GetComponent<RCCCarControllerV2>().enabled || c.by_auto_btn.activeSelf);
        // Walking up to the second car shows the get-in button within two frames and retargets
        // car_transform and name_car to that car; getting in restores a mass of 1500.
        c.player_detected.transform.position = level.car2.transform.position;
        Engine.Run(2);
        Assert.True(c.ugon.activeSelf);
        Assert.Same(level.car2.transform, c.car_transform);
        Assert.Equal(level.car2.GetComponent<Cameras>().name_car, c.name_car);
        c.button_ugon();
        Assert.True(level.car2.GetComponent<RCCCarControllerV2>().enabled && c.by_auto_btn.activeSelf);
        Assert.Equal(1500, level.car2.GetComponent<Rigidbody>().mass);
    }

    [Fact]
    public void CarDamageCountsForeignTriggersFireAndWater()
    {
        Play();
        Damage_car damage = level.car.GetComponent<Damage_car>();
        // A trigger of any other name costs one point of health, taking 500 to 499.
        Trigger("rock", level.car.transform.position);
        Engine.Run();
        Assert.Equal(499, damage.health);
        // At 150 health a single fire effect appears within two frames.
        damage.health = 150;
        Engine.Run(2);
        Assert.Equal(1, Count("fx_fire(Clone)"));
        // A Water trigger drops the second car's health to zero or below, which ends the game and
        // sets timeScale to 0.
        Trigger("Water", level.car2.transform.position);
        Engine.Run();
        Assert.True(level.car2.GetComponent<Damage_car>().health <= 0);
        Assert.True(c.end_menu.activeSelf && c.Pause);
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void TrafficCarHeadsForTheNextWaypointAndLosesHealthOnColliders()
    {
        Play();
        Ai_Car ai = level.traffic.GetComponent<Ai_Car>();
        // From waypoint 2 the traffic car targets waypoint 3 and keeps closing on it after the
        // hit.
        level.traffic.transform.position = level.points[2].transform.position;
        Engine.Run();
        Vector3 next = level.points[3].transform.position;
        Assert.Equal(next, ai.target);
        float before = Distance(next, level.traffic.transform.position);
        Trigger("collider", level.traffic.transform.position);
        Engine.Run();
        // Touching a trigger named collider leaves health at 147.
        Assert.Equal(147, ai.health);
        Assert.True(Distance(next, level.traffic.transform.position) < before);
    }

    [Fact]
    public void ResManFillsEachFreeSlotWithItsOwnPedestrian()
    {
        Play();
        Ai_Man[] men = Object.FindObjectsOfType<Ai_Man>();
        // Three slots give one pedestrian each with indices 0 to 2, each spawned within 30 units
        // and each slot marked 1.
        Assert.Equal(new[] { 0, 1, 2 }, men.Select(m => m.i).OrderBy(i => i));
        Assert.All(men, m => Assert.Same(level.res_Man, m.res_Man));
        Assert.All(men, m => Assert.True(Distance(m.transform.position, level.res_Man.transform.position) <= 30));
        Assert.Equal(new[] { 1, 1, 1 }, level.res_Man.man);
    }

    [Fact]
    public void PedestriansWalkAndAreRemovedFarFromResMan()
    {
        Play();
        Engine.Run();
        Ai_Man man = Object.FindObjectsOfType<Ai_Man>()[0];
        Vector3 from = man.transform.position;
        Engine.Run();
        Assert.True(Distance(from, man.transform.position) > 0);
        // At 50 units away the pedestrian is switched off and its slot cleared to 0.
        man.transform.position = level.res_Man.transform.position + new Vector3(50, 0, 0);
        Engine.Run();
        Assert.False(man.gameObject.activeSelf);
        Assert.Equal(0, level.res_Man.man[man.i]);
    }

    [Fact]
    public void DistrictsWithin100UnitsOfTheCameraAreOn()
    {
        Play();
        foreach (GameObject d in level.districts)
        {
            // Inverting every district means the frame must set each one's state itself; only
            // those under 100 units from the camera stay on.
            d.SetActive(!d.activeSelf);
        }
        Engine.Run();
        Assert.All(level.districts, d => Assert.Equal(Distance(d.transform.position, level.cam.transform.position) < 100, d.activeSelf));
        Assert.Contains(level.districts, d => d.activeSelf);
        Assert.Contains(level.districts, d => !d.activeSelf);
    }

    [Fact]
    public void CameraSitsBehindItsTargetCloserWhenBlockedAndOnItWhenSwitchedOff()
    {
        Play();
        // The pivot is the target raised by haight, and the camera rests 5 units behind it along
        // -z.
        Vector3 pivot = level.cam.target.position + new Vector3(0, level.cam.haight, 0);
        Assert.True(Distance(pivot + new Vector3(0, 0, -5), level.cam.transform.position) < 0.01f);
        GameObject wall = new GameObject("wall") { layer = 8 };
        wall.AddComponent<Collider>();
        // A layer 8 wall 3 units behind pulls the camera in to 2.5 units, half a unit in front of
        // the wall.
        wall.transform.position = pivot + new Vector3(0, 0, -3);
        Engine.Run();
        Assert.True(Distance(pivot + new Vector3(0, 0, -2.5f), level.cam.transform.position) < 0.01f);
        // With Switch off, the camera sits on the target itself.
        level.cam.Switch = false;
        Engine.Run();
        Assert.True(Distance(level.cam.target.position, level.cam.transform.position) < 0.01f);
    }

    [Fact]
    public void LevelCountTimeAllowanceAndUnlockRules()
    {
        Play(levelCurrent: 2);
        // LevelEnded0 is set above the current level so that the win below must leave it at 5.
        PlayerPrefs.SetInt("LevelEnded0", 5);
        Assert.Equal(12, c.lvlcountneed);
        float time = c.time;
        c.newmiss();
        // A new target at level 2 adds a fifth of its distance: 50 units add 10 seconds.
        Assert.Equal(time + Distance(c.Player.transform.position, c.currmiss.transform.position) / 5, c.time, 3);
        c.lvlcount = 12;
        Engine.Run();
        // Replaying a level below the highest unlocked one unlocks nothing.
        Assert.True(c.Win_menu.activeSelf);
        Assert.Equal(5, PlayerPrefs.GetInt("LevelEnded0"));
    }

    [Fact]
    public void FirstCarDestroyedEndsTheGame()
    {
        Play();
        level.car.GetComponent<Damage_car>().health = -1;
        Engine.Run();
        // The life bar scales by health over 500, so -1 gives -0.002.
        Assert.Equal(-1 / 500f, c.life_bar.transform.localScale.x);
        Assert.Equal(1, Count("Explosion(Clone)"));
        Assert.True(c.end_menu.activeSelf);
        Assert.False(level.car.GetComponent<RCCCarControllerV2>().enabled || c.joy1.GetComponent<Canvas>().enabled);
    }

    [Fact]
    public void RadioPlaysAnotherStationWhenTurnedOnAgain()
    {
        Play();
        // Turning the radio on, off and on again plays a different clip, both taken from the radio
        // list.
        c.button_radio();
        AudioClip first = c.radio_source.clip;
        c.button_radio();
        c.button_radio();
        Assert.Contains(first, c.radio);
        Assert.Contains(c.radio_source.clip, c.radio);
        Assert.NotSame(first, c.radio_source.clip);
    }
}
