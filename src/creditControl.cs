/*
 * Pulls a credit toward TombikController.currentPos plus 0.5 in z once zipzip or magnet pickup
 * brings it in range. Once isFollowCharacter is set, it stays set. During head start, a credit
 * above y = 2 in the player's lane is counted when the player passes it, and it is then hidden.
 */
using UnityEngine;

public class creditControl : MonoBehaviour
{
    private Vector3 offset = new Vector3(0f, 0f, 0.5f);
    private bool isFollowCharacter;
    private float followVal;
    private Transform trans;
    private bool isEmit;

    private void Awake()
    {
        trans = transform;
    }

    private void Start()
    {
        isEmit = false;
    }

    private void Update()
    {
        followCharacter();
    }

    private void followCharacter()
    {
        float basePull = 10f + TombikController.forwardCoef;
        if (TombikController.isZipzip || TombikController.isMagnetic)
        {
            // Zipzip catches only credits below the player, within 0.1 of its x and less than 10
            // ahead; magnet catches anything less than 15 ahead.
            if (TombikController.isZipzip && TombikController.currentPos.y > trans.position.y && Mathf.Abs(TombikController.currentPos.x - trans.position.x) < 0.1f && trans.position.z - TombikController.currentPos.z < 10f)
            {
                isFollowCharacter = true;
            }
            if (TombikController.isMagnetic && trans.position.z - TombikController.currentPos.z < 15f)
            {
                isFollowCharacter = true;
            }
            if (isFollowCharacter)
            {
                // Closer credits get a larger lerp factor. For example, with forwardCoef 0 and a
                // credit 4 ahead in the same lane: (10 − 8 + 0) × 0.75 × 1/60 ≈ 0.025 per frame.
                float zPull = (trans.position.z - TombikController.currentPos.z) * -2f;
                float xPull = (trans.position.x - TombikController.currentPos.x) * 2f;
                followVal = (basePull + zPull + xPull) * 0.75f * Time.deltaTime;
                trans.position = Vector3.Lerp(trans.position, TombikController.currentPos + offset, followVal);
            }
        }
        // The credit is awarded once the player is more than 0.1 past it; isEmit stops it from
        // being counted twice, and isX2 doubles the award.
        if (TombikController.isHeadStart && !isEmit && trans.position.y > 2f && Mathf.Abs(TombikController.currentPos.x - trans.position.x) < 0.1f && TombikController.currentPos.z - trans.position.z > 0.1f)
        {
            GameLogic.currentCredit++;
            if (TombikController.isX2)
            {
                GameLogic.currentCredit++;
            }
            gameObject.SetActive(false);
            isEmit = true;
        }
    }
}
