using UnityEngine;

/// <summary>
/// Wrath, the golem's ult: one blow of ult_valA percent of damage to each enemy in its radius.
/// </summary>
public class Pet_Golem : MonoBehaviour {

	public float radius;
	public LayerMask layerMask;

	public void StartWrath () {
		GameManager.instance.UltSuccess();

		PetStatus status = GetComponent<PetStatus>();
		float finDmg = status.damage * (status.ult_valA / 100f);
		foreach(Collider victim in Physics.OverlapSphere(transform.position, radius, layerMask)){
			if(victim.CompareTag("Enemy")){
				bool dead;
				victim.GetComponent<EnemyHealth>().TakeDamage(transform, finDmg, false, 0f, false, out dead);
			}
			if(victim.CompareTag("Chest")){
				victim.GetComponent<TreasureChest>().Open();
			}
		}

		CamShaker.instance.ShakeWithParam(1f, 0.3f);
	}
}
