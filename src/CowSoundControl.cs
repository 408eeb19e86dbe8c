/*
 * When the player comes within a random 10 to 15 units, plays the cow sound with a 1 in 3 chance,
 * and only once per object.
 */
using System;
using UnityEngine;

public class CowSoundControl : MonoBehaviour {
		public AudioSource cowSound;
		
		private int distance = 10;
		private bool isPlayed = false;
		
		// Use this for initialization
		private void Start () {
				distance = UnityEngine.Random.Range(10, 16);
		}
		
		// Update is called once per frame
		private void Update () {
				if (GameData.isSoundEnabled) {
						if (this.transform.position.z - TombikController.currentPos.z < distance && !isPlayed) {
								// The flag is set before the roll, so a failed roll still uses up
								// the single chance.
								isPlayed = true;
								int rand = UnityEngine.Random.Range(0, 3);
								if (rand == 0) {
										cowSound.Play();
								}
						}
				}
		}
}
