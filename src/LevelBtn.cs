/*
 * When pressed, sends the text of its child text mesh to the levels camera.
 */
using UnityEngine;

public class LevelBtn : MonoBehaviour {

	public LevelsCam Cam;

	private void Pressed() {
		Cam.LevelPressed(GetComponentInChildren<tk2dTextMesh>().text);
	}
}
