/*
 * Drives two shader vectors on every material in Mats: _QOffset, an offset set in Start, and
 * _ExColor, a grey tint. The tint eases down to 0.65 while TombikController.isStorm is set and
 * flashes to 2 for lightning. controlPosition glides _QOffset toward a new random target every 4
 * to 8 seconds.
 */
using System;
using UnityEngine;

public class CurvedControls : MonoBehaviour
{
    private Vector2 Offset;
    private Vector2 newOffset;
    public Material[] Mats;
    public float changeInterval = 10f;
    private float stormVal = 1f;
    private bool isThunder;
    private float thunderVal;
    /// <summary>
    /// Toggled after every flash, so flashes come in pairs: a random wait, then a second flash only
    /// 0.05 s after the first one ends.
    /// </summary>
    private bool isShort;
    private float posTimeOut = 4f;
    private float posTimeCount;
    private bool changePos;

    private void Start()
    {
        posTimeOut = UnityEngine.Random.Range(4f, 8f);
        Offset = new Vector2(10f, -10f);
        foreach (Material material in Mats)
        {
            // Null entries in Mats are skipped here and in both setters.
            if (material)
            {
                material.SetVector("_QOffset", Offset);
                material.SetVector("_ExColor", new Vector4(1f, 1f, 1f, 1f));
            }
        }
    }

    private void Update()
    {
        controlStorm();
    }

    private void controlPosition()
    {
        posTimeCount += Time.deltaTime;
        if (posTimeCount > posTimeOut)
        {
            posTimeCount = 0f;
            posTimeOut = UnityEngine.Random.Range(4f, 8f);
            newOffset = new Vector2(UnityEngine.Random.Range(-15f, 15f), UnityEngine.Random.Range(-10f, -14f));
            changePos = true;
        }
        if (changePos)
        {
            // Arrival is checked before the step, so changePos clears on the frame after the
            // offset gets within 0.1 on both axes.
            if (Mathf.Abs(Offset.x - newOffset.x) <= 0.1f && Mathf.Abs(Offset.y - newOffset.y) <= 0.1f)
            {
                changePos = false;
            }
            // Each frame covers a fraction 0.9 × deltaTime of the remaining distance, about 1.5%
            // at 60 fps.
            Offset = Vector2.Lerp(Offset, newOffset, 0.9f * Time.deltaTime);
            setPos(Offset);
        }
    }

    private void controlStorm()
    {
        float targetVal = 0f;
        if (TombikController.isStorm)
        {
            targetVal = 0.65f;
        }
        else
        {
            targetVal = 1f;
        }
        // For example, going from 1 toward 0.65 at 60 fps, one frame gives 1 − 0.35 × 0.05 =
        // 0.9825.
        stormVal = Mathf.Lerp(stormVal, targetVal, 3f * Time.deltaTime);
        // The eased tint is pushed only while it is more than 0.05 from its target. The last small
        // step is left to the thunder code, which sets the exact value, or to the storm's end below.
        if (Mathf.Abs(stormVal - targetVal) > 0.05f)
        {
            setColor(stormVal);
        }
        if (TombikController.isStorm)
        {
            if (!isThunder)
            {
                thunderVal += Time.deltaTime;
                // A new wait is drawn every frame and compared with the accumulated time, so a
                // flash comes at some point between 2 and 6 seconds.
                float thunderWait = UnityEngine.Random.Range(2f, 6f);
                if (isShort)
                {
                    thunderWait = 0.05f;
                }
                if (thunderVal > thunderWait)
                {
                    thunderVal = 0f;
                    isThunder = true;
                    // 2 pushes the tint above white, which is the flash itself.
                    setColor(2f);
                }
            }
            else
            {
                thunderVal += Time.deltaTime;
                if (thunderVal > 0.05f)
                {
                    isThunder = false;
                    thunderVal = 0f;
                    isShort = !isShort;
                    // This snaps back to the exact storm tint of 0.65.
                    setColor(targetVal);
                }
            }
        }
        else
        {
            thunderVal = 0f;
            // If the storm ends in the middle of a flash, or once the eased tint is within 0.05 of
            // full brightness, the tint is restored to full brightness at once.
            if (isThunder || Mathf.Abs(stormVal - targetVal) <= 0.05f)
            {
                isThunder = false;
                setColor(1f);
            }
        }
    }

    private void setPos(Vector2 v)
    {
        foreach (Material material in Mats)
        {
            if (material)
            {
                material.SetVector("_QOffset", v);
            }
        }
    }

    private void setColor(float val)
    {
        foreach (Material material in Mats)
        {
            if (material)
            {
                material.SetVector("_ExColor", new Vector4(val, val, val, 1f));
            }
        }
    }
}
