/*
 * Projectile launched by RobotWeapon: init places it, pushes it with a force along the given
 * direction and starts its lifetime timer. On its first trigger contact it damages any
 * RobotHitChecker it touches, spawns an impact effect and destroys itself.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(SphereCollider))]
public class MissileWeapon : MonoBehaviour {
	public float deadSec = 5f;

	GameObject explode_prefab;
	float weapon_damage;

	RobotController rc;
	Vector3 dir;
	void Awake(){
		explode_prefab = Resources.Load("Particles/FxRocketImpact") as GameObject;
		GetComponent<SphereCollider>().enabled = false;
	}
	
	public void init(RobotController _rc, Vector3 pos, Vector3 _dir, float speed, float _weapon_damage){
		rc = _rc;
		dir = _dir.normalized;
		transform.localPosition = pos;
		rigidbody.AddForce(_dir*speed);
		weapon_damage = _weapon_damage;
		StartCoroutine(dead(deadSec));
		// The trigger collider is off for the first 0.2 s after init, so the missile cannot hit
		// anything at its spawn point.
		StartCoroutine(enableCol());
	}
	IEnumerator enableCol(){
		yield return new WaitForSeconds(0.2f);
		GetComponent<SphereCollider>().enabled = true;
	}
	void OnTriggerEnter(Collider col){
		if(col.GetComponent<RobotHitChecker>() !=null){
			col.GetComponent<RobotHitChecker>().hit(rc, weapon_damage, transform.position, Quaternion.identity);
		}
		// The impact effect appears 3 units back along the flight direction from the missile's
		// position.
		Instantiate(explode_prefab, transform.position - dir*3, Quaternion.identity);

		StartCoroutine(dead(0.0f));
	}
	IEnumerator dead(float sec){
		yield return new WaitForSeconds(sec);
		Destroy(gameObject);
	}
}
