/*
 * Deals 1 damage, once per entry, to any collider that enters this trigger, has a Health component
 * and is not tagged Player.
 */
using UnityEngine;

public class AttackRange : MonoBehaviour{

    private int damage = 1;

    private GameObject player;

    // Start is called before the first frame update
    void Start(){
        player = GameObject.FindGameObjectWithTag("Player");
    }

    void OnTriggerEnter2D(Collider2D collider){
        if(!collider.CompareTag("Player") && collider.GetComponent<Health>() != null){
            collider.GetComponent<Health>().Damage(damage);
        }
    }
}
