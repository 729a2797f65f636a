using System;
using UnityEngine;

[Serializable]
public class BaconMonoBehaviour : MonoBehaviour
{
	// The frame's time.
	public float dt => Time.deltaTime;
}
