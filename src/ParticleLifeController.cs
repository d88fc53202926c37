/*
 * Moves the object under GameManager's particle holder on Awake and, lifeSec seconds later,
 * destroys or deactivates it according to entType.
 */
using UnityEngine;

public class ParticleLifeController : MonoBehaviour {
	public enum ENTYPE{
		Destroy,
		Disable
	}
	public ENTYPE entType;
	public float lifeSec = 1f;

	void Awake(){
		transform.parent = GameManager.instance.particles_tr;
		Invoke("removeThis", lifeSec);
	}
	void removeThis(){
		if(entType == ENTYPE.Destroy){
			Destroy(gameObject);
		}
		else{
			gameObject.SetActive(false);
		}
	}
}
