/*
 * Builds a square word-search grid for a level and hands it to the loading page. Load, or
 * LoadOthers for a caller-supplied word list, fills the shared fields Dic, Words, availableDirs
 * and commonLetters. It then calls a generator that places words with NextFixedDir and Construct,
 * flattens them with From and pads empty cells with Fill. The player gets the same Words plus
 * level data, and MyLoading.DataReady passes the grid on. The generators read the shared fields,
 * so they need Load or LoadOthers to run first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class LevelLoader : MonoBehaviour
{
    public WordBank wordbank;
    public LoadingPage MyLoading;
    /// <summary>
    /// Replaced by Generate on each new word draw; the player copies it once generation ends, so
    /// grid and list match.
    /// </summary>
    private string[] Words;
    private Player myPlayer;
    /// <summary>
    /// When true, two words may cross on a cell holding the same letter; when false, any overlap
    /// rejects a placement.
    /// </summary>
    private bool commonLetters;
    /// <summary>
    /// Word lists keyed by package name, rebuilt from wordbank on each load; a repeated name keeps
    /// the last entry's words.
    /// </summary>
    private Dictionary<string,string[]> Dic;
    List <Direction> availableDirs = new List<Direction>();
    /// <summary>
    /// Single-character strings that Rnd draws from to pad empty cells.
    /// </summary>
    private string[] myChars = new string[]
    	{
    		"ئ",
    		"ا",
    		"ب",
    		"پ",
    		"ت",
    		"ث",
    		"ج",
    		"چ",
    		"ح",
    		"خ",
    		"د",
    		"ذ",
    		"ر",
    		"ز",
    		"ژ",
    		"س",
    		"ش",
    		"ص",
    		"ض",
    		"ط",
    		"ظ",
    		"ع",
    		"غ",
    		"ف",
    		"ق",
    		"ک",
    		"گ",
    		"ل",
    		"م",
    		"ن",
    		"و",
    		"ه",
    		"ی"
    	};
    // Use this for initialization
    void Awake () 
    {
    	// Load and LoadOthers write their results into the Player component on this same
    	// GameObject.
    	myPlayer = GetComponent<Player>();
    }
    void OnEnable()
    {
    }
    public void Load(LevelHolder LevelData)
    {
        Debug.Log("Loading");
        MyLoading.WordsCount = LevelData.WordsCount;
        MyLoading.gameObject.SetActive(true);
        // Set after activation, so when it differs from the page's previous number,
        // LoadingPage.Update rebuilds the title, and by then Theme has been set further down.
        MyLoading.LevelNumber = LevelData.LevelNumber;
        Dic = new Dictionary<string, string[]>();
        for (int i = 0; i < wordbank.Dic.Count; i++){
                Dic[wordbank.Dic[i].Name] = wordbank.Dic[i].Words;
        }
        commonLetters = LevelData.Common;
        availableDirs.Clear();
            
        // Indices 0 to 8 map to W, S, E, N, Sw, Nw, Se, Ne and C, and other indices are ignored.
        // The loop runs backwards, so Dirs true at 0 and 3 gives {N, W}.
        for (int i = LevelData.Dirs.Length - 1; i >= 0; i--)
        {
            if (LevelData.Dirs[i])
            {
                switch (i)
                {
                    case (0):
                        availableDirs.Add(Direction.W);
                        break;
                    case (1):
                        availableDirs.Add(Direction.S);
                        break;
                    case (2):
                        availableDirs.Add(Direction.E);
                        break;
                    case (3):
                        availableDirs.Add(Direction.N);
                        break;
                    case (4):
                        availableDirs.Add(Direction.Sw);
                        break;
                    case (5):
                        availableDirs.Add(Direction.Nw);
                        break;
                    case (6):
                        availableDirs.Add(Direction.Se);
                        break;
                    case (7):
                        availableDirs.Add(Direction.Ne);
                        break;
                    case (8):
                        availableDirs.Add(Direction.C);
                        break;
                }
            }
        }
        List<int> Lst = new List<int>();
        List<int> GLst = new List<int>();
        for (int i = 0; i < Dic[LevelData.PackageName].Length; i++)
            Lst.Add(i);
        for (int i = 0; i < LevelData.WordsCount; i++)
        {
            int rand = UnityEngine.Random.Range(0, Lst.Count);
            while (Dic[LevelData.PackageName][Lst[rand]].Length > LevelData.MaxSize)
            {
                rand = UnityEngine.Random.Range(0, Lst.Count);
            }
            GLst.Add(Lst[rand]);
            Lst.RemoveAt(rand);
            
        }
        Words = new string[GLst.Count];
        
        // Generate draws its own word set into Words. When no arrangement is found it returns a 0
        // by 0 grid, which Fill leaves empty.
        char[,] grid = Generate(LevelData.MaxSize,LevelData);
        myPlayer.Words = new List<string>();
        myPlayer.Words = Words.ToList();

        grid = Fill(grid);
		myPlayer.LevelNumber = LevelData.LevelNumber;
        myPlayer.LevelEpisode = Manager.Instance.ShowLevelsEpisode(LevelData.LevelNumber);
        myPlayer.Theme = LevelData.Theme;
        MyLoading.DataReady(grid);
    }

    /// <summary>
    /// Uses a caller-given word list instead of a package: the eight straight directions without C,
    /// shared letters allowed, a 9 by 9 grid, level number 250 and episode 1. wordsCount only feeds
    /// the loading title, while the grid holds every entry of words.
    /// </summary>
    public void LoadOthers(int wordsCount,string title,string[] words)
    {
        Debug.Log("Loading");
        MyLoading.WordsCount = wordsCount;
        MyLoading.gameObject.SetActive(true);
        MyLoading.LevelNumber = 250;
        Dic = new Dictionary<string, string[]>();
        for (int i = 0; i < wordbank.Dic.Count; i++)
        {
            Dic[wordbank.Dic[i].Name] = wordbank.Dic[i].Words;
        }
        commonLetters = true;
        availableDirs.Clear();

        availableDirs.Add(Direction.W);
        availableDirs.Add(Direction.S);
        availableDirs.Add(Direction.E);
        availableDirs.Add(Direction.N);
        availableDirs.Add(Direction.Sw);
        availableDirs.Add(Direction.Nw);
        availableDirs.Add(Direction.Se);
        availableDirs.Add(Direction.Ne);

        List<int> Lst = new List<int>();
        
        for (int i = 0; i < wordsCount; i++)
            Lst.Add(i);

        Words = words;

        char[,] grid = GenerateOthers(9);
        myPlayer.Words = new List<string>();
        myPlayer.Words = Words.ToList();
        
        grid = Fill(grid);
        myPlayer.LevelNumber = 250;
        myPlayer.LevelEpisode = 1;
        myPlayer.Theme = title;
        MyLoading.DataReady(grid);
    }

    /// <summary>
    /// Runs up to 15 rounds of 20 attempts. Each round starts by drawing LevelData.WordsCount
    /// distinct entries no longer than MaxSize into Words, and each attempt places them last to
    /// first on a len by len grid. Rounds 0 to 10 take directions from a shuffled deck; rounds 11
    /// to 14 pick each word's direction independently. The first attempt that places every word
    /// returns From's grid, and after 300 failures a 0 by 0 grid is returned.
    /// </summary>
    public char[,] Generate(int len, LevelHolder LevelData)
    {
        const int defaultRandomizeCount = 4;
        const int defaultFixCount = 11;
        var i = 0;
        int j = 0;
        int k = 0;
        var size = len;
        while (i < defaultFixCount + defaultRandomizeCount)
        {
            if (j == 0) //if nothing is selected
            {
                var newLst = new List<int>();
                var newWords = new List<int>();
                //Clone Words
                for (int l = 0; l < Dic[LevelData.PackageName].Length; l++)
                    newLst.Add(l);
                //Create newWords (Array of Selected Words)
                for (int l = 0; l < LevelData.WordsCount; l++)
                {
                    // Removing the chosen index keeps entries from repeating; a word longer than
                    // MaxSize is redrawn.
                    var rand = UnityEngine.Random.Range(0, newLst.Count);
                    while (Dic[LevelData.PackageName][newLst[rand]].Length > LevelData.MaxSize)
                    {
                        rand = UnityEngine.Random.Range(0, newLst.Count);
                    }
                    newWords.Add(newLst[rand]);
                    newLst.RemoveAt(rand);

                }
                //Create New Words (Clone Selected New Words)
                Words = new string[newWords.Count];
                for (int l = 0; l < Words.Length; l++)
                {
                    Words[l] = Dic[LevelData.PackageName][newWords[l]];
                }
            }
            for (; j < 20; j++) //20 times
                {
                    var wordLst = new List<string>(Words);
                    var construct = new List<Letter[]>(); //collection of letters in each word
                    var dirs = new List<Direction>(); //dirs
                    var dirCount = new List<Direction>();
                   
                    /* Random Direction Generator */
                    int directionIndex = 0; //just index
                    // The deck is refilled with all of availableDirs whenever it empties, and each
                    // draw removes its pick. With three directions and five words, the first three
                    // words use each direction once before any repeats.
                    for (var l = 0; l < wordLst.Count; l++)
                    {
                        if (dirCount.Count <= 0)
                        {
                            for (var l2 = 0; l2 < availableDirs.Count; l2++)
                                dirCount.Add(availableDirs[l2]);
                        }
                        directionIndex = UnityEngine.Random.Range(0, dirCount.Count); //random number for available direction
                        dirs.Add(dirCount[directionIndex]);
                        dirCount.RemoveAt(directionIndex);

                    }
                    var failed = false;
                    while (wordLst.Count > 0)
                    {
                        Direction dir;
                        // dirs[0] belongs to the word at the end of wordLst because both are
                        // removed together after each success.
                        if(i<defaultFixCount)
                            dir = dirs[0];
                        else
                            dir = availableDirs[UnityEngine.Random.Range(0, availableDirs.Count)];
                        var current = NextFixedDir(construct.ToArray(), wordLst[wordLst.Count - 1], size, dir);
                        // One word with no legal spot fails the whole attempt; the next attempt
                        // restarts on an empty board with the same Words.
                        if (current == null) 
                        {
                            failed = true;
                            break;
                        }
                        else
                        {
                            construct.Add(current);
                            wordLst.RemoveAt(wordLst.Count - 1);
                            dirs.RemoveAt(0);
                        }

                    }
                    if (!failed) {
                            return From(construct.ToArray(), size);
                        }
                }
                // Resetting j makes the next round draw a fresh word set.
                ++i;
                j = 0;
                if ((i >= defaultFixCount + defaultRandomizeCount) && (k <= 0)
                    && (size < len))
                {
                    ++size;
                    ++k;
                    i = 0;
                }
        }
        return new char[0, 0];
    }

    /// <summary>
    /// Works like Generate but keeps the Words set by LoadOthers throughout. It makes 300 attempts
    /// on a fixed len by len grid, using deck directions for the first 11 and independent random
    /// directions after that. Returns a 0 by 0 grid if every attempt fails.
    /// </summary>
    public char[,] GenerateOthers(int len)
    {
        const int defaultRandomizeCount = 289;
        const int defaultFixCount = 11;
        var i = 0;
        var size = len;
        for (; i < defaultFixCount + defaultRandomizeCount; ++i)
        {
                var wordLst = new List<string>(Words);
                var construct = new List<Letter[]>(); //collection of letters in each word
                var dirs = new List<Direction>(); //dirs
                var dirCount = new List<Direction>();

                /* Random Direction Generator */
                int directionIndex = 0; //just index
                for (var l = 0; l < wordLst.Count; l++)
                {
                    if (dirCount.Count <= 0)
                    {
                        for (var l2 = 0; l2 < availableDirs.Count; l2++)
                            dirCount.Add(availableDirs[l2]);
                    }
                    directionIndex = UnityEngine.Random.Range(0, dirCount.Count); //random number for available direction
                    dirs.Add(dirCount[directionIndex]);
                    dirCount.RemoveAt(directionIndex);

                }
                var failed = false;
                while (wordLst.Count > 0)
                {
                    Direction dir;
                    if (i < defaultFixCount)
                        dir = dirs[0];
                    else
                        dir = availableDirs[UnityEngine.Random.Range(0, availableDirs.Count)];
                    var current = NextFixedDir(construct.ToArray(), wordLst[wordLst.Count - 1], size, dir);
                    if (current == null)
                    {
                        failed = true;
                        break;
                    }
                    else
                    {
                        construct.Add(current);
                        wordLst.RemoveAt(wordLst.Count - 1);
                        dirs.RemoveAt(0);
                    }

                }
                if (!failed)
                {
                    return From(construct.ToArray(), size);
                }
            
        }
        return new char[0, 0];
    }
    
    private Letter[] Next(Letter[][] letters, string word, int length)
    {
        var lst = new List<Point>(AllPoints(length));
        while (lst.Count > 0)
        {
            var point = UnityEngine.Random.Range(0, lst.Count);
            var dirLst = new List<Direction>(availableDirs);
            var dirCount = new List<int>();

            while (dirLst.Count > 0)
            {
                var pos = dirCount[UnityEngine.Random.Range(0, dirCount.Count())];
                var dir = dirLst[dirLst.IndexOf((Direction)pos)];

                var placement = Construct(lst[point], dir, word, length);
                var flag = true;
                for (var i = 0; i < placement.Length; i++)
                {
                    if ((placement[i].X < 0) || (placement[i].X >= length) || (placement[i].Y < 0) || (placement[i].Y >= length))
                    {
                        flag = false;
                        break;
                    }
                    for (var l = 0; l < letters.Length; l++)
                    {
                        var cells = letters[l].Select(t2 => new Point(t2.X, t2.Y)).ToArray();
                        var idx = cells.ToList().FindIndex(t2 => ((t2.X == placement[i].X) && (t2.Y == placement[i].Y)));
                        if (idx != -1)
                        {
                            if (!commonLetters || (placement[i]._Letter != letters[l][idx]._Letter))
                            {
                                flag = false;
                            }
                        }
                    }
                }
                if (flag)
                {
                    return placement;
                }
                dirLst.Remove((Direction)pos);
                for (var i = dirCount.Count - 1; i >= 0; i--)
                {
                    if (dirCount[i] == pos)
                    {
                        dirCount.RemoveAt(i);
                    }
                }
            }
            lst.RemoveAt(point);
        }
        return null;
    }

    /// <summary>
    /// Tries each cell of a length by length grid as the first letter, in random order without
    /// repeats, and lays the word out in dir with Construct. A placement is rejected if any letter
    /// leaves the grid, or lands on a placed word's cell unless commonLetters is set and the
    /// letters match. Returns null once every start cell fails. Example: a 4-letter word going E
    /// from X = 7 on a 9 grid reaches X = 10 and is rejected.
    /// </summary>
    private Letter[] NextFixedDir(Letter[][] letters, string word, int length, Direction dir)
    {
        var lst = new List<Point>(AllPoints(length));
        while (lst.Count > 0)
        {
            var point = UnityEngine.Random.Range(0, lst.Count);
            
            var placement = Construct(lst[point], dir, word, length);
            var flag = true;
            for (var i = 0; i < placement.Length; i++)
            {
                if ((placement[i].X < 0) || (placement[i].X >= length) || (placement[i].Y < 0) || (placement[i].Y >= length))
                {
                    flag = false;
                    break;
                }
                for (var l = 0; l < letters.Length; l++)
                {
                    var cells = letters[l].Select(t2 => new Point(t2.X, t2.Y)).ToArray();
                    var idx = cells.ToList().FindIndex(t2 => ((t2.X == placement[i].X) && (t2.Y == placement[i].Y)));
                    if (idx != -1)
                    {
                        if (!commonLetters || (placement[i]._Letter != letters[l][idx]._Letter))
                        {
                            flag = false;
                        }
                    }
                }
            }
            if (flag)
            {
                return placement;
            }
            // Dropping the tried cell bounds the loop at length squared tries.
            lst.RemoveAt(point);
        }
        return null;
    }

    /// <summary>
    /// Writes each letter at matrix[X, Y]; a shared cell is written twice with the same letter.
    /// Cells no word touches keep '\0', which Fill looks for.
    /// </summary>
    private char[,] From(Letter[][] grid, int length)
    {
        var matrix = new char[length, length];
        for (var i = 0; i < grid.Length; i++)
        {
            var letters = grid[i];
            for (var j = 0; j < letters.Length; j++)
            {
                matrix[letters[j].X, letters[j].Y] = letters[j]._Letter;
            }
        }
        return matrix;
    }

    /// <summary>
    /// Replaces each '\0' cell in place with Rnd's letter and returns the same array.
    /// </summary>
    private char[,] Fill(char[,] current)
    {
        for (var i = 0; i < current.GetLength(0); i++)
        {
            for (var j = 0; j < current.GetLength(1); j++)
            {
                if (current[i, j] == '\0')
                {
                    current[i, j] = Rnd();
                }
            }
        }
        return current;
    }

    /// <summary>
    /// X varies fastest: for length 3, point (2, 1) sits at index 2 + 1 * 3 = 5.
    /// </summary>
    private Point[] AllPoints(int length)
    {
        var points = new Point[(int)Math.Pow(length, 2)];
        for (var i = 0; i < length; i++)
        {
            for (var j = 0; j < length; j++)
            {
                points[i + (j * length)] = new Point(i, j);
            }
        }
        return points;
    }

    /// <summary>
    /// Steps the position after each letter. E adds 1 to X and W subtracts 1; N subtracts 1 from Y
    /// and S adds 1; the diagonals combine both. C instead takes a random orthogonal step that
    /// avoids cells this word already used. Nothing here checks bounds, so positions can leave the
    /// grid and callers reject them.
    /// </summary>
    private Letter[] Construct(Point p, Direction dir, string word, int length)
    {
        var letterMatrix = new Letter[word.Length];
        var currentPoint = p;
        for (var i = 0; i < word.Length; i++)
        {
            letterMatrix[i] = new Letter(word[i], currentPoint);

                if (dir != Direction.C)
                {
                    switch (dir)
                    {
                        case (Direction.E):
                            ++currentPoint.X;
                            break;
                        case (Direction.N):
                            --currentPoint.Y;
                            break;
                        case (Direction.Ne):
                            --currentPoint.Y;
                            ++currentPoint.X;
                            break;
                        case (Direction.Nw):
                            --currentPoint.Y;
                            --currentPoint.X;
                            break;
                        case (Direction.S):
                            ++currentPoint.Y;
                            break;
                        case (Direction.Se):
                            ++currentPoint.Y;
                            ++currentPoint.X;
                            break;
                        case (Direction.Sw):
                            ++currentPoint.Y;
                            --currentPoint.X;
                            break;
                        case (Direction.W):
                            --currentPoint.X;
                            break;
                    }
                }
                else
                {
                    var num = 0;
                    var nextX = 0;
                    var nextY = 0;
                    var used = false;
                    var tried = 0;
                    do
                    {
                        // Redraws until a step lands on a cell not yet used by this word, or until
                        // all four neighbours have been drawn and all are taken.
                        num = UnityEngine.Random.Range(0, 4);
                        // Each draw sets its bit; draws 0, 2, 2, 3, 1 give tried values 1, 5, 5,
                        // 13, 15, and 15 means all four were tried.
                        tried |= 1 << num;
                        used = false;
                        switch (num)
                        {
                            case 0:
                                nextX = currentPoint.X + 1;
                                nextY = currentPoint.Y;
                                break;
                            case 1:
                                nextX = currentPoint.X;
                                nextY = currentPoint.Y + 1;
                                break;
                            case 2:
                                nextX = currentPoint.X - 1;
                                nextY = currentPoint.Y;
                                break;
                            case 3:
                                nextX = currentPoint.X;
                                nextY = currentPoint.Y - 1;
                                break;
                            }
                        // Only earlier letters of this word count; NextFixedDir checks other
                        // words' cells.
                        for (var j = i - 1; j >= 0; --j)
                        {
                            if ((letterMatrix[j].X == nextX) && (letterMatrix[j].Y == nextY))
                            {
                                used = true;
                                break;
                            }
                        }
                    } while (used && tried != 15);
                    // Boxed in: the next step goes off the grid, so the caller rejects this path.
                    if (used)
                        nextX = -1;
                    currentPoint.X = nextX;
                    currentPoint.Y = nextY;
                }
                
            }
        return letterMatrix;
    }
    
    private char Rnd()
    {
        return myChars[UnityEngine.Random.Range(0, myChars.Length)][0];
    }
}
