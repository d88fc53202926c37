/*
 * Chase camera: once cameraInit sets a target, it eases toward a point 12.2 units behind and 4.2
 * above the target and looks at a point 3 units above it, with the height kept non-negative.
 * Without a target it turns slowly about the vertical axis.
 */
using UnityEngine;

public class UserCamera : MonoBehaviour {

	Transform user_tr;
	public void cameraInit(Transform _targetTm){
		user_tr = _targetTm;
	}

	Transform tr;
	void Awake(){
		tr = transform;
	}

	void LateUpdate(){
		if(user_tr){
			Vector3 targetPos = user_tr.position - user_tr.forward.normalized*12.2f + user_tr.up*4.2f;
			tr.position = Vector3.Slerp(tr.position, targetPos, Time.deltaTime*1f);
			
			Vector3 lookPos = user_tr.position + user_tr.up*3;
			lookPos.y = Mathf.Abs(lookPos.y);
			tr.LookAt(lookPos);
		}
		else{
			tr.eulerAngles = tr.eulerAngles + new Vector3(0, 0.07f, 0f);
		}
	}
}
