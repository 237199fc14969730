using UnityEngine;

/// <summary>
/// The on-screen button being held and its state. Control clears both after each button press.
/// </summary>
public class UI : MonoBehaviour {
    public static GameObject button;
    public static int butt;
}
