/*
 * Stats asset that Enemy copies into its health, damage and speed.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Data", menuName = "ScriptableObjects/Enemy", order = 1)]
public class EnemyData : ScriptableObject {
    public int hp;
    public int damage;
    public float speed;
}
