/*
 * Grows from zero scale at 7 units per second when enabled. Close hides the shadow and shrinks it
 * to zero, then it deactivates itself. EndGame and Pause pick the buttons: the end screen shows
 * only the next-level button with the caller's text, and pause shows back and close with a fixed
 * caption.
 */
using UnityEngine;
using NBidi;

public class InGamePopUp : MonoBehaviour {

	public Transform NextLevel;
	public Transform BackToLevels;
	public Transform CloseBtn;

	public tk2dTextMesh Text;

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

	public void EndGame(string txt) {
		NextLevel.gameObject.SetActive(true);
		BackToLevels.gameObject.SetActive(false);
		CloseBtn.gameObject.SetActive(false);

		// txt is shown as given, unlike Pause's caption, which goes through NBidi. Callers must
		// pass text already in visual order.
		Text.text = txt;
	}

	public void Pause() {
		NextLevel.gameObject.SetActive(false);
		BackToLevels.gameObject.SetActive(true);
		CloseBtn.gameObject.SetActive(true);

		Text.text = NBidi.NBidi.LogicalToVisual("توقف بازی");
	}

	public void Close() {
		fadeIn = false;
		fadeOut = true;
		
		Shadow.GetComponent<Renderer>().enabled = false;
	}
}
