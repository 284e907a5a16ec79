using UnityEngine;
using NBidi;

/// <summary>
/// One field of the puzzle editor: the title, or one of the eight words with its nine letter cells.
/// A tap makes it the field the keyboard types into.
/// </summary>
public class WordEditor : MonoBehaviour {

	public EditorCam MyCam;
	public bool IsTitle;
	public int WordNumber;

	public tk2dBaseSprite Back;
	public tk2dTextMesh Text;
	public tk2dBaseSprite[] Letters;

	private string word = string.Empty;

	private void Pressed() {
		MyCam.SetCurrentWord(this);
	}

	public void Select() {
		Back.SetSprite("WordEditorSelected");
	}

	public void UnSelect() {
		Back.SetSprite("WordEditor");
	}

	/// <summary>
	/// Shows the pressed key's letter, by sprite id, in the next empty cell; a full word takes no more.
	/// </summary>
	public void AddLetter(int id) {
		if(word.Length < Letters.Length) {
			tk2dBaseSprite cell = Letters[word.Length];
			cell.SetSprite(id);
			cell.gameObject.SetActive(true);
			word += cell.CurrentSprite.name;
		}
	}

	public void AddLetter(string letter) {
		word += letter;
		Text.text = NBidi.NBidi.LogicalToVisual(word);
	}

	public void DeleteLetter() {
		if(word.Length > 0) {
			word = word.Substring(0, word.Length - 1);
			if(IsTitle)
				Text.text = NBidi.NBidi.LogicalToVisual(word);
			else
				Letters[word.Length].gameObject.SetActive(false);
		}
	}

	public string GetWord() {
		return word;
	}
}
