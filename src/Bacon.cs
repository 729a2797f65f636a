using System;
using UnityEngine;

[Serializable]
public class Bacon
{
	// The game's own screen, which touch positions are scaled to.
	public static Rect screen = new Rect { width = 320, height = 480 };
}
