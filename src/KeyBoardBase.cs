using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class KeyBoardBase : MonoBehaviour {

	public float MoveSpeed = 0.2f;

	public GameObject Space;

	private bool isUp;

	private void Start() {
		isUp = false;
	}

	public void ShowSpace(bool show) {
		Space.SetActive(show);
	}

	/// <summary>
	/// Slides to local y 1.45 when shown or −1.45 when hidden, moving MoveSpeed every 0.01 s, then
	/// snaps exactly. isUp changes at once, before the motion finishes; a slide still under way is
	/// stopped first.
	/// </summary>
	public void Show() {
		StopAllCoroutines();
		StartCoroutine(Move(1.45f));
		
		isUp = true;
	}

	public void Hide() {
		StopAllCoroutines();
		StartCoroutine(Move(-1.45f));

		isUp = false;
	}

	public bool IsUp() {
		return isUp;
	}

	private IEnumerator Move(float dir) {
		if(dir > 0) {
			while(transform.localPosition.y < dir) {
				transform.localPosition += Vector3.up * MoveSpeed;
				yield return new WaitForSeconds(0.01f);
			}

			transform.localPosition = new Vector3(transform.localPosition.x, dir, transform.localPosition.z);
		}
		else {
			while(transform.localPosition.y > dir) {
				transform.localPosition -= Vector3.up * MoveSpeed;
				yield return new WaitForSeconds(0.01f);
			}

			transform.localPosition = new Vector3(transform.localPosition.x, dir, transform.localPosition.z);
		}
	}
}
