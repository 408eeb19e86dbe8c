/*
 * Grabs the first barrier it touches, turning off that barrier's gravity and collider and its own
 * collider. Each later frame it pulls the barrier toward itself and spins it. With nothing caught
 * it deactivates once above 1.5. OnEnable clears the catch so a reused object starts empty.
 */
using System;
using UnityEngine;

public class StromFollow : MonoBehaviour {
		private GameObject catchedObj;
		private Transform catchedTrans;
		private Transform trans;
		private float rot = 0;
		private bool rotate = true;

		// Use this for initialization
		private void Start () {
				trans = this.transform;
		}
	
		private void OnEnable() {
				rot = 0;
				catchedObj = null;
				catchedTrans = null;

				this.collider.enabled = true;
		}
	
		// Update is called once per frame
		private void LateUpdate () {
				if (catchedObj) {
						// Moves the barrier a fraction, 5 × frame time, of the remaining gap each
						// frame.
						catchedTrans.position = Vector3.Lerp (catchedTrans.position, trans.position, 5 * Time.deltaTime);

						if (rotate) {
								// Spins about y at 300 degrees per second.
								rot = 300 * Time.deltaTime;
								catchedTrans.eulerAngles = new Vector3 (catchedTrans.eulerAngles.x, catchedTrans.eulerAngles.y + rot, catchedTrans.eulerAngles.z);
						}
				} else {
						if (this.transform.position.y > 1.5f) {
								this.gameObject.SetActive (false);
						}
				}
		}

		private void OnTriggerEnter(Collider other) {
				if (!catchedObj && other.tag.Equals ("barrier")) {
						// Barriers named "istif" are not caught.
						if (!other.name.Equals ("istif")) {
								catchedObj = other.gameObject;
								catchedTrans = catchedObj.transform;

								// Turning its own collider off keeps it to a single catch.
								this.collider.enabled = false;
				
								if (catchedObj.rigidbody) {
										catchedObj.rigidbody.useGravity = false;
								}

								catchedObj.collider.enabled = false;

								// A caught barrierRock follows without spinning.
								if (catchedObj.name.Equals ("barrierRock")) {
										rotate = false;
								}
						}
				}
		}
}
