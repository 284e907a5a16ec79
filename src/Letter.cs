/*
 * Holds one character and the grid cell it occupies, copied from a Point.
 */
using UnityEngine;

public class Letter {

	public Letter(char letter, Point p) {
		_Letter = letter;
		X = p.X;
		Y = p.Y;
	}

	public int X {
		get;
		set;
	}

	public int Y {
		get;
		set;
	}

	public char _Letter {
		get;
		set;
	}
}
