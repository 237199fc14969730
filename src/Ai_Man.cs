/*
 * Walks a pedestrian with a CharacterController. It keeps stepping forward, and when it touches a
 * point_man trigger it may lock onto that point, walk to it and stop; after that it wanders
 * forward again. Once it is farther than lifeDistance from res_Man, it clears its slot
 * res_Man.man[i] and destroys itself.
 */
using UnityEngine;

public class Ai_Man : MonoBehaviour {

	public Res_Man res_Man;
	public int i;
	public float speedMove=0.1f;

	private CharacterController controller;
	private Animator animator;
	private Animation anim;

	private bool move;
	private Vector3 target;
	private float targetDistance = 2;
	private float lifeDistance = 40;
	
	// Use this for initialization
	void Start () {
		target = Vector3.zero;
		move = false;
		animator = GetComponent<Animator> ();
		controller = GetComponent<CharacterController>();
        speedMove = Random.Range(0.02f, 0.05f);
        targetDistance = 2;
        lifeDistance = 40;
	}
	
	// Update is called once per frame
	void Update () {
		// deltaTime is 0 while Time.timeScale is 0, so a paused game skips both movement and the
		// distance cull. The step sizes are per frame and are not scaled by time.
		if(Time.deltaTime>0){		
			if(move){
				Vector3 t = target-transform.position;
				float tDistance = t.magnitude;
                // Within 3 units the walker creeps at 0.01 per frame; farther out it draws a new
                // speed every frame.
                if (tDistance < 3)
                {
                    speedMove = 0.01f;
                }
                else
                {
                    speedMove = Random.Range(0.02f, 0.05f);
                }
				if(tDistance<targetDistance){
					move=false;
					animator.SetFloat("Speed_f", 0);
				}
				else{				
					transform.LookAt(target);
				controller.Move(transform.forward*speedMove);
				animator.SetFloat("Speed_f", 0.2f);
			}
		} else {
				controller.Move(transform.forward*speedMove);
				animator.SetFloat("Speed_f", 0.2f);
		}

			Vector3 d = res_Man.transform.position-transform.position;
			float dDistance = d.magnitude;
			if(dDistance>lifeDistance){
				res_Man.man[i]=0;
				Destroy(this.gameObject);
			}

		}		
		
	}
	void OnTriggerEnter( Collider other  )
	{
		if(!move){
			if(other.name=="point_man"){
				
				
				Vector3 t = other.transform.position-transform.position;
				float tDistance = t.magnitude;
				
				// Random.Range(0,10) gives 0 to 9, so a point is taken on about one touch in ten,
				// and only if it is more than 3 units away so it isn't reached at once.
				if(tDistance>targetDistance+1&&Random.Range(0,10)==5){
					// The target keeps the walker's own height, so LookAt turns it only about the
					// vertical axis.
					target = new Vector3(other.transform.position.x, transform.position.y, other.transform.position.z);
					
					move=true;
				}
				
			}
		}
	}
}
