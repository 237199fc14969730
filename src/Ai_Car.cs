/*
 * Drives a traffic car along waypoints with a NavMeshAgent. Start faces the car toward target and
 * sends it there. Each point_car trigger it enters then picks one of that point's next waypoints
 * at random as the new destination. Other triggers only lower its health or the player's score.
 */
using UnityEngine;

public class Ai_Car : MonoBehaviour {

    public Res_Car res_Car;
    public int i;
    public float speedMove = 0.1f;
    public float speedRotation;
    public GameObject car;
    public Vector3 target;
    public Vector3 target2;
    private float lifeDistance = 40;

    public int health;

    public bool cop;
    public AudioSource migalka_sound;
    public GameObject migalka_red;
    public GameObject migalka_blue;
    private int migalka_t;
    public Control cc;
    private bool oneshot;
    public UnityEngine.NavMeshAgent agent;

    public float tt;

    // Use this for initialization
    void Start () {
        cc = FindObjectOfType<Control>();
        agent = this.GetComponent<UnityEngine.NavMeshAgent>();
            health = 150;
        speedRotation = 0.1f;
        speedMove = Random.Range(0.2f,0.2f);
        lifeDistance = 90;
        transform.LookAt(target);
        agent.SetDestination(target);
    }
	
	void FixedUpdate () {
    }
    void Update()
    {
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.name == "point_car")
        {
            Point_car pt = other.GetComponent<Point_car>();
            // Random.Range with ints leaves out the upper bound, so sw is always a valid index.
            // For three next points it is 0, 1 or 2, and pt.next must not be empty.
            int sw = Random.Range(0, pt.next.Length);
            target = pt.next[sw].transform.position;
            target2 = target;
            agent.SetDestination(target2);
        }
        if (other.name == "collider")
        {
            health -= 3;
        }
        if (other.name == "Car_player")
        {
            // Each touch by the player's car costs 5 money, and UpdateScore never lets the total
            // drop below 0.
            cc.UpdateScore(-5);
        }
    }
}
