/*
 * Slides the object in from 3 units to the right of where it sits when enabled. Pressed shows the
 * pop-up and slides it 3 units right again, then deactivates it. Meanwhile Text pulses between
 * scale 0.27 and 0.25: Update applies one scale and clears its flag, then ChangeDir sets the
 * opposite flag after a delay.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Angel : MonoBehaviour {

	public float MoveSpeed = 5;

	public Transform Text;
	public GameObject PopUp;

	private bool moveLeft;
	private bool moveRight;
	private float firstX;
	private bool increase;
	private bool decrease;
	private int scaleCount;

	private void OnEnable() {
		// The original x is recorded before the offset. Both the slide-in target and the OnDisable
		// restore use it.
		firstX = transform.position.x;
		transform.position += Vector3.right * 3;
		moveLeft = true;
		moveRight = false;

		increase = true;
		decrease = false;
	}

	private void OnDisable() {
		transform.position = new Vector3(firstX, transform.position.y, transform.position.z);
	}

	private void Update() {
		if(moveLeft) {
			transform.position -= Vector3.right * Time.deltaTime * MoveSpeed;
			if(transform.position.x <= firstX) {
				transform.position = new Vector3(firstX, transform.position.y, transform.position.z);	
				moveLeft = false;
			}
		}
		if(moveRight) {
			transform.position += Vector3.right * Time.deltaTime * MoveSpeed;
			
			// There is no clamp here. Deactivating fires OnDisable, which puts x back at firstX.
			if(transform.position.x >= firstX + 3) {
				moveRight = false;
				gameObject.SetActive(false);
			}
		}

		if(increase) {
			Text.localScale = Vector3.one * 0.27f;
			increase = false;
			scaleCount++;
			StartCoroutine(ChangeDir("dec"));
		}

		if(decrease) {
			Text.localScale = Vector3.one * 0.25f;
			decrease = false;
			scaleCount++;
			StartCoroutine(ChangeDir("inc"));
		}
	}

	private void Pressed() {
		moveRight = true;

		PopUp.SetActive(true);
	}

	private IEnumerator ChangeDir(string dir) {
		// scaleCount rises on every scale change. Traced from zero, that gives changes 1 to 3 with
		// 0.1 s gaps; change 4 resets the count and waits 1 s, so the text gives three quick
		// pulses and then pauses.
		if(scaleCount < 4)
			yield return new WaitForSeconds(0.1f);
		else {
			scaleCount = 0;
			yield return new WaitForSeconds(1);
		}
		
		if(dir == "inc") {
			increase = true;
			decrease = false;
		}
		else {
			increase = false;
			decrease = true;
		}
	}
}
