/*
 * Gives a UI sprite press feedback: Awake stores the sprite's size and a shrunken size, and
 * OnPress swaps between the two and runs the optional press-down or press-up delegate.
 */
using UnityEngine;

[RequireComponent(typeof(UISprite))]
public class ButtonTouchAnimation : MonoBehaviour {
	public enum ContractSize{
		c90,				// 90% size
		c80					// 80% size
	}
	ContractSize c_size;
	UISprite sprite;
	float sprite_w;
	float sprite_h;

	float sprite_w2;
	float sprite_h2;
	void Awake(){
		sprite = GetComponent<UISprite>();
		sprite_w = sprite.width;
		sprite_h = sprite.height;
		float whRate = sprite_w/sprite_h;
		switch(c_size){
		case ContractSize.c90:
			sprite_w2 = sprite_w*0.90f;
			break;
		case ContractSize.c80:
			sprite_w2 = sprite_w*0.80f;
			break;
		}
		// Height is taken from the shrunken width through the aspect ratio, so the shape is kept:
		// a 200x100 sprite at 90% gives whRate 2, width 180 and height 90.
		sprite_h2 = sprite_w2/whRate;
	}
	public EventDelegate pressDownEvt = null;
	public EventDelegate pressUpEvt = null;
	void OnPress(bool isDown){
		if(isDown){
			sprite.width = (int)sprite_w2;
			sprite.height = (int)sprite_h2;
			if(pressDownEvt != null){
				pressDownEvt.Execute ();
			}
		}
		else{
			sprite.width = (int)sprite_w;
			sprite.height = (int)sprite_h;
			if(pressUpEvt != null){
				pressUpEvt.Execute ();
			}
		}
	}
}
