/*
 * Moves a dog each frame toward a target transform, first through any intermediate waypoints in
 * list order. Its speed eases toward a target speed, and its height comes from a periodic downward
 * raycast. Freeze and unfreeze save and restore the target speed. Activating it plays a bite, and
 * after a delay the dog stops and idles, and its object is deactivated three seconds later.
 */
using UnityEngine;
using System.Collections.Generic;

public class dogControl : MonoBehaviour {

	Transform tr;

	public SphereCollider dogcollider;
	public Animation doganimation;
	public bool isActive;
	public bool irse;

	public Transform initialpos;
	public Transform targetOfthePerson;
	float actualspeed = 3f;
	float targetspeed = 3f;
	float speed_before_freeze;

	float sqrDist = 10f;
	
	public List<Transform> waypoints_intermedios;
	float posY;
	
	public LayerMask onlyRaycast;
	public Transform dog_raycast;
	
	void Start () {
		tr = transform;
		doganimation.Play("run");
		InvokeRepeating("rayYaxis",1f,1.5f);
		rayYaxis();
	}


	void Update () {

		if(isActive)
		{
			if(targetOfthePerson == null)
			{
				targetspeed = 0;
			}
			else
			{
				// The speed changes by at most 0.5 units per second, so going from 3 to 0 takes
				// six seconds.
				actualspeed = Mathf.MoveTowards(actualspeed,targetspeed,Time.deltaTime*0.5f);
				Vector3 targetpos = new Vector3(targetOfthePerson.position.x, tr.position.y, targetOfthePerson.position.z);	
				if (waypoints_intermedios.Count>0)
				{
					// A waypoint counts as reached within about 0.71 units (squared distance under
					// 0.5) and is removed. The person counts as reached within about 0.45 units,
					// after which the target is dropped and the dog stops.
					sqrDist = (waypoints_intermedios[0].position - tr.position).sqrMagnitude;
					if (sqrDist<0.5f)
						waypoints_intermedios.RemoveAt(0);
				}
				else
				{
					sqrDist = (targetOfthePerson.position - tr.position).sqrMagnitude;
					if(sqrDist < 0.2f)
					{
						targetOfthePerson = null;
						targetspeed = 0;
					}
				}
				
				if (waypoints_intermedios.Count>0)
					targetpos = new Vector3(waypoints_intermedios[0].position.x, tr.position.y, waypoints_intermedios[0].position.z);

				// The height is replaced by the sampled ground height posY, which stays 0 until
				// the first raycast hit.
				targetpos = new Vector3(targetpos.x, posY,targetpos.z);
				

				tr.position = Vector3.MoveTowards(tr.position, targetpos,Time.deltaTime*actualspeed*1f);

				if(Mathf.Abs(tr.position.y-posY)>0.05f)
				{
					tr.position = Vector3.Lerp(tr.position, new Vector3(tr.position.x,targetpos.y,tr.position.z), Time.deltaTime*1f);
				}

				Vector3 lookatpos  = targetpos - tr.position; 
				Quaternion lookatrot = Quaternion.LookRotation(lookatpos);
				// The blend factor is not scaled by frame time, and Quaternion.Lerp clamps it to
				// 1, so at speed 2 or more the dog faces its target at once.
				tr.rotation = Quaternion.Lerp(tr.rotation, lookatrot, actualspeed*0.5f);
			}
		}
		
	}

	public void freeze_animation()
	{
		if(doganimation)
		{
			// The target speed is kept so unfreeze_animation can restore it, and both speeds then
			// resume at that value without easing.
			speed_before_freeze = targetspeed;
			actualspeed = 0f;
			doganimation.Stop();
			isActive = false;
		}
	}
	
	public void unfreeze_animation()
	{
		if(doganimation)
		{
			targetspeed = speed_before_freeze;
			actualspeed = speed_before_freeze;
			isActive = true;
			doganimation.Play();
		}
	}

	public void update_speed(bool activate)
	{
		if (activate)
			doganimation.Play();
		else 
			doganimation.Stop();
	}

	void rayYaxis()
	{
		// Casts straight down from one unit above dog_raycast, up to 100 units, against the
		// onlyRaycast layers. A hit closer than 0.15 units leaves posY unchanged.
		Ray ray = new Ray(dog_raycast.position+Vector3.up, -Vector3.up);
		RaycastHit hit = new RaycastHit();
		if (Physics.Raycast(ray, out hit, 100f,onlyRaycast))
		{
			Debug.DrawLine(ray.origin, hit.point, Color.red);
			if(hit.distance > 0.15f)
				posY = hit.point.y;
		}

	}

	public void activatedog()
	{
		doganimation.Play("bite");
		// deactivatedog runs after DeadHunter.action_dog_time seconds.
		Invoke("deactivatedog",DeadHunter.action_dog_time);
		targetspeed = 0;
		actualspeed = 0;
	}

	void  deactivatedog()
	{
		dogcollider.enabled = false;
		irse = true;
		waypoints_intermedios.Clear();
		isActive = false;
		doganimation.Play("idle");
		doganimation.animation.GetClip("idle").wrapMode = WrapMode.Once;
		// delete_dog2 hides the object three seconds later, giving the idle clip time to play
		// once.
		Invoke("delete_dog2",3f);
		targetspeed = 0;
		actualspeed = 0;
	}

	void delete_dog()
	{
		isActive = false;
		targetspeed = 0;
		actualspeed = 0;
		Invoke("delete_dog2",3f);
	}

	void delete_dog2()
	{
		if (gameObject)
			gameObject.SetActive(false);
	}

}
