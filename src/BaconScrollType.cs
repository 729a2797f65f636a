/*
 * Names the axes along which scrolling is allowed, singly or together.
 */
using System;

[Serializable]
public enum BaconScrollType
{
	vertical,
	horizontal,
	both ,
}
