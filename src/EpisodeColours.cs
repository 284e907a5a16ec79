/*
 * Asset holding node background, stroke and font colours for normal, pressed and found states.
 */
using UnityEngine;

public class EpisodeColours : ScriptableObject {

	public Color NodeBack;
	public Color NodeStroke;
	public Color PressedNodeBack;
	public Color PressedNodeStroke;
	public Color FoundNodeBack;
	public Color FoundNodeStroke;
	public Color Font;
}
