/*
 * Maps layout values from a 480x800 reference to the current screen: getX and getY multiply by
 * width/480 and height/800, getNormX by the aspect ratio over a fixed constant; init also runs in
 * Awake.
 */
using UnityEngine;

public class ScreenScaler : MonoBehaviour {

	public static float guiRadio;

	private static float xCoef;
	private static float yCoef;
	
	private static float normXCoef;
	
	private void Awake() {
		init ();
	}
	
	public static void init() {
		guiRadio = (float)Screen.width / (float)Screen.height;
		
		xCoef = Screen.width / 480f;
		yCoef = Screen.height / 800f;
		
		normXCoef = guiRadio / 0.599374f;
	}
	
	public static float getX(float val) {
		return val*xCoef;
	}
	
	public static float getY(float val) {
		return val*yCoef;
	}
	
	public static float getNormX(float val) {
		return val*normXCoef;
	}
}
