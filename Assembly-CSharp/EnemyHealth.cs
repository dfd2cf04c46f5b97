using UnityEngine;

public class EnemyHealth : MonoBehaviour {

	public float health;

	/// <summary>
	/// Dead at 0 or less: the enemy's object goes inactive.
	/// </summary>
	public void TakeDamage (Transform source, float damage, bool critical, float stun, bool knockback, out bool dead) {
		health -= damage;
		dead = health <= 0f;
		if(dead){
			gameObject.SetActive(false);
		}
	}
}
