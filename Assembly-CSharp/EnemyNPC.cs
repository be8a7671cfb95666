using UnityEngine;

/// <summary>
/// Marks an enemy; its Brain child points its AI tree at it.
/// </summary>
public class EnemyNPC : MonoBehaviour {
}
