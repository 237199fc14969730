using UnityEngine;

/// <summary>
/// Traffic source that Ai_Car refers back to.
/// </summary>
public class Res_Car : MonoBehaviour {
}
