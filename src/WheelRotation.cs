/*
 * Spins the object about its local left axis at a constant rate scaled by frame time.
 */
using UnityEngine;

public class WheelRotation : MonoBehaviour {

		private Transform trans;

		private void Awake() {
				trans = this.transform;
		}

		private void Start () {	
		}

		private void Update () {
				trans.RotateAroundLocal (Vector3.left, 10 * Time.deltaTime);
		}
}
