// Plain stand-in for the car controller of a third-party car asset that can't be had here: only the
// members that src/ calls. Speed is worked out in km/h from the Rigidbody's velocity, which is held
// under maxspeed; steering is the player's, who sets the velocity.
using UnityEngine;

public class RCCCarControllerV2 : MonoBehaviour
{
    public Rigidbody rigid;
    public float speed;
    public float maxspeed = 100;

    void Awake()
    {
        rigid = GetComponent<Rigidbody>();
    }

    void FixedUpdate()
    {
        speed = rigid.velocity.magnitude * 3.6f;
        if (speed > maxspeed)
        {
            rigid.velocity = rigid.velocity * (maxspeed / speed);
            speed = maxspeed;
        }
    }
}
