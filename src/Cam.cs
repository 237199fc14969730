/*
 * Moves a camera toward target in one of two modes. With Switch on, it orbits behind the target,
 * easing its angles toward the target's with SmoothDampAngle, raised by haight and pulled in along
 * the view line to the first raycast hit. With Switch off, it sits at the target's position and
 * turns toward the target's rotation by 10% each physics step.
 */
using UnityEngine;

public class Cam : MonoBehaviour {
	public Transform target;
	private float yVelocity;
	private float xVelocity;
	public LayerMask lineOfSightMask = 0;
	public float smooth = .3f;
	
	public float distance = 5;
	
	public float haight = 5;
	public bool Switch;

	void FixedUpdate(){
		
		if(Switch==false)
		this.transform.rotation = Quaternion.Lerp(transform.rotation, target.rotation, 0.1f);
	}
	void Update () {
		
		if(Switch==true){
			float angleY = Mathf.SmoothDampAngle(transform.eulerAngles.y, target.eulerAngles.y, ref yVelocity, smooth);
			float angleX = Mathf.SmoothDampAngle(transform.eulerAngles.x, target.eulerAngles.x, ref xVelocity, smooth);
			
			Vector3 position = target.position;
			position += Quaternion.Euler(angleX, angleY, 0) * new Vector3(0, 0, -distance);
			
			transform.eulerAngles = new Vector3(angleX, angleY, 0);
			Vector3 rotVector = transform.rotation * -Vector3.forward;
			float finalDistance = AdjustLineOfSight(target.position + new Vector3(0, haight, 0), rotVector);
			transform.position = target.position + new Vector3(0, haight, 0) + rotVector * finalDistance;
		}
		else{
			
			transform.position = target.position;
			
		}

	}
	float AdjustLineOfSight(Vector3 origin, Vector3 direction){ 
		RaycastHit hit;
		// Only layers in lineOfSightMask block the view; with the mask at 0 the camera stays at
		// the full distance.
		if(Physics.Raycast(origin, direction, out hit, distance, lineOfSightMask.value)){
			return hit.distance; 
		} else { 
			return distance; 
		}
	}
}
