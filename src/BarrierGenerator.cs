/*
 * Spawns rows of obstacles, credit boxes and power-ups ahead of the camera across three lanes at x
 * = -2, 0 and 2. In the play state, Update keeps the generator a margin in front of the camera and
 * calls generateBarrier, which builds a row only after the generator has moved past the required
 * spacing since the last row. A downward raycast finds the ground piece under the generator, and
 * that piece's name picks the prefab table and the lanes that may hold barriers or credits. Within
 * a row the first creditInterval lanes get barriers and the rest go to generateCredit. xAxis,
 * lineFill, istifLine and creditAvailLines carry state between rows and between these methods.
 */
using System;
using UnityEngine;

public class BarrierGenerator : MonoBehaviour {
		public GameObject[] barrierPrefabsPlace1;
		public GameObject[] barrierPrefabsPlace2;
		public GameObject[] barrierPrefabsPlace2v2;
		public GameObject[] barrierPrefabsPlace3;
		public GameObject[] barrierPrefabsPlace4;
		public GameObject[] barrierPrefabsPlace5;
		public GameObject creditBox5small;

		public GameObject zipzip;
		public GameObject magnetic;
		public GameObject x2;
		public GameObject health;
		public GameObject headStart;

		/// <summary>
		/// Distance ahead of the camera at which rows are built. It grows by one per frame up to
		/// 150 in states 0, 7 and 9, and is reset to 15 in state 3 and 40 in state 4.
		/// </summary>
		public static float marginVal = 25f;
		public float interval = 15;
		private string placeName = string.Empty;
		private string oldPlaceName = string.Empty;
		/// <summary>
		/// Per-lane permission for credits, indexed by xAxis + 1 (0 left, 1 centre, 2 right). Each
		/// ground-piece branch sets it, and generateCredit reads the entry for the current lane.
		/// </summary>
		private bool[] creditAvailLines = new bool[] {
				true,  //left
				true,  //center
				true   //right
		};

		private Transform cam;
		/// <summary>
		/// Extra row spacing taken from the player's speed above base speed. It applies to the
		/// spacing of the row after the one that set it.
		/// </summary>
		private float exInterval = 0f;

		/// <summary>
		/// Seconds of play counted toward the next power-up attempt. generateCredit resets it to 0
		/// once it reaches 10.
		/// </summary>
		private float bonusTimeCount = 0;
		/// <summary>
		/// Generator z at which the last row was built.
		/// </summary>
		private float lastPosZ = 0.0f;

		/// <summary>
		/// Barriers placed per lane since the last reset, read by getLineForMovableBarrier to find
		/// an empty lane while another is crowded.
		/// </summary>
		private float[] lineFill;
		/// <summary>
		/// Per-lane flag set when the special prefab index is chosen. The next row that picks that
		/// lane places nothing there once and clears the flag.
		/// </summary>
		private bool[] istifLine;

		/// <summary>
		/// Rows still to skip after the ground piece changes. It is set to 2 for bridge pieces and
		/// 1 otherwise, then counted down by one per row. A bridge therefore gets no barriers on
		/// its first two rows, other pieces on their first row.
		/// </summary>
		private int placeChangeInterval = 0;
		/// <summary>
		/// Rows left that get extra spacing. It is set to 3 every 20 seconds, and
		/// SinCreditGenerator also reads it.
		/// </summary>
		public static int wideAreaCount = 0;
		private float wideAreaTimeout = 0f;

		/// <summary>
		/// Current lane, -1, 0 or 1; world x is 2 * xAxis.
		/// </summary>
		private int xAxis = 0;

		/// <summary>
		/// Copies of the player's head-start flag that end early. isHeadStart ends once the
		/// head-start time passes timeout + 2 × UpdateValHeadStart, and isHeadStartForCredit ends
		/// at 70% of that.
		/// </summary>
		private bool isHeadStart;
		private bool isHeadStartForCredit;

		// Use this for initialization
		private void Start () {
				// Requires an object named exactly "Main Camera"; otherwise the transform access
				// fails.
				cam = GameObject.Find ("Main Camera").transform;
				lastPosZ = this.transform.position.z;

				// One slot per lane.
				lineFill = new float[3];
				istifLine = new bool[3];
		}
	
		// Update is called once per frame
		private void Update () {
				if (GameLogic.CURRENT_GAME_STATE == 0 || GameLogic.CURRENT_GAME_STATE == 7 || GameLogic.CURRENT_GAME_STATE == 9) {
						if (!GameData.isHelpFinished) {
								// While help is unfinished the margin is pinned here each frame,
								// so after the increment below it stays at 41.
								marginVal = 40f;
						}
						if (marginVal < 150) {
								marginVal++;
						}
						if (GameLogic.CURRENT_GAME_STATE == 0 && GameData.isHelpFinished) {
								wideAreaTimeout += Time.deltaTime;
								bonusTimeCount += Time.deltaTime;

								// Every 20 seconds of play, the next three rows get extra spacing.
								if (wideAreaTimeout >= 20) {
										wideAreaCount = 3;
										wideAreaTimeout = 0f;
								}

								// x is fixed at 0 so the raycast always probes the centre of the
								// track.
								this.transform.position = new Vector3 (0f, this.transform.position.y, cam.position.z + marginVal);
								generateBarrier ();
						}
				} else if (GameLogic.CURRENT_GAME_STATE == 3) {
						marginVal = 15f;
				} else if (GameLogic.CURRENT_GAME_STATE == 4) {
						marginVal = 40f;
				}
		}

		private void generateBarrier () {
				isHeadStart = TombikController.isHeadStart;
				isHeadStartForCredit = TombikController.isHeadStart;

				// Example: if timeout + 2 × UpdateValHeadStart is 20, head-start spacing stops
				// after 20 and head-start credits stop after 14.
				if (TombikController.headStartTimeCount > (TombikController.headStartTimeout + GameData.UpdateValHeadStart * 2)) {
						isHeadStart = false;
				}
				if (TombikController.headStartTimeCount > (TombikController.headStartTimeout + GameData.UpdateValHeadStart * 2) * 0.7f) {
						isHeadStartForCredit = false;
				}

				float headStartSpacing = 0f;
				if (isHeadStart) {
						headStartSpacing = 30f;
				}
			
				// Example: interval 15 with a head start gives 45 units between rows.
				float distanceBetweenBarriers = interval + exInterval + headStartSpacing;

				// A row is built only once the generator has moved far enough. If it has moved
				// backward instead, the branch at the end re-anchors lastPosZ.
				if (this.transform.position.z - this.lastPosZ > distanceBetweenBarriers && GameLogic.CURRENT_GAME_STATE == 0) {
						if (wideAreaCount > 0) {
								exInterval = Mathf.Max (0, (TombikController.forwardCoef - TombikController.baseForwardCoef) * 1);
								wideAreaCount--;
						} else {
								exInterval = 0f;
						}

						// The ray starts one unit above the generator. If it hits nothing,
						// lastPosZ is unchanged and the row is retried next frame.
						Ray ray = new Ray(this.transform.position + Vector3.up, Vector3.down);
						RaycastHit hit;

						if (Physics.Raycast(ray, out hit)) {
								lastPosZ = this.transform.position.z;
								// Integer Range excludes its maximum, so a row has 1 or 2 barrier
								// lanes and the rest of the three lanes get credits.
								int creditInterval = UnityEngine.Random.Range(1, 3);
								int lineCount = 3;

								// During a head start a row is a single credit slot with every
								// lane allowed.
								if (isHeadStart) {
										creditInterval = 0;
										lineCount = 1;
										creditAvailLines[0] = true;
										creditAvailLines[1] = true;
										creditAvailLines[2] = true;
								}

								// newXAxis is -1, 0 or 1. In the head-start credit period a jump
								// between the two outer lanes is replaced by the centre lane.
								int newXAxis = UnityEngine.Random.Range(0, 3) - 1;
								if (Mathf.Abs(newXAxis - xAxis) > 1 && isHeadStartForCredit) {
										xAxis = 0;
								} else {
										xAxis = newXAxis;
								}

								int blockCount = 0;
								// Ground pieces are matched by exact name. An unknown name places
								// no barrier, but lineFill and the lane still advance.
								placeName = hit.transform.name;

								if (!placeName.Equals(oldPlaceName)) {
										if (placeName.Equals("bridge") || placeName.Equals("bridgeLeft") || placeName.Equals("bridgeRight") || placeName.Equals("bridgeSeaLeft") || placeName.Equals("bridgeSeaRight")) {
												placeChangeInterval = 2;
										} else {
												placeChangeInterval = 1;
										}
										oldPlaceName = placeName;
								} else {
										placeChangeInterval = Mathf.Max(0, placeChangeInterval - 1);
								}

								// Lanes are visited from xAxis upward with wraparound; for
								// example, starting at 0 the order is 0, 1, -1.
								for (int i=0; i < lineCount; i++) {
										if (i < creditInterval) {
												// A returned lane resets lineFill, even in branches
												// that ignore the value.
												float lineXval = getLineForMovableBarrier();
												int placeInx;

												if (placeName.Equals("place1")) {
														creditAvailLines[0] = true;
														creditAvailLines[1] = true;
														creditAvailLines[2] = true;

														if (this.placeChangeInterval == 0) {
																// Past distance 500, when one lane is empty while
																// another holds more than 2, prefab 4 goes to the
																// empty lane instead of the current lane.
																if (lineXval > -2f && GameLogic.currentDistance > 500f) {
																		Instantiate(barrierPrefabsPlace1[4], new Vector3(2 * lineXval, 0, this.transform.position.z), Quaternion.identity);
																} else {
																		// Outside the empty-lane case, index 4 becomes 0.
																		// Indices 1 and 2 also become 0 once more than two
																		// are placed in a row.
																		placeInx = UnityEngine.Random.Range(0, barrierPrefabsPlace1.Length);
																		bool exit = false;
																		// Index 5 marks this lane so the next pick in it is
																		// skipped once; any other pick in a marked lane is
																		// dropped and the mark cleared.
																		if (placeInx == 5) {
																				istifLine[xAxis + 1] = true;
																		} else if (istifLine[xAxis + 1]) {
																				istifLine[xAxis + 1] = false;
																				exit = true;
																		}

																		if (!exit) {
																				if (placeInx == 1 || placeInx == 2) {
																						blockCount++;
																						if (blockCount > 2) { placeInx = 0; }
																				}
																				if (placeInx == 4) { placeInx = 0; }
																				Instantiate(barrierPrefabsPlace1[placeInx], new Vector3(2 * xAxis, 0, this.transform.position.z), Quaternion.identity);
																		}
																}
														}
												} else if (placeName.Equals("place1Left")) {
														creditAvailLines[0] = true;
														creditAvailLines[1] = true;
														// The right lane is absent on this piece, so
														// barriers are skipped in lane 1.
														creditAvailLines[2] = false;

														if (this.placeChangeInterval == 0) {
																if (lineXval > -2f && GameLogic.currentDistance > 500f) {
																		// Only lanes -1 and 0 take a barrier here.
																		if (lineXval < 1) {
																				Instantiate(barrierPrefabsPlace1[4], new Vector3(2 * lineXval, 0, this.transform.position.z), Quaternion.identity);
																		}
																} else {
																		placeInx = UnityEngine.Random.Range(0, barrierPrefabsPlace1.Length);
																		bool exit = false;
																		if (placeInx == 5) {
																				istifLine[xAxis + 1] = true;
																		} else if (istifLine[xAxis + 1]) {
																				istifLine[xAxis + 1] = false;
																				exit = true;
																		}

																		if (!exit) {
																				if (placeInx == 1 || placeInx == 2) {
																						blockCount++;
																						// Side pieces allow only one index-1 or index-2
																						// barrier per row.
																						if (blockCount > 1) { placeInx = 0; }
																				}
																				if (placeInx == 4) { placeInx = 0; }
																				if (xAxis < 1) {
																						Instantiate(barrierPrefabsPlace1[placeInx], new Vector3(2 * xAxis, 0, this.transform.position.z), Quaternion.identity);
																				}
																		}
																}
														}
												} else if (placeName.Equals("place1Right")) {
														creditAvailLines[0] = false;
														creditAvailLines[1] = true;
														// The left lane is absent on this piece, so barriers
														// are skipped in lane -1.
														creditAvailLines[2] = true;

														if (this.placeChangeInterval == 0) {
																if (lineXval > -2f && GameLogic.currentDistance > 500f) {
																		// Only lanes 0 and 1 take a barrier here.
																		if (lineXval > -1) {
																				Instantiate(barrierPrefabsPlace1[4], new Vector3(2 * lineXval, 0, this.transform.position.z), Quaternion.identity);
																		}
																} else {
																		placeInx = UnityEngine.Random.Range(0, barrierPrefabsPlace1.Length);
																		bool exit = false;
																		if (placeInx == 5) {
																				istifLine[xAxis + 1] = true;
																		} else if (istifLine[xAxis + 1]) {
																				istifLine[xAxis + 1] = false;
																				exit = true;
																		}

																		if (!exit) {
																				if (placeInx == 1 || placeInx == 2) {
																						blockCount++;
																						if (blockCount > 1) { placeInx = 0; }
																				}
																				if (placeInx == 4) { placeInx = 0; }
																				if (xAxis > -1) {
																						Instantiate(barrierPrefabsPlace1[placeInx], new Vector3(2 * xAxis, 0, this.transform.position.z), Quaternion.identity);
																				}
																		}
																}
														}
												} else if (placeName.Equals("place5")) {
														creditAvailLines[0] = true;
														creditAvailLines[1] = true;
														creditAvailLines[2] = true;

														if (this.placeChangeInterval == 0) {
																if (lineXval > -2f && GameLogic.currentDistance > 500f) {
																		Instantiate(barrierPrefabsPlace5[4], new Vector3(2 * lineXval, 0, this.transform.position.z), Quaternion.identity);
																} else {
																		placeInx = UnityEngine.Random.Range(0, barrierPrefabsPlace5.Length);
																		bool exit = false;
																		if (placeInx == 5) {
																				istifLine[xAxis + 1] = true;
																		} else if (istifLine[xAxis + 1]) {
																				istifLine[xAxis + 1] = false;
																				exit = true;
																		}

																		if (!exit) {
																				if (placeInx == 1 || placeInx == 2) {
																						blockCount++;
																						if (blockCount > 2) { placeInx = 0; }
																				}
																				if (placeInx == 4) { placeInx = 0; }
																				Instantiate(barrierPrefabsPlace5[placeInx], new Vector3(2 * xAxis, 0, this.transform.position.z), Quaternion.identity);
																		}
																}
														}
												} else if (placeName.Equals("place1v2")) {
														creditAvailLines[0] = true;
														// The centre lane is closed on this piece.
														creditAvailLines[1] = false;
														creditAvailLines[2] = true;

														if (this.placeChangeInterval == 0) {
																if (lineXval > -2f && GameLogic.currentDistance > 500f) {
																		if (lineXval != 0) {
																				Instantiate(barrierPrefabsPlace1[4], new Vector3(2 * lineXval, 0, this.transform.position.z), Quaternion.identity);
																		}
																} else {
																		placeInx = UnityEngine.Random.Range(0, barrierPrefabsPlace1.Length);
																		// Only indices other than 1, 2, 4 and 5 survive;
																		// those four become 0.
																		if (placeInx == 1 || placeInx == 2 || placeInx == 5 || placeInx == 4) {
																				placeInx = 0;
																		}
																		// Nothing is placed in the closed centre lane.
																		if (xAxis != 0) {
																				Instantiate(barrierPrefabsPlace1[placeInx], new Vector3(2 * xAxis, 0, this.transform.position.z), Quaternion.identity);
																		}
																}
														}
												} else if (placeName.Equals("bridge")) {
														// Credits are allowed only in the centre, but the
														// barrier goes to whichever lane xAxis holds.
														creditAvailLines[0] = false;
														creditAvailLines[1] = true;
														creditAvailLines[2] = false;

														placeInx = UnityEngine.Random.Range(0, barrierPrefabsPlace2.Length);
														if (this.placeChangeInterval == 0) { Instantiate(barrierPrefabsPlace2[placeInx], new Vector3(2 * xAxis, 0, this.transform.position.z), Quaternion.identity); }

												} else if (placeName.Equals("bridgeLeft") || placeName.Equals("bridgeSeaLeft")) {
														creditAvailLines[0] = true;
														creditAvailLines[1] = false;
														creditAvailLines[2] = false;

														placeInx = UnityEngine.Random.Range(0, barrierPrefabsPlace2v2.Length);
														// A barrier is placed only when the current lane is
														// the left one.
														if (this.placeChangeInterval == 0 && xAxis == -1) { Instantiate(barrierPrefabsPlace2v2[placeInx], new Vector3(2 * xAxis, 0, this.transform.position.z), Quaternion.identity); }

												} else if (placeName.Equals("bridgeRight") || placeName.Equals("bridgeSeaRight")) {
														creditAvailLines[0] = false;
														creditAvailLines[1] = false;
														creditAvailLines[2] = true;

														placeInx = UnityEngine.Random.Range(0, barrierPrefabsPlace2v2.Length);
														if (this.placeChangeInterval == 0 && xAxis == 1) { Instantiate(barrierPrefabsPlace2v2[placeInx], new Vector3(2 * xAxis, 0, this.transform.position.z), Quaternion.identity); }

												} else if (placeName.Equals("place3")) {
														creditAvailLines[0] = true;
														creditAvailLines[1] = true;
														creditAvailLines[2] = true;

														placeInx = UnityEngine.Random.Range(0, barrierPrefabsPlace3.Length);

														var exit = false;
														// On this piece index 2 plays the marking role that
														// index 5 has elsewhere.
														if (placeInx == 2) {
																istifLine[xAxis + 1] = true;
														} else if (istifLine[xAxis + 1]) {
																istifLine[xAxis + 1] = false;
																exit = true;
														}

														if (!exit && this.placeChangeInterval == 0) { Instantiate(barrierPrefabsPlace3[placeInx], new Vector3(2 * xAxis, 0, this.transform.position.z), Quaternion.identity); }

												} else if (placeName.Equals("place4")) {
														creditAvailLines[0] = true;
														creditAvailLines[1] = true;
														creditAvailLines[2] = true;

														if (this.placeChangeInterval == 0) {
																// When an empty lane was found, prefab 1 or 2 goes
																// there, with no distance threshold. Otherwise
																// prefab 0 is placed at most once per row.
																if (lineXval > -2f) {
																		placeInx = UnityEngine.Random.Range(1, 3);
																		Instantiate(barrierPrefabsPlace4[placeInx], new Vector3(2 * lineXval, 0, this.transform.position.z), Quaternion.identity);
																} else {
																		blockCount++;
																		if (blockCount < 2) {
																				Instantiate(barrierPrefabsPlace4[0], new Vector3(2 * xAxis, 0, this.transform.position.z), Quaternion.identity);
																		}
																}
														}
												}

												// The lane counts as filled even when nothing was
												// spawned.
												incLineFill(xAxis + 1);
										} else {
												generateCredit();
										}

										// Move to the next lane, wrapping 1 back to -1.
										xAxis++;
										if (xAxis >= 2) {
												xAxis = -1;
										}
								}
						}

				} else if (this.transform.position.z - this.lastPosZ < 0) {
						lastPosZ = this.transform.position.z;
				}
		}

		private void generateCredit() {
				// A credit needs its lane allowed, and either the piece has settled or the
				// head-start credit period is on.
				if (creditAvailLines[xAxis + 1] && (placeChangeInterval == 0 || isHeadStartForCredit)) {
			
						// Normally a 1 in 6 chance; during the head-start credit period a credit
						// is always placed.
						if ((UnityEngine.Random.Range(0, 6) == 0) || isHeadStartForCredit) {
								float yVal = 0f;
								// Head-start credits float at 8.5, or 2.5 while
								// TombikController.isInside is set.
								if (isHeadStart) {
										yVal = 8.5f;
										if(TombikController.isInside) {
												yVal = 2.5f;
										}
								}
								Instantiate (creditBox5small, new Vector3 (2 * xAxis, yVal, this.transform.position.z), Quaternion.identity);

						} else {
                
								// At most one power-up attempt per 10 seconds. The timer resets
								// even when the roll spawns nothing.
								if (!TombikController.isHeadStart && bonusTimeCount >= 10) {
										bonusTimeCount = 0;

										// Value 5 spawns nothing. Overall odds per attempt: zipzip
										// 1/12, magnetic 1/6 (Range(0, 1) always returns 0), x2
										// 1/18, health 1/60, headStart 1/120.
										int powerUp = UnityEngine.Random.Range(0, 6);

										switch (powerUp) {
				              				case 0:
												if (UnityEngine.Random.Range(0, 2) == 0) {
						                			ObjectPooling.Spawn(this.zipzip, new Vector3(2 * xAxis, 0, this.transform.position.z), Quaternion.identity);
												}
						                		break;

				              				case 1:
												if (UnityEngine.Random.Range(0, 1) == 0) {
						                			ObjectPooling.Spawn(this.magnetic, new Vector3(2 * xAxis, 0, this.transform.position.z), Quaternion.identity);
												}
						                break;

				              				case 2:
				                				if (UnityEngine.Random.Range(0, 3) == 0) {
						                			ObjectPooling.Spawn(this.x2, new Vector3(2 * xAxis, 0, this.transform.position.z), Quaternion.identity);
				                				}
				                break;
				
											case 3:
				                				if (UnityEngine.Random.Range(0, 10) == 0) {
						                			ObjectPooling.Spawn(this.health, new Vector3(2 * xAxis, 0, this.transform.position.z), Quaternion.identity);
				                				}
				                break;

						    				case 4:
						                		if (UnityEngine.Random.Range(0, 20) == 0) {
						                			ObjectPooling.Spawn(this.headStart, new Vector3(2 * xAxis, 0, this.transform.position.z), Quaternion.identity);
										        }
						                break;
		                				}
						        }
						}
				}
		}

		/// <summary>
		/// Returns the x lane (-1 to 1) of an empty lane when another lane holds more than 2, and
		/// clears all counts; otherwise it returns -2, meaning no lane.
		/// </summary>
		private float getLineForMovableBarrier() {
				bool isEmptyLineAvail = false;
				bool isOverFillAvail = false;
				float emptyLine = -2;

				for (int i=0; i < 3; i++) {
						// Later empty lanes overwrite earlier ones, so the rightmost empty lane
						// wins. Example: {3, 0, 1} returns 0 and resets; {0, 0, 2} returns -2.
						if (lineFill[i] == 0) {
								isEmptyLineAvail = true;
								emptyLine = i - 1;
						}

						if (lineFill[i] > 2) {
								isOverFillAvail = true;
						}
				}

				if (isEmptyLineAvail && isOverFillAvail) {
            lineFill[0] = 0;
            lineFill[1] = 0;
            lineFill[2] = 0;

						return emptyLine;
				}

				return -2;
		}

		/// <summary>
		/// Adds one to a lane's count, first clearing all counts once every lane holds at least
		/// one. Example: {1, 2, 1} becomes {0, 0, 0} and then the increment applies.
		/// </summary>
		private void incLineFill(int inx) {
				if (lineFill[0] > 0 && lineFill[1] > 0 && lineFill[2] > 0) {
						lineFill[0] = 0;
						lineFill[1] = 0;
						lineFill[2] = 0;
				}

				lineFill[inx]++;
		}
}
