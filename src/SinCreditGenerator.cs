/*
 * While wide-area rows are active, lays seven credits along z, centred on this object, with
 * heights shaped by a sine curve.
 */
using UnityEngine;

public class SinCreditGenerator : MonoBehaviour {
		
		public GameObject creditPrefab;
		
		// Use this for initialization
		private void Start () {
				if (BarrierGenerator.wideAreaCount > 0) {
						// Spacing stretches with speed above base. Example: an excess of 5 gives
						// 1.4, so credits are 2.1 apart.
						float wideable = 1 + (Mathf.Max(0, (TombikController.forwardCoef - TombikController.baseForwardCoef) * 0.08f));

						float angle = 1f;
						for(int index=0; index < 4; index++) {
								// Angles 1, 0.75, 0.5 and 0.25 give heights of about 1.68, 1.36,
								// 0.96 and 0.49, so credits drop toward the ends.
								float height = Mathf.Sin(angle) * 2;
								angle -= 0.25f;

								float zPosA = this.transform.position.z + (index*1.5f * wideable);
								float zPosB = this.transform.position.z - (index*1.5f * wideable);

								Instantiate (creditPrefab, new Vector3 (this.transform.position.x, height, zPosA), Quaternion.identity);
								// Index 0 is the centre credit and is placed only once, giving
								// seven credits in all.
								if(index > 0) {
										Instantiate (creditPrefab, new Vector3 (this.transform.position.x, height, zPosB), Quaternion.identity);
								}
						}
				}
		}
}
