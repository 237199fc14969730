using UnityEngine;

public class GameController : MonoBehaviour {

    /// <summary>
    /// Ends the run once the driven car is destroyed: its controller off and the joystick hidden.
    /// </summary>
    public void Replay()
    {
        Control control = FindObjectOfType<Control>();
        control.car_transform.GetComponent<RCCCarControllerV2>().enabled = false;
        control.HideJOY();
    }
}
