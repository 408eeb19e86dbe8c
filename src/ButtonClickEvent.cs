/*
 * Turns a touch or mouse press that lands on a GUITexture into a single click with a short
 * squash-and-brighten effect. A press sets isTouched, and while it is set touchState runs
 * vibrationVal from 1 down to 0 over about a tenth of a second. getIsClicked returns true only
 * after that countdown ends and then clears the press, so each press yields one click.
 */
using UnityEngine;

public class ButtonClickEvent : MonoBehaviour
{
    private bool isTouched;
    public GUITexture button;
    public Color buttonBaseColor;
    private Vector3 baseScale;
    public float buttonAnimSize = 0.25f;
    private float vibrationVal = 1f;

    private void Start()
    {
        buttonBaseColor = button.color;
        baseScale = transform.localScale;
    }

    private void Update()
    {
        // Only a touch that begins on the button counts, so dragging a finger onto it does
        // nothing.
        if (Input.touchCount > 0 && Input.touches[0].phase == TouchPhase.Began && button.HitTest(Input.touches[0].position))
        {
            isTouched = true;
        }
        if (button.HitTest(Input.mousePosition) && Input.GetMouseButtonDown(0))
        {
            isTouched = true;
        }
        if (isTouched)
        {
            touchState();
        }
        else
        {
            UpState();
            vibrationVal = 1f;
        }
    }

    private void touchState()
    {
        if (vibrationVal > 0f)
        {
            vibrationVal -= Time.deltaTime * 10f;
        }
        // Below 0.1 the value snaps to 0, and sin(0) puts the scale back at its base, which is
        // what lets getIsClicked fire.
        if (vibrationVal <= 0.1f)
        {
            vibrationVal = 0f;
        }
        // For example, vibrationVal 0.5 with a size of 0.25 gives a squash of about 0.12 and
        // scales the color by about 2.2.
        float squash = Mathf.Sin(vibrationVal) * buttonAnimSize;
        transform.localScale = new Vector3(baseScale.x, baseScale.y + squash, baseScale.z);
        button.color = buttonBaseColor * (squash * 10f + 1f);
    }

    private void UpState()
    {
        button.color = buttonBaseColor;
        transform.localScale = baseScale;
    }

    public bool getIsClicked()
    {
        // Polled every frame by the owning menu; it returns false while the animation is still
        // running.
        if (vibrationVal > 0f || !isTouched)
        {
            return false;
        }
        isTouched = false;
        vibrationVal = 1f;
        button.color = buttonBaseColor;
        return true;
    }
}
