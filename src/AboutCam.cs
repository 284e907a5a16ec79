/*
 * Scales the panel from zero to full size at 7 units per second when it is enabled. Close plays a
 * click, hides the shadow renderer at once, and shrinks the panel back to zero. Once it reaches
 * zero, the object deactivates itself, so the next enable starts from scratch. The other handlers
 * each play a click and open a store link.
 */
using UnityEngine;

public class AboutCam : MonoBehaviour {

	public tk2dBaseSprite Shadow;

	private bool fadeIn;
	private bool fadeOut;

	private void OnEnable() {
		transform.localScale = Vector3.zero;
		
		fadeIn = true;
		fadeOut = false;

		Shadow.GetComponent<Renderer>().enabled = true;
	}

	private void Update() {
		if(fadeIn) {
			transform.localScale += Vector3.one * Time.deltaTime * 7;
			
			// The scale is clamped to exactly one so it does not overshoot. At 60 fps each frame
			// adds about 0.117, so opening takes about nine frames.
			if(transform.localScale.x >= 1) {
				transform.localScale = Vector3.one;
				
				fadeIn = false;
				
				Shadow.GetComponent<Renderer>().enabled = true;
			}
		}
		if(fadeOut) {
			transform.localScale -= Vector3.one * Time.deltaTime * 7;
			
			if(transform.localScale.x <= 0) {
				transform.localScale = Vector3.zero;
				
				fadeIn = false;
				fadeOut = false;
				
				gameObject.SetActive(false);
			}
		}
	}

	public void Close() {

		SoundManager.Instance.PlaySound("ButtonClick");

		fadeIn = false;
		fadeOut = true;

		Shadow.GetComponent<Renderer>().enabled = false;	
	}

	private void TGPressed() {

		SoundManager.Instance.PlaySound("ButtonClick");

		Application.OpenURL("bazaar://details?id=com.quaralin.tgmw.cb");
	}

	private void JoorinoPressed() {
		
		SoundManager.Instance.PlaySound("ButtonClick");
		
		Application.OpenURL("bazaar://details?id=com.quaralin.joorino");
	}	
	
	private void NexNumPressed() {
		
		SoundManager.Instance.PlaySound("ButtonClick");
		
		Application.OpenURL("bazaar://details?id=com.quaralin.nexnum");
	}
	
	private void BHPressed() {
		
		SoundManager.Instance.PlaySound("ButtonClick");
		
		Application.OpenURL("bazaar://details?id=com.quaralin.bageheyvanat.cb");
	}
}
