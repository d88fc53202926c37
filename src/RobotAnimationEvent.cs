/*
 * Caches the object's audio source in Awake and plays it on each makeFootSound call.
 */
using UnityEngine;

public class RobotAnimationEvent : MonoBehaviour {

	private AudioSource foot_speaker;

	void Awake () {
		foot_speaker = GetComponent<AudioSource>();
	}

	public void makeFootSound() {
		foot_speaker.Play();	
	}
}
