/*
 * Runs a word-table editor. The player selects a WordEditor, types on the on-screen keyboard, then
 * presses the check button, which first validates and on a second press saves. An editor's text is
 * copied into selectedWords (by WordNumber) or selectedTitle only when focus leaves it, so those
 * fields lag behind open edits. CheckTable randomly tries to fit every nonempty word into a 9×9
 * grid. Success turns the button into a save button, and any new selection turns it back. Saving
 * stores the level locally, also sends it out when connected with a nonzero account, and returns
 * to the levels.
 */
using System;
using System.Text;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using NBidi;

public class EditorCam : MonoBehaviour {

	public tk2dBaseSprite LetterSprite;
	public KeyBoardBase KeyBoard;

	public tk2dTextMesh CheckText;
	public tk2dBaseSprite CheckBtn;

	public GameObject Tutorial;
	public GameObject[] Steps;

	private WordEditor currentWord;
	/// <summary>
	/// There are eight slots, so WordNumber must be 0 to 7. Empty slots are skipped when checking
	/// and saving.
	/// </summary>
	private string[] selectedWords = new string[8];
	private string selectedTitle;

	private int tutorialStep;

	private void Start() {
		selectedTitle = string.Empty;
		for(int i = 0; i < selectedWords.Length; i++)
			selectedWords[i] = string.Empty;

		CheckText.text = NBidi.NBidi.LogicalToVisual("بررسی جدول");
		CheckBtn.SetSprite("TableCheckButton");

		tutorialStep = 0;
		Tutorial.SetActive(true);
		Steps[0].SetActive(true);
	}

	private void Update() {
		if(Input.GetKeyDown(KeyCode.Escape)) {

			SoundManager.Instance.PlaySound("ButtonClick");

			Manager.Instance.GoToLevels();
		}
	}

	public void SetCurrentWord(WordEditor word) {
		SoundManager.Instance.PlaySound("ButtonClick");

		// Editing after a successful check puts the button back in check mode, so the changed
		// words must pass again before saving.
		if(CheckBtn.CurrentSprite.name != "TableCheckButton") {
			CheckBtn.SetSprite("TableCheckButton");
			CheckText.text = NBidi.NBidi.LogicalToVisual("بررسی جدول");
		}

		// The previous editor's text is flushed before switching. If nothing was selected, the
		// keyboard is down and gets shown.
		if(currentWord != null) {
			currentWord.UnSelect();

			if(!currentWord.IsTitle)
				selectedWords[currentWord.WordNumber] = currentWord.GetWord();
			else {
				selectedTitle = currentWord.GetWord();
			}
		}
		else
			KeyBoard.Show();

		// Selecting the editor that is already current toggles it off and hides the keyboard.
		if(currentWord != word) {
			currentWord = word;
			currentWord.Select();

			if(currentWord.IsTitle)
				KeyBoard.ShowSpace(true);
			else
				KeyBoard.ShowSpace(false);
		}
		else {
			currentWord = null;
			KeyBoard.Hide();
		}
	}

	public void AddLetter(int id) {
		if(currentWord != null)
			if(!currentWord.IsTitle)
				currentWord.AddLetter(id);
			else {
				LetterSprite.SetSprite(id);
				currentWord.AddLetter(LetterSprite.CurrentSprite.name);
			}
	}

	public void DeleteLetter() {
		if(currentWord != null)
			currentWord.DeleteLetter();
	}

	public void AddSpace() {
		if(currentWord != null) {
			if(currentWord.IsTitle)
				currentWord.AddLetter(" ");
		}
	}

	private void CheckButtonPressed() {
		SoundManager.Instance.PlaySound("ButtonClick");

		// This flushes an open editor so its latest text is part of the check or save.
		if(KeyBoard.IsUp()) {
			if(currentWord != null) {
				currentWord.UnSelect();
				
				if(!currentWord.IsTitle)
					selectedWords[currentWord.WordNumber] = currentWord.GetWord();
				else {
					selectedTitle = currentWord.GetWord();
				}

				currentWord = null;
			}
			
			KeyBoard.Hide();
		}

		string data = NBidi.NBidi.LogicalToVisual(selectedTitle)+": ";

		if(CheckBtn.CurrentSprite.name == "TableCheckButton") {
			if(selectedTitle == string.Empty) {
				UnityAndroid.MakeToast("موضوع جدول را بنویسید!", Toast.LENGTH_LONG);
				return;
			}
			
			// The flag stays true only when all eight slots are empty.
			bool hasWrongWord = true;
			for(int i = 0; i < selectedWords.Length; i++)
				if(selectedWords[i] != string.Empty)
					hasWrongWord = false;
			if(hasWrongWord) {
				UnityAndroid.MakeToast("حداقل یک کلمه باید نوشته شود!", Toast.LENGTH_LONG);
				return;
			}
			
			CheckText.text = NBidi.NBidi.LogicalToVisual("در حال بررسی . . .");
			List<string> correctWords = new List<string>();
			for(int i = 0; i < selectedWords.Length; i++)
				if(selectedWords[i] != string.Empty)
					correctWords.Add(selectedWords[i]);
			
			Debug.Log("WordsCount: "+correctWords.Count);
			bool canCreate = CheckTable(correctWords.Count, selectedTitle, correctWords.ToArray());
			
			if(canCreate) {
				CheckText.text = NBidi.NBidi.LogicalToVisual("ثبت جدول");
				CheckBtn.SetSprite("PopupOkButton");
			}
			else
				UnityAndroid.MakeToast("کلمات انتخاب شده برای ساخت جدول مناسب نیستند!", Toast.LENGTH_LONG);
		}
		else {
			List<string> words = new List<string>();
			for(int i = 0; i < selectedWords.Length; i ++) {
				if(selectedWords[i] != string.Empty) {
					words.Add(selectedWords[i]);
					data += NBidi.NBidi.LogicalToVisual(selectedWords[i])+", ";
				}
			}

			// The local save below happens either way. This remote save needs a connection and a
			// nonzero account.
			if(Manager.Instance.IsConnected() && Manager.Instance.AccountNumber() != 0) {
				SaveData _saveData = new SaveData();
				Debug.Log(_saveData.Save("Abnabat", Manager.Instance.AccountNumber(), "Password", "LocalTable", "Created at "+DateTime.Now, 0, Encoding.UTF8.GetBytes(data), Encoding.ASCII.GetBytes("MYWORDS")));
			}

			Manager.Instance.SaveLocalLevel(selectedTitle, words.ToArray());

			Manager.Instance.GoToLevels(250);
		}
	}

	/// <summary>
	/// Makes up to 300 attempts, each with fresh random choices, and returns true as soon as one
	/// attempt places every word. It returns false only if all attempts fail.
	/// </summary>
	public bool CheckTable(int wordsCount, string title, string[] myWords) {
		List<Direction> allDirections = new List<Direction>();
		allDirections.Add(Direction.W);
		allDirections.Add(Direction.S);
		allDirections.Add(Direction.E);
		allDirections.Add(Direction.N);
		allDirections.Add(Direction.Sw);
		allDirections.Add(Direction.Nw);
		allDirections.Add(Direction.Se);
		allDirections.Add(Direction.Ne);

		int _try = 0;
		int length = 9;

		// Try 300 times
		for(; _try < 300; _try++) {

			List<string> words = new List<string>(myWords);
			List<Letter[]> letters = new List<Letter[]>();
			Letter[] current;
			
			List<Direction> selectedDirs = new List<Direction>();
			List<Direction> remainedDirs = new List<Direction>();
			
			int index = 0;
			for(int i = 0; i < words.Count; i ++) {
				// Make remained list
				if(remainedDirs.Count <= 0) {
					for(int j = 0; j < allDirections.Count; j ++)
						remainedDirs.Add(allDirections[j]);
				}
				
				// Get random remained dir
				index = UnityEngine.Random.Range(0, remainedDirs.Count);
				selectedDirs.Add(remainedDirs[index]);
				remainedDirs.RemoveAt(index);
			}
			
			bool isFail = false;
			while(words.Count > 0) {
				Direction dir;
				
				// The first 11 attempts use the dealt directions. Later attempts pick any of the
				// eight at random per word, so repeats are possible.
				if(_try < 11)
					dir = selectedDirs[0];
				else
					dir = allDirections[UnityEngine.Random.Range(0, allDirections.Count)];
				
				// Words are placed from last to first, while the dealt directions are used from
				// the front.
				current = NextFixedDir(letters.ToArray(), words[words.Count - 1], length, dir);
				// One word that fits nowhere fails the whole attempt, and that attempt's
				// placements are thrown away.
				if(current == null) {
					isFail = true;
					break;
				}
				
				letters.Add(current);
				words.RemoveAt(words.Count - 1);
				selectedDirs.RemoveAt(0);
			}
			
			// If not has fail, stop trying
			if(!isFail) {
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Tries start cells in random order without repeats and returns the first placement that stays
	/// inside the grid. Where a letter shares a cell with an earlier word, both must be the same
	/// character, so words may only cross on matching letters. Returns null after all length² cells
	/// fail.
	/// </summary>
	private Letter[] NextFixedDir(Letter[][] letters, string word, int length, Direction dir) {
		List<Point> points = new List<Point>(AllPoints(length));
		while(points.Count > 0) {
			int selected = UnityEngine.Random.Range(0, points.Count);
			Letter[] placement = Construct(points[selected], dir, word, length);
			bool ok = true;
			for(int i = 0; i < placement.Length; i ++) {
				// Leaving the grid rejects this start cell at once.
				if(placement[i].X < 0 || placement[i].X >= length || placement[i].Y < 0 || placement[i].Y >= length) {
					ok = false;
					break;
				}
				for(int j = 0; j < letters.Length; j ++) {
					Point[] cells = letters[j].Select(t => new Point(t.X, t.Y)).ToArray();
					int index = cells.ToList().FindIndex(t => t.X == placement[i].X && t.Y == placement[i].Y);
					if(index != -1)
						if(placement[i]._Letter != letters[j][index]._Letter)
							ok = false;
				}
			}
			if(ok) {
				return placement;
			}
			points.RemoveAt(selected);
		}
		return null;
	}
	
	private Point[] AllPoints(int length) {
		Point[] result = new Point[(int)Math.Pow(length, 2)];
		for(int i = 0; i < length; i ++)
			for(int j = 0; j < length; j ++)
				result[i + j * length] = new Point(i, j);
		return result;
	}
	
	/// <summary>
	/// Letter i sits i steps from p in dir, and N lowers Y. A three-letter word from (4,4) going Ne
	/// covers (4,4), (5,3) and (6,2).
	/// </summary>
	private Letter[] Construct(Point p, Direction dir, string word, int length) {
		Letter[] result = new Letter[word.Length];
		Point current = p;
		for(int i = 0; i < word.Length; i ++) {
			result[i] = new Letter(word[i], current);
			switch(dir) {
			case Direction.E: current.X ++; break;
			case Direction.N: current.Y --; break;
			case Direction.Ne: current.Y --; current.X ++; break;
			case Direction.Nw: current.Y --; current.X --; break;
			case Direction.S: current.Y ++; break;
			case Direction.Se: current.Y ++; current.X ++; break;
			case Direction.Sw: current.Y ++; current.X --; break;
			case Direction.W: current.X --; break;
			}
		}
		return result;
	}

	private void NextStepPressed() {
		SoundManager.Instance.PlaySound("ButtonClick");
		
		Steps[tutorialStep].SetActive(false);
		tutorialStep ++;
		// After the last step the whole tutorial is hidden rather than showing another step.
		if(tutorialStep == Steps.Length)
			Tutorial.SetActive(false);
		else
			Steps[tutorialStep].SetActive(true);
	}
}
