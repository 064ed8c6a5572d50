/*
 * Reads raw axis input each frame and moves the Rigidbody2D in FixedUpdate at PlayerSpeed units
 * per second, turning the sprite toward horizontal input.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

[RequireComponent(typeof(Rigidbody2D))]

public class Player_Controller : MonoBehaviour{
    [SerializeField]
    private float PlayerSpeed = 2f;
    private Vector2 HVInput;

    private Rigidbody2D rigidbody2d;

    // Use this for initialization
    void Awake(){
        rigidbody2d = GetComponent<Rigidbody2D>();
    }

    // Update is called once per frame
    void Update(){
        float x = Input.GetAxisRaw("Horizontal");
        float y = Input.GetAxisRaw("Vertical");

        // Normalizing keeps diagonal speed equal to straight speed: input (1, 1) becomes about
        // (0.71, 0.71), length 1.
        HVInput = new Vector2(x, y).normalized;
    }

    private void FixedUpdate(){
        rigidbody2d.MovePosition(rigidbody2d.position + HVInput * PlayerSpeed * Time.fixedDeltaTime);
        CheckForFlipping();
    }

    void CheckForFlipping(){
        bool facingRight = Input.GetAxisRaw("Horizontal") > 0;

        // With zero horizontal input neither branch runs, so the last facing stays.
        if(Input.GetAxisRaw("Horizontal") < 0){
            transform.localScale = new Vector3(-0.76f, transform.localScale.y);
        }

        if(facingRight){
            transform.localScale = new Vector3(0.76f, transform.localScale.y);
        }
    }
}
