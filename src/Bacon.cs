using System;
using UnityEngine;

[Serializable]
public class Bacon
{
	// The game's own screen, which touch positions are scaled to.
	public static Rect screen = new Rect(0, 0, 320, 480);
}
