/*
 * Slides a menu's child transforms in when GameLogic.CURRENT_GAME_STATE equals MenuStateId, slides
 * them out when it doesn't, and deactivates the object once they are fully out. baseStart records
 * each child's starting local position and must run before baseUpdate. baseUpdate eases shiftVal
 * toward 0 on entry or toward 2 on exit, at 3 units per second, and then calls manageMenuItems.
 * manageMenuItems offsets each child from its recorded position along a direction picked by where
 * that position lies relative to 0.5. FriendsMenu calls both methods from its Start and Update.
 */
using System;
using UnityEngine;

public class BaseMenuControl : MonoBehaviour
{
    public int MenuStateId;
    public bool isAnimEnabled = true;
    private Transform[] transforms;
    private Vector3[] rootPositions;
    private float shiftVal = 2f;
    /// <summary>
    /// shiftVal as it was at the start of the current baseUpdate, so manageMenuItems can skip
    /// frames where nothing moved.
    /// </summary>
    private float oldShiftVal;
    /// <summary>
    /// Offset for children tagged EditorOnly: it is 0 only once the slide-in has fully finished and
    /// 2 otherwise, so those children jump into place instead of sliding.
    /// </summary>
    private float directShiftVal = 2f;
    private Vector3 vecLeftBottom;
    private Vector3 vecLeftTop;
    private Vector3 vecRightBottom;
    private Vector3 vecRightTop;
    private Vector3 vecMiddleBottom;
    private Vector3 vecMiddleTop;

    public void baseStart()
    {
        if (!isAnimEnabled)
        {
            // With animation off, transforms stays null and baseUpdate never reaches
            // manageMenuItems, so the menu just appears and hides.
            return;
        }
        vecLeftBottom = new Vector3(-1f, -1f, 0f);
        vecLeftTop = new Vector3(-1f, 1f, 0f);
        vecRightBottom = new Vector3(1f, -1f, 0f);
        vecRightTop = new Vector3(1f, 1f, 0f);
        vecMiddleBottom = new Vector3(0f, -1f, 0f);
        vecMiddleTop = new Vector3(0f, 1f, 0f);
        // Starting at 1 while oldShiftVal is still 0 makes the manageMenuItems call below apply
        // the offsets immediately.
        shiftVal = 1f;
        directShiftVal = 1f;
        // GetComponentsInChildren includes this object's own transform, so index 0 is offset along
        // with the children.
        transforms = gameObject.GetComponentsInChildren<Transform>();
        rootPositions = new Vector3[transforms.Length];
        for (int i = 0; i < rootPositions.Length; i++)
        {
            rootPositions[i] = new Vector3(transforms[i].localPosition.x, transforms[i].localPosition.y, transforms[i].localPosition.z);
        }
        manageMenuItems();
    }

    public void baseUpdate()
    {
        if (isAnimEnabled)
        {
            oldShiftVal = shiftVal;
            if (GameLogic.CURRENT_GAME_STATE == MenuStateId)
            {
                if (shiftVal > 0f)
                {
                    // Starting from 1, shiftVal reaches 0 after about a third of a second;
                    // starting from 2, after about two thirds.
                    shiftVal -= Time.smoothDeltaTime * 3f;
                }
                if (shiftVal < 0f)
                {
                    shiftVal = 0f;
                }
                if (shiftVal == 0f)
                {
                    directShiftVal = 0f;
                }
                else
                {
                    directShiftVal = 2f;
                }
            }
            else if (shiftVal < 2f)
            {
                shiftVal += Time.smoothDeltaTime * 3f;
                if (shiftVal > 2f)
                {
                    shiftVal = 2f;
                }
                directShiftVal = 2f;
            }
            else
            {
                // This is reached only once shiftVal has been clamped to exactly 2, so the object
                // hides on the frame after the slide-out ends.
                gameObject.SetActive(false);
            }
            manageMenuItems();
        }
        else if (GameLogic.CURRENT_GAME_STATE != MenuStateId)
        {
            gameObject.SetActive(false);
        }
    }

    private void manageMenuItems()
    {
        float centre = 0.5f;
        // If shiftVal did not move this frame, every position is already correct.
        if (shiftVal == oldShiftVal)
        {
            return;
        }
        float shift = 0f;
        for (int i = 0; i < transforms.Length; i++)
        {
            if (transforms[i].tag.Equals("noAnimGui"))
            {
                continue;
            }
            if (transforms[i].tag.Equals("EditorOnly"))
            {
                shift = directShiftVal;
            }
            else
            {
                shift = shiftVal;
            }
            Vector3 rootPosition = rootPositions[i];
            // These are exact float comparisons with 0.5, so only a child placed exactly on x =
            // 0.5 moves straight up or down. For example, a root at (0.5, 0.8) with shift 2 ends
            // up at (0.5, 2.8).
            if (rootPosition.x == centre && rootPosition.y > centre)
            {
                transforms[i].localPosition = rootPosition + vecMiddleTop * shift;
            }
            else if (rootPosition.x == centre && rootPosition.y < centre)
            {
                transforms[i].localPosition = rootPosition + vecMiddleBottom * shift;
            }
            else if (rootPosition.x > centre && rootPosition.y < centre)
            {
                transforms[i].localPosition = rootPosition + vecRightBottom * shift;
            }
            else if (rootPosition.x < centre && rootPosition.y < centre)
            {
                transforms[i].localPosition = rootPosition + vecLeftBottom * shift;
            }
            else if (rootPosition.x > centre && rootPosition.y > centre)
            {
                transforms[i].localPosition = rootPosition + vecRightTop * shift;
            }
            else if (rootPosition.x < centre && rootPosition.y > centre)
            {
                transforms[i].localPosition = rootPosition + vecLeftTop * shift;
            }
            else
            {
                // This is reached when y is exactly 0.5, whatever x is, and such a child slides
                // left.
                transforms[i].localPosition = rootPosition + Vector3.left * shift;
            }
        }
    }
}
