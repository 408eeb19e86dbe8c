/*
 * Pushes the object toward the player at 15 units/s while it is within 70 units in the play state,
 * otherwise stops its z motion, and sways it about z while it moves faster than 5.
 */
using UnityEngine;

public class Varil2Control : MonoBehaviour {
		
		private Transform trans;
		private float rotVal = 0f;
		
		// Use this for initialization
		private void Awake() {
				trans = this.transform;
		}
		
		// Use this for initialization
		private void Start () {
		}
		
		// Update is called once per frame
		private void FixedUpdate() {		
				if (GameLogic.CURRENT_GAME_STATE == 0 && trans.position.z - TombikController.currentPos.z < 70) {
						rigidbody.velocity = new Vector3 (rigidbody.velocity.x, rigidbody.velocity.y, -15f);
				} else {
						rigidbody.velocity = new Vector3 (rigidbody.velocity.x, rigidbody.velocity.y, 0f);
				}
		}
		
		private void Update() {
				rotVal += Time.deltaTime;
				
				if (Mathf.Abs(rigidbody.velocity.z) > 5f) {
						// Sway follows sin(8t) scaled by 0.15 and frame time.
						trans.RotateAround(Vector3.forward, (Mathf.Sin(rotVal * 8)) * 0.15f * Time.deltaTime);
				}
		}
		
}  
