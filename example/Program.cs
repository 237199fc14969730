using UnityEngine;

/// <summary>
/// Does the engine's part: builds the level, runs its frames and plays it as a user would, closing
/// each tutorial panel and driving the car to the current target, until a menu ends the run.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Level level = Level.Build();
        Control c = level.control;
        float played = 0;
        for (int frame = 0; frame < 20000 && !c.Win_menu.activeSelf && !c.end_menu.activeSelf; frame++)
        {
            Engine.Run();
            for (int i = 0; i < c.Tutotial.Length; i++)
            {
                if (c.Tutotial[i].activeSelf)
                {
                    c.closeTutor(i);
                    c.button_play();
                }
            }
            Vector3 way = c.currmiss.transform.position - c.car_transform.position;
            way.y = 0;
            c.car_transform.GetComponent<Rigidbody>().velocity = way.normalized * 8.5f;
            played += Time.deltaTime;
            if (played >= 1)
            {
                played -= 1;
                System.Console.WriteLine($"{c.timer.text}  {c.scoretext.text}  {c.lvltext.text}  Fuel: {c.wbar.transform.localScale.x:P0}");
            }
        }
        System.Console.WriteLine(c.Win_menu.activeSelf ? "Win menu" : c.end_menu.activeSelf ? "End menu" : "No menu");
        System.Console.WriteLine($"score {PlayerPrefs.GetInt("score")}, LevelEnded0 {PlayerPrefs.GetInt("LevelEnded0")}");
    }
}
