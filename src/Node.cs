/*
 * Stores the last background and stroke colours for a node.
 */
using UnityEngine;

public class Node : MonoBehaviour
{
	public Color LastBackColour;
	public Color LastStrokeColour;
}
