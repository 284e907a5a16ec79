/*
 * Asset describing one level; Dirs holds nine flags by default.
 */
using UnityEngine;

public class LevelHolder : ScriptableObject {

	public int LevelNumber;
	public string PackageName;
	public int WordsCount;
	public bool Common;
	public int MaxSize;
	public string Theme;
	public bool[] Dirs = new bool[9];
}
