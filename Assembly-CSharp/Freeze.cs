using UnityEngine;

/// <summary>
/// The freezing effect: holds an enemy for a while, then removes itself.
/// </summary>
public class Freeze : MonoBehaviour {

	EnemyAI target;

	public void FreezeEnemy (EnemyAI enemy, float duration) {
		target = enemy;
		target.frozen = true;
		Invoke("Unfreeze", duration);
	}

	void Unfreeze () {
		target.frozen = false;
		Destroy(gameObject);
	}
}
