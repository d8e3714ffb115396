/*
 * A MonoBehaviour whose Start and Update are both empty.
 */
using UnityEngine;
using Fancy.Ads;

namespace CandyWar {
public class ScoreBoard : MonoBehaviour {
	void Start () {					
	}

	void Update () {
	}
}
}
