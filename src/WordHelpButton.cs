using UnityEngine;
using System.Collections;

/// <summary>
/// Pulses the hint button to draw attention, like the rate star: four steps of 0.1 s, then a 2 s
/// pause, until StopMove puts it back to its normal scale.
/// </summary>
public class WordHelpButton : MonoBehaviour {

	public void StartMove() {
		StartCoroutine(Pulse());
	}

	public void StopMove() {
		StopAllCoroutines();
		transform.localScale = Vector3.one;
	}

	private IEnumerator Pulse() {
		while(true) {
			for(int i = 0; i < 4; i++) {
				transform.localScale = Vector3.one * (i % 2 == 0 ? 0.9f : 1f);
				yield return new WaitForSeconds(0.1f);
			}
			yield return new WaitForSeconds(2f);
		}
	}
}
