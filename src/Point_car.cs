using UnityEngine;

/// <summary>
/// Traffic waypoint, a trigger named "point_car". A car entering it heads for one of next.
/// </summary>
public class Point_car : MonoBehaviour {
    public GameObject[] next;
}
