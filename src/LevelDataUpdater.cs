/*
 * Asset holding the array of level definition assets.
 */
using UnityEngine;

public class LevelDataUpdater : ScriptableObject {

	public LevelHolder[] Levels;
}
