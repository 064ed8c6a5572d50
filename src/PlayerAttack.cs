using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// On each correct answer, turns on the first child as a hit area and spins it for attackTime
/// seconds.
/// </summary>
public class PlayerAttack : MonoBehaviour
{
    GameObject attackRange;

    private float attackTime = 0.25f;
    private bool attacking;

    private float timer;

    public float rotationSpeed = 1.0f; // Adjust the rotation speed as needed

    private SpriteRenderer attackRangeRenderer;
    private Quaternion defaultRotation;

    private bool isFacingLeft;

    void Start(){
        // Assumes child 0 is the attack area with a SpriteRenderer.
        attackRange = transform.GetChild(0).gameObject;
        attackRange.SetActive(false);

        // Store the SpriteRenderer and default rotation of the attack range
        attackRangeRenderer = attackRange.GetComponent<SpriteRenderer>();
        // Saved so each attack starts from the same angle.
        defaultRotation = attackRangeRenderer.transform.rotation;
    }

    // Update is called once per frame
    void Update(){
        if (attacking){
            timer += Time.deltaTime;
            // The area is turned off here, but the spin below still runs once this frame before
            // the next reset.
            if (timer > attackTime){
                timer = 0;
                attacking = false;
                attackRange.SetActive(attacking);

                // Reset the rotation of the attack range
                ResetAttackRange();
            }

            // Rotate the attack range while attacking
            RotateAttackRange();
        }
    }

    public void Attack(){
        // Calling again mid-attack does not reset the timer, so it ends on the first attack's
        // schedule.
        attacking = true;
        attackRange.SetActive(attacking);

        // Check the facing direction and store it in a variable
        isFacingLeft = transform.localScale.x < 0;
    }

    void RotateAttackRange(){
        if (attackRangeRenderer != null){
            // Adjust the rotation based on the player's facing direction
            float direction = isFacingLeft ? -rotationSpeed : rotationSpeed;
            // Rotate takes degrees, so the spin rate is rotationSpeed degrees per second.
            attackRangeRenderer.transform.Rotate(Vector3.back, direction * Time.deltaTime);
        }
    }

    void ResetAttackRange(){
        if (attackRangeRenderer != null){
            attackRangeRenderer.transform.rotation = defaultRotation;
        }
    }
}
