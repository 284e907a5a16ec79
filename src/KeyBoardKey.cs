/*
 * Forwards presses to the editor: letter keys send their sprite id, others delete or add a space.
 */
using UnityEngine;

public class KeyBoardKey : MonoBehaviour {

	public EditorCam MyCam;

	public tk2dBaseSprite LetterSprite;

	private void Pressed() {
		MyCam.AddLetter(LetterSprite.spriteId);
	}

	private void DeletePressed() {
		MyCam.DeleteLetter();
	}

	private void SpacePressed() {
		MyCam.AddSpace();
	}
}
