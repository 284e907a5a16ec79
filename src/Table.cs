/*
 * Builds and plays a word-search grid. Pressing Space places every entry of Words into a square
 * char grid at random cells and weighted directions, fills the blanks with random letters and
 * shows them on text nodes named "x,y". Generate calls Next once per word and grows the grid by
 * one whenever a word cannot fit; From and Fill then turn the placed letters into the displayed
 * grid. Holding the mouse button and dragging selects a straight run of nodes, worked out by
 * FindDir and NextPointInDir from the node names. On release, FoundWord compares the spelled text
 * with Words and marks a match.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;

public class Table : MonoBehaviour {

	public Transform NodeHolder;
	public int TableDifficulty = 1;
	public string[] Words;
	public bool Common;
	public Transform[] Answers;
	public Transform PuzzleTable;

	/// <summary>
	/// For each TableDifficulty, a pool of Direction values stored as ints. Next draws from the
	/// pool uniformly, so a value repeated in it is tried first more often: for level 2, value 2
	/// fills 4 of 10 slots and is drawn first 40% of the time. Each pool holds exactly the values
	/// AllDirections gives for the same level, which Next relies on when it removes a direction
	/// from both lists together.
	/// </summary>
	public int[][] difficulty = new int[10][];
	private string[] myChars = new string[]{"ئ", "ا", "ب", "پ", "ت", "ث", "ج", "چ", "ح", "خ", "د", "ذ", "ر", "ز", "ژ", "س", "ش", "ص", "ض", "ط", "ظ", "ع", "غ", "ف", "ق", "ک", "گ", "ل", "م", "ن", "و", "ه", "ی"};
	/// <summary>
	/// Keyed by GameObject name, which must be "x,y" because the selection code parses these keys
	/// and rebuilds them.
	/// </summary>
	private Dictionary<string, tk2dTextMesh> nodes = new Dictionary<string, tk2dTextMesh>();
	private string lastSelected = string.Empty;
	/// <summary>
	/// Generate stores its grid here, and Update's Fill then writes into that same array, so after
	/// Space it holds the filled grid.
	/// </summary>
	private char[,] lastgrid;
	private int lastlength;
	/// <summary>
	/// Placed letters for each word, in placement order, which starts from the last entry of Words.
	/// </summary>
	private Letter[][] answers;
	private int uppercase;

	Ray ray;
	RaycastHit hitInfo;
	/// <summary>
	/// Number of cells in the current drag: 0 means the next hit starts the run, and 1 means the
	/// next hit sets the direction.
	/// </summary>
	int selectCounter = 0;
	List<string> selectedNodes;
	Direction selectedDir = Direction.N;

	// Use this for initialization
	void Start () {

		// Duplicate node names would make Dictionary.Add throw.
		tk2dTextMesh[] nodeArray = NodeHolder.GetComponentsInChildren<tk2dTextMesh>();
		for(int i=0;i<nodeArray.Length;i++)
		{
			nodes.Add(nodeArray[i].name, nodeArray[i]);
		}

		lastSelected = string.Empty;
		selectCounter = 0;

		// Level 0 is a one-element array holding 0.
		difficulty[0] = new int[1];
		difficulty[1] = new int[] {0, 1};
		difficulty[2] = new int[] {0, 0, 0, 1, 1, 1, 2, 2, 2, 2};
		difficulty[3] = new int[] {0, 0, 1, 1, 2, 2, 2, 3, 3, 3};
		for(int x = 4; x < 10; x ++)
		{
			// Levels 4 to 9 use 100-slot pools, so each threshold reads as a percentage. For level
			// 4, value 0 takes 15 slots, 1 takes 15, 2 and 3 take 20 each, and 4 takes 30.
			difficulty[x] = new int[100];
			switch(x)
			{
			case 4:
				for(int i=0;i<100;i++)
				{
					if(i < 15)
						difficulty[x][i] = 0;
					else if (i < 30)
						difficulty[x][i] = 1;
					else if (i < 50)
						difficulty[x][i] = 2;
					else if (i < 70)
						difficulty[x][i] = 3;
					else
						difficulty[x][i] = 4;
				}
				break;
			case 5:
				for(int i=0;i<100;i++)
				{
					if(i < 5)
						difficulty[x][i] = 0;
					else if (i < 20)
						difficulty[x][i] = 1;
					else if (i < 35)
						difficulty[x][i] = 2;
					else if (i < 55)
						difficulty[x][i] = 3;
					else if (i < 75)
						difficulty[x][i] = 4;
					else
						difficulty[x][i] = 5;
				}
				break;
			case 6:
				for(int i=0;i<100;i++)
				{
					if(i < 5)
						difficulty[x][i] = 0;
					else if (i < 10)
						difficulty[x][i] = 1;
					else if (i < 20)
						difficulty[x][i] = 2;
					else if (i < 35)
						difficulty[x][i] = 3;
					else if (i < 55)
						difficulty[x][i] = 4;
					else if (i < 75)
						difficulty[x][i] = 5;
					else
						difficulty[x][i] = 6;
				}
				break;
			case 7:
				for(int i=0;i<100;i++)
				{
					if(i < 5)
						difficulty[x][i] = 0;
					else if (i < 10)
						difficulty[x][i] = 1;
					else if (i < 15)
						difficulty[x][i] = 2;
					else if (i < 20)
						difficulty[x][i] = 3;
					else if (i < 40)
						difficulty[x][i] = 4;
					else if (i < 60)
						difficulty[x][i] = 5;
					else if (i < 80)
						difficulty[x][i] = 6;
					else
						difficulty[x][i] = 7;
				}
				break;
			case 8:
				for(int i=0;i<100;i++)
				{
					if(i < 5)
						difficulty[x][i] = 2;
					else if (i < 10)
						difficulty[x][i] = 3;
					else if (i < 30)
						difficulty[x][i] = 4;
					else if (i < 50)
						difficulty[x][i] = 5;
					else if (i < 75)
						difficulty[x][i] = 6;
					else
						difficulty[x][i] = 7;
				}
				break;
			case 9:
				for(int i=0;i<100;i++)
				{
					if(i < 25)
						difficulty[x][i] = 4;
					else if (i < 50)
						difficulty[x][i] = 5;
					else if (i < 75)
						difficulty[x][i] = 6;
					else
						difficulty[x][i] = 7;
				}
				break;
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetKeyDown(KeyCode.Space))
		{
			for(int i=0;i<Answers.Length;i++)
			{
				Answers[i].gameObject.SetActive(false);
			}

			foreach(KeyValuePair<string, tk2dTextMesh> node in nodes)
			{
				node.Value.color = Color.black;
			}

			// Generate(-1) sizes the grid to the longest word and leaves '\0' wherever no letter
			// was placed; Fill replaces those cells below.
			char[,] current = Generate(-1);

			// Every node is hidden first, so cells outside a smaller grid stay hidden.
			foreach(KeyValuePair<string, tk2dTextMesh> node in nodes)
			{
				node.Value.gameObject.SetActive(false);
			}

			current = Fill(current);

			PuzzleTable.localPosition = Vector3.zero;
			// Centres a smaller grid in a 10-cell layout with a pitch of .72: a 6-cell grid shifts
			// right by (10-6)*.72/2 = 1.44. The grid must not exceed the nodes under NodeHolder,
			// since each cell is looked up by its "x,y" name.
			PuzzleTable.localPosition += Vector3.right * ((10-current.GetLength(0)) * .72f/2); 

			for(int i=0;i<current.GetLength(0);i++)
			{
				for(int j=0;j<current.GetLength(1);j++)
				{
					nodes[i+","+j].gameObject.SetActive(true);
					nodes[i+","+j].text = current[i, j].ToString();
				}
			}
		}

		if(Input.GetMouseButtonDown(0))
		{
			// A new press starts a new selection; the highlights from the earlier one were cleared
			// on release.
			lastSelected = string.Empty;
			selectCounter = 0;

			selectedNodes = new List<string>();
		}

		if(Input.GetMouseButton(0))
		{
			ray = GetComponent<Camera>().ScreenPointToRay(Input.mousePosition);

			// The name check stops the same cell from being added again while the pointer stays on
			// it.
			if (Physics.Raycast (ray, out hitInfo) && hitInfo.collider.name != lastSelected) 
            { 
				// FindDir always returns some direction, so the second hit is accepted only when
				// it lies exactly one step from the first cell, that is, on one of its eight
				// neighbours.
				if(selectCounter == 0)
				{
					lastSelected = hitInfo.collider.name;

					// Red marks the cell's background sprite. Text colour is kept separate and
					// later shows found words.
					nodes[lastSelected].GetComponentInChildren<tk2dBaseSprite>().color = Color.red;

					selectedNodes.Add(lastSelected);

					selectCounter ++;
				}
				else if(selectCounter == 1 && hitInfo.collider.name == NextPointInDir(lastSelected, FindDir(lastSelected, hitInfo.collider.name)))
				{
					// The second cell, next to the first, fixes the drag direction; after that only
					// the next cell along it is accepted, so a selection is always a straight line.
					selectedDir = FindDir(lastSelected, hitInfo.collider.name);

					lastSelected = hitInfo.collider.name;

					nodes[lastSelected].GetComponentInChildren<tk2dBaseSprite>().color = Color.red;
					
					selectedNodes.Add(lastSelected);

					selectCounter ++;
				}
				else 
				{
					// From the third cell on, only the next cell along selectedDir extends the
					// run. Other hits are ignored, and moving back never shortens the run.
					if(hitInfo.collider.name == NextPointInDir(lastSelected, selectedDir))
					{
						lastSelected = hitInfo.collider.name;

						nodes[lastSelected].GetComponentInChildren<tk2dBaseSprite>().color = Color.red;
						
						selectedNodes.Add(lastSelected);

						selectCounter ++;
					}
				}
			}
		}

		if(Input.GetMouseButtonUp(0))
		{
			// Cells must be dragged in the word's own order. A backward drag spells the reversed
			// text, which matches only if that text is also in Words.
			int found = FoundWord(selectedNodes);

			foreach(string node in selectedNodes)
			{
				// Background sprites are cleared either way. Only a match turns the letters blue,
				// and they stay blue until Space rebuilds the grid.
				nodes[node].GetComponentInChildren<tk2dBaseSprite>().color = Color.white;

				if(found >= 0)
					nodes[node].color = Color.blue;
			}

			if(found >= 0)
			{
				// Each match reveals the next hidden entry of Answers in array order, and matching
				// the same word again reveals another one.
				for(int i=0;i<Answers.Length;i++)
				{
					if(!Answers[i].gameObject.activeSelf)
					{
						Answers[i].gameObject.SetActive(true);
						break;
					}
				}
			}
		}
	}

	//Generate new grid using Words.
	public char[,] Generate(int len)
	{
		// A len of zero or less starts from the longest word, the smallest size that can hold it.
		// Words must not be empty, because Max throws on an empty sequence.
		int length = len > 0 ? len : Words.Max(t => t.Length);

		while(true)
		{
			//List of words to check fit.
			List<string> currWords = new List<string>(Words);

			List<Letter[]> letters = new List<Letter[]>();
			//While there are words remaining to fit
			bool failed = false;
			// Words are placed from the end of the list backwards, each checked against the
			// letters placed so far.
			while(currWords.Count > 0)
			{
				//Get new letters
				Letter[] newLetters = Next(letters.ToArray(), currWords[currWords.Count-1], length);

				//If there was no space for the current word.
				if(newLetters == null)
				{
					failed = true;
					// If one word fails, all placements for this size are discarded and the loop
					// restarts one size larger; a longest word of 5 tries 5x5, then 6x6.
					break;
				}

				//Else insert and remove word from list.
				letters.Add(newLetters);
				currWords.RemoveAt(currWords.Count-1);
			}

			//If generation was success return grid.
			if(!failed)
			{
				char[,] grid = From(letters.ToArray(), length);

				lastlength = length;
				answers = letters.ToArray();
				lastgrid = grid;

				return grid;
			}

			//Retry with larger length;
			length ++;
		}
	}

	/// <summary>
	/// Tries random start cells. For each cell it draws directions by the difficulty weights and
	/// returns the first placement that stays in bounds and clashes with no placed letter. A failed
	/// direction is dropped together with all its weight entries, so it is not drawn again for that
	/// cell, and the cell is dropped once no directions remain. Returns null when no cell works.
	/// </summary>
	private Letter[] Next(Letter[][] letters, string word, int length)
	{
		List<Point> points = new List<Point>(AllPoints(length));

		while(points.Count > 0)
		{
			//Get a random point
			var i = UnityEngine.Random.Range(0, points.Count);

			//Try different directions
			var directions = new List<Direction>(AllDirections());

			//Try different levels of difficulty
			var diff = new List<int>(difficulty[TableDifficulty]);

			while(directions.Count > 0)
			{
				int theDiff = diff[UnityEngine.Random.Range(0, diff.Count())];

				var direction = directions[directions.IndexOf((Direction)theDiff)];

				var placement = Construct(points[i], direction, word, length);

				var success = true;

				for(var j=0; j<placement.Length; j++)
				{
					// Any out-of-bounds cell rejects the whole placement, since Construct never
					// clips.
					if (placement[j].X < 0 || placement[j].X >= length || placement[j].Y < 0 || placement[j].Y >= length)
					{
						success = false;break;
					}

					for(int k=0;k<letters.Length;k++)
					{
						var cells = letters[k].Select(t => new Point(t.X, t.Y)).ToArray();

						var index = cells.ToList().FindIndex(t => t.X == placement[j].X && t.Y == placement[j].Y);

						if(index != -1)
						{
							// An occupied cell is allowed only when Common is set and the letters
							// match, which lets words cross.
							if(!Common || placement[j]._Letter != letters[k][index]._Letter)
							{
								success = false;
							}
						}
					}
				}

				if(success)
				{
					return placement;
				}

				directions.Remove((Direction)theDiff);

				for(int m = diff.Count-1; m >= 0; m --)
				{
					if(diff[m] == theDiff)
					{
						diff.RemoveAt(m);
					}
				}
			}

			points.RemoveAt(i);
		}

		return null;
	}

	/// <summary>
	/// Runs the same search as Next but with one given direction, so each start cell gets a single
	/// try.
	/// </summary>
	private Letter[] NextFixedDir(Letter[][] letters, string word, int length, Direction dir)
	{
		List<Point> points = new List<Point>(AllPoints(length));

		while(points.Count > 0)
		{
			//Get a random point
			var i = UnityEngine.Random.Range(0, points.Count);

			var placement = Construct(points[i], dir, word, length);

			var success = true;

			for(var j=0; j<placement.Length; j++)
			{
				if (placement[j].X < 0 || placement[j].X >= length || placement[j].Y < 0 || placement[j].Y >= length)
				{
					success = false;break;
				}

				for(int k=0;k<letters.Length;k++)
				{
					var cells = letters[k].Select(t => new Point(t.X, t.Y)).ToArray();

					var index = cells.ToList().FindIndex(t => t.X == placement[j].X && t.Y == placement[j].Y);

					if(index != -1)
					{
						if(!Common || placement[j]._Letter != letters[k][index]._Letter)
						{
							success = false;
						}
					}
				}
			}

			if(success)
			{
				return placement;
			}

			points.RemoveAt(i);
		}

		return null;
	}

	/// <summary>
	/// Constructs the 2D array representation.
	/// </summary>
	/// <returns>The 2D array.</returns>
	/// <param name="grid">Grid of letters (can have nulls).</param>
	/// <param name="length">Length of the grid.</param>
	private char[,] From(Letter[][] grid, int length)
	{
		// Cells that no word covers keep the default '\0', which Fill looks for. Crossing words
		// write the same letter, so overwrites leave the result unchanged.
		char[,] matrix = new char[length, length];

		for(int i=0;i<grid.Length;i++)
		{
			var letters = grid[i];
			for(int j=0;j<letters.Length;j++)
			{
				matrix[letters[j].X, letters[j].Y] = letters[j]._Letter;
			}
		}

		return matrix;
	}

	/// <summary>
	/// Fill the remaining blanks in the specified current.
	/// </summary>
	/// <param name="current">Grid with blanks.</param>
	private char[,] Fill(char[,] current)
	{
		// Writes into the array it is given and returns that same array.
		for(int i=0;i<current.GetLength(0);i++)
		{
			for(int j=0;j<current.GetLength(1);j++)
			{
				if(current[i, j] == '\0')
				{
					current[i, j] = Rnd();
				}
			}
		}

		return current;
	}

	private Point[] AllPoints(int length)
	{
		// Returns all length*length cells at index i + j*length, so in a 3-wide grid the cell
		// (1,2) is at index 7.
		Point[] points = new Point[(int)Math.Pow(length, 2)];

		for(int i=0;i<length;i++)
		{
			for(int j=0;j<length;j++)
			{
				points[i+(j*length)] = new Point(i, j);
			}
		}

		return points;
	}

	private Direction[] AllDirections()
	{
		var list = new List<Direction>();

		// Gives the consecutive Direction values from start up to end, excluding end. Levels below
		// 7 allow 0 through TableDifficulty, level 7 allows 0-7, level 8 allows 2-7 and level 9
		// allows 4-7; level 3, for example, yields 0, 1, 2 and 3.
		int start = 0;
		int end = 8;
		if(TableDifficulty < 8)
		{
			start = 0;
		}
		else if(TableDifficulty < 9)
		{
			start = 2;
		}
		else
		{
			start = 4;
		}

		if(TableDifficulty > 6)
		{
			end = 8;
		}
		else
		{
			end = TableDifficulty + 1;
		}

		for(int i=start;i<end;i++)
		{
			list.Add((Direction)(i));
		}
		return list.ToArray();
	}

	//Constructs from a starting position (p), a direction (dir), a word (word), and length of the grid (length).
	private Letter[] Construct(Point p, Direction dir, string word, int length)
	{
		// Lays the word out one cell per character from p, stepping by dir after each one. N and
		// its diagonals decrease Y, S and its diagonals increase it, E increases X and W decreases
		// it. Bounds are not checked: a 4-letter word starting at (0,0) going W ends at X = -3.
		Letter[] letters = new Letter[word.Length];
		Point current = p;

		for (int i = 0; i < word.Length; i ++) 
		{
			letters[i] = new Letter(word[i], current);
			switch(dir)
			{
			case Direction.E:           current.X ++; break;
			case Direction.N:           current.Y --; break;
			case Direction.Ne:      current.Y --; current.X ++; break;
			case Direction.Nw:      current.Y --; current.X --; break;
			case Direction.S:           current.Y ++; break;
			case Direction.Se:      current.Y ++; current.X ++; break;
			case Direction.Sw:      current.Y ++; current.X --; break;
			case Direction.W:           current.X --; break;
			}
		}
		return letters;
	}

	private char Rnd()
	{
		// Takes the first char of a random entry of myChars.
		return myChars[UnityEngine.Random.Range(0, myChars.Length)][0];
	}

	private string NextPointInDir(string point, Direction dir)
	{
		// Parses an "x,y" node name and steps once in dir with the same offsets as Construct, so
		// node names and grid cells line up.
		int x = 0;
		int y = 0;
		
		string[] split = point.Split(',');
		x = Convert.ToInt32(split[0]);
		y = Convert.ToInt32(split[1]); 
		
		switch(dir)
		{
		case Direction.E:           x ++; break;
		case Direction.N:           y --; break;
		case Direction.Ne:      y --; x ++; break;
		case Direction.Nw:      y --; x --; break;
		case Direction.S:           y ++; break;
		case Direction.Se:      y ++; x ++; break;
		case Direction.Sw:      y ++; x --; break;
		case Direction.W:           x --; break;
		}

		return x + ","+ y;
	}

	private Direction FindDir(string point1, string point2)
	{
		// Classifies the step from point1 to point2 by sign only, not by distance: (0,0) to (3,1)
		// gives Se, and equal points give S. The caller checks adjacency separately.
		Direction returnDir = Direction.W;

		int x1 = 0;
		int y1 = 0;

		string[] split1 = point1.Split(',');
		x1 = Convert.ToInt32(split1[0]);
		y1 = Convert.ToInt32(split1[1]); 

		int x2 = 0;
		int y2 = 0;
		
		string[] split2 = point2.Split(',');
		x2 = Convert.ToInt32(split2[0]);
		y2 = Convert.ToInt32(split2[1]); 

		if(x1 == x2)
		{
			if(y1 > y2)
			{
				returnDir = Direction.N;
			}
			else
			{
				returnDir = Direction.S;
			}
		}
		else if(y1 == y2)
		{
			if(x1 > x2)
			{
				returnDir = Direction.W;
			}
			else
			{
				returnDir = Direction.E;
			}
		}
		else if(x1 > x2)
		{
			if(y1 > y2)
			{
				returnDir = Direction.Nw;
			}
			else
			{
				returnDir = Direction.Sw;
			}
		}
		else
		{
			if(y1 > y2)
			{
				returnDir = Direction.Ne;
			}
			else
			{
				returnDir = Direction.Se;
			}
		}

		return returnDir;
	}

	private int FoundWord(List<string> selected)
	{
		// Joins the selected nodes' texts in selection order and returns the index of the first
		// equal entry in Words, or -1 if none matches.
		string currentWord = string.Empty;

		foreach(string node in selected)
		{
			currentWord += nodes[node].text;
		}

		for(int i=0; i<Words.Length; i++)
		{
			if(Words[i] == currentWord)
			{
				return i;
			}
		}
		return -1;
	}
}
