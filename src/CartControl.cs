/*
 * Rolls a cart toward the player along -z while it is within 70 units in the play state, and sways
 * it while it moves fast. When a barrier-tagged object is detected ten units behind the cart, the
 * cart brakes to a stop.
 */
using System;
using UnityEngine;

public class CartControl : MonoBehaviour {
		
		private Transform trans;

		private float rotVal = 0f;
		
		private bool isMove = true;
		private float moveVal = 15f;
		
		private void Awake() {
		       trans = this.transform;
		}
		
		// Use this for initialization
		private void Start () {
		
		}
		
		// Update is called once per frame
		private void FixedUpdate () {
				Debug.DrawRay (trans.position + Vector3.back * 10 + Vector3.up * 4, Vector3.down * 1.5f, Color.red);
				// The 1.5 length only scales the debug line; this Raycast overload has no distance
				// limit.
				Ray ray = new Ray(trans.position + Vector3.back * 10 + Vector3.up * 4, Vector3.down * 1.5f);
				RaycastHit hit;
			
				if (Physics.Raycast(ray, out hit)) {
						if (hit.transform.tag.Equals("barrier")) {
								isMove = false;
						}
				}

				if (!isMove && moveVal > 0) {
						// Braking at 50 units/s² takes the speed from 15 to 0 in about 0.3
						// seconds.
						moveVal -= 50 * Time.fixedDeltaTime;
					
						if (Mathf.Abs(moveVal) < 0.1f) {
								moveVal = 0;
						}
				}

				// Outside the play state, or farther than 70 ahead of the player, the cart holds
				// still along z.
				if (GameLogic.CURRENT_GAME_STATE == 0 && trans.position.z - TombikController.currentPos.z < 70) {
						rigidbody.velocity = new Vector3 (rigidbody.velocity.x, rigidbody.velocity.y, -moveVal);
				} else {
						rigidbody.velocity = new Vector3 (rigidbody.velocity.x, rigidbody.velocity.y, 0f);
				}
		}
		
		private void Update () {
				rotVal += Time.deltaTime;
			
				if (Mathf.Abs(rigidbody.velocity.z) > 5f) {
						trans.RotateAroundLocal(Vector3.forward, (Mathf.Sin(rotVal * 18)) * 0.3f * Time.deltaTime);
				}
		}
}
