/*
 * Every frame shows a shrinking bar for each active power-up and hides the inactive ones. Active
 * bars stack upward from y = -0.4654202 in steps of 0.07, in the order magnetic, x2, zipzip, head
 * start, storm. If only magnetic and zipzip are active, zipzip sits one step up at about -0.395.
 * Each bar's duration is the base timeout plus twice the matching GameData upgrade value, and the
 * elapsed count comes from TombikController.
 */
using UnityEngine;

public class ProcessControl : MonoBehaviour {
	
	public Transform zipzipProc;
	public Transform x2Proc;
	public Transform magneticProc;
	public Transform headStartProc;
	public Transform stormProc;
	
	public GameObject zipzip;
	public GameObject x2;
	public GameObject magnetic;
	public GameObject headStart;
	public GameObject storm;
	
	/// <summary>
	/// The resting x shared by all bars, taken from whichever bar procCalc receives first.
	/// </summary>
	private float pBarxPos;
	
	private float pBarSize = 0.27f;
	
	private bool isFirst = true;
	
	// Use this for initialization
	void Start () {
		ScreenScaler.init();
	}
	
	// Update is called once per frame
	void Update () {
		float specialOffset = 0.07f;
		int specialCount = 0;
		if(TombikController.isMagnetic)
		{
			if(!magnetic.activeSelf)
				magnetic.SetActive(true);
			
			magnetic.transform.localPosition = new Vector3(magnetic.transform.localPosition.x,-0.4654202f,0f);
			procCalc(magneticProc,TombikController.magneticTimeout + GameData.UpdateValMagnet*2,TombikController.magneticTimeCount);
			specialCount++;
		}else
		{
			if(magnetic.activeSelf)
				magnetic.SetActive(false);
		}
		
		if(TombikController.isX2)
		{
			if(!x2.activeSelf)
				x2.SetActive(true);
			
			x2.transform.localPosition = new Vector3(x2.transform.localPosition.x,-0.4654202f + specialOffset*specialCount,0f);
			procCalc(x2Proc,TombikController.x2Timeout + GameData.UpdateValX2*2,TombikController.x2TimeCount);
			specialCount++;
		}else
		{
			if(x2.activeSelf)
				x2.SetActive(false);
		}
		
		if(TombikController.isZipzip)
		{
			if(!zipzip.activeSelf)
				zipzip.SetActive(true);
			
			zipzip.transform.localPosition = new Vector3(zipzip.transform.localPosition.x,-0.4654202f + specialOffset*specialCount,0f);
			procCalc(zipzipProc,TombikController.zipzipTimeout + GameData.UpdateValZipzip*2,TombikController.zipzipTimeCount);
			specialCount++;
		} else
		{
			if(zipzip.activeSelf)
				zipzip.SetActive(false);
		}
		
		if(TombikController.isHeadStart)
		{
			if(!headStart.activeSelf)
				headStart.SetActive(true);
			
			headStart.transform.localPosition = new Vector3(headStart.transform.localPosition.x,-0.4654202f + specialOffset*specialCount,0f);
			procCalc(headStartProc,TombikController.headStartTimeout + GameData.UpdateValHeadStart*2,TombikController.headStartTimeCount);
			specialCount++;
		} else
		{
			if(headStart.activeSelf)
				headStart.SetActive(false);
		}
		
		if(TombikController.isStorm)
		{
			if(!storm.activeSelf)
				storm.SetActive(true);
			
			storm.transform.localPosition = new Vector3(storm.transform.localPosition.x,-0.4654202f + specialOffset*specialCount,0f);
			procCalc(stormProc,TombikController.stormTimeout + GameData.UpdateValStorm*2,TombikController.stormTimeCount);
			specialCount++;
		} else
		{
			if(storm.activeSelf)
				storm.SetActive(false);
		}
	}
	
	/// <summary>
	/// Shrinks a bar from pBarSize to 0 as count goes from 0 to duration, e.g. halfway leaves 0.135.
	/// Shifting left by half the lost width keeps its right edge fixed.
	/// </summary>
	private void procCalc(Transform trans,float duration, float count)
	{
		// Captured only once, so every bar is anchored at the first bar's starting x.
		if(isFirst)
		{
			isFirst = false;
			pBarxPos = trans.localPosition.x;
		}
		
		// The width lost is proportional to elapsed time. With duration 10 and count 2.5, 0.0675
		// is removed, leaving 0.2025 and moving the bar 0.03375 left.
		float newFactor = pBarSize / duration * count;
		
		trans.localScale = new Vector3(pBarSize-newFactor,trans.localScale.y,trans.localScale.z);
		trans.localPosition = new Vector3(pBarxPos-(newFactor/2),trans.localPosition.y,trans.localPosition.z);					
	}
}
