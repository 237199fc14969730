// Plain stand-in for the chase camera of a third-party car asset that can't be had here: only the
// height that src/ sets.
using UnityEngine;

public class RCCCarCamera : MonoBehaviour
{
    public float height;
}
