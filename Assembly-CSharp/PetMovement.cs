/*
 * Makes a pet follow the player during play and supplies the positioning helpers that the pet
 * skill scripts call around their attacks. Update lazily builds a follow point behind the player
 * and a look point ahead of it, walks the pet toward the follow point, and turns it to face
 * forward once it arrives. The skill scripts call DisableMove before an attack and EnableMove
 * afterwards. In between, they may teleport the pet or turn it toward the nearest Enemy or Chest
 * collider.
 */
using UnityEngine;

public class PetMovement : MonoBehaviour {

	PetStatus status;
	Animator anim;
	GameManager manager;

	bool canMove;

	public GameObject teleportFx;
	
	/// <summary>
	/// Both are children of the player, so they move with it; target sits at local (-2, 0, -2) and
	/// lookTarget 5 units further along target's local z.
	/// </summary>
	Transform target;
	Transform lookTarget;

	float distanceToTarget;

	float step;

	bool targetReached;

	bool lockMovement;

	void Start () {
		manager = GameManager.instance;
		status = GetComponent<PetStatus>();
		anim = GetComponent<Animator>();

		canMove = true;
	}

	void Update() {
		if(manager.state == GAME_STATE.PLAY){
			// create target in player
			if(!target){
				Transform player = ActivePlayer.instance.transform;

				GameObject temp = new GameObject();
				temp.transform.parent = player;
				temp.transform.localPosition = new Vector3(-2f, 0f, -2f);
				target = temp.transform;

				GameObject lookTemp = new GameObject();
				lookTemp.transform.parent = target;
				lookTemp.transform.localPosition = new Vector3(0f, 0f, 5f);
				lookTarget = lookTemp.transform;
			}

			distanceToTarget = Vector3.Distance(transform.position, target.position);

			if(!lockMovement){
				// While locked, canMove keeps the false value DisableMove set, so the pet stays
				// put even when the player walks away.
				canMove = distanceToTarget > 0;
			}

			if(canMove && !targetReached){
				step = status.moveSpd * Time.deltaTime;
				anim.SetFloat("speed", 1);
				// Moves only in the horizontal plane: the pet keeps its own height and takes the
				// target's x and z.
				transform.position = Vector3.MoveTowards(transform.position, 
				                                         new Vector3(target.position.x, transform.position.y, target.position.z), step);
				if(!lockMovement){
					iTween.LookUpdate(gameObject, new Vector3(target.position.x, transform.position.y, target.position.z), 1f);
				}

				// Arrival at 1 unit and release at 2 give a dead band: at 1.5 units an arrived pet
				// stays idle and a walking pet keeps walking.
				if(distanceToTarget <= 1f){
					targetReached = true;
				}
			}else{
				anim.SetFloat("speed", 0);
			}

			if(targetReached){
				if(!lockMovement){
					iTween.LookTo(gameObject, new Vector3(lookTarget.position.x, transform.position.y, lookTarget.position.z), 0.2f);
				}
				if(distanceToTarget >= 2){
					targetReached = false;
				}
			}
		}else{
			anim.SetFloat("speed", 0);
		}
	}

	public void EnableMove(){
		canMove = true;
		lockMovement = false;
	}

	/// <summary>
	/// lockMovement also stops Update from turning the pet, so turns made by LookAt calls during an
	/// attack are kept.
	/// </summary>
	public void DisableMove(){
		canMove = false;
		lockMovement = true;
	}

	public Transform GetClosestEnemy(){
		Transform closestEnemy = null;
		float minDist = Mathf.Infinity;  
		
		// Searches 100 units around the follow point, not the pet, on the Enemy and Chest layers;
		// returns null when nothing is found.
		Collider[] cols = Physics.OverlapSphere(target.position, 100, 1 << LayerMask.NameToLayer("Enemy") | 1 << LayerMask.NameToLayer("Chest"));
		
		foreach(Collider col in cols){
			float dist = (col.transform.position - target.position).magnitude;
			
			if(dist < minDist){
				minDist = dist;
				closestEnemy = col.transform;
			}
		}

		return closestEnemy;
	}

	public void LookAtClosestEnemy(){
		Transform closestEnemy = GetClosestEnemy();
		if(closestEnemy){
			transform.LookAt(new Vector3(closestEnemy.position.x, transform.position.y, closestEnemy.position.z));
		}
	}

	public void LookAtFront(){
		transform.LookAt(new Vector3(lookTarget.position.x, transform.position.y, lookTarget.position.z));
	}

	public void TeleportToTarget(){
		transform.position = target.position;

		if(teleportFx){
			Instantiate(teleportFx, transform.position, teleportFx.transform.rotation);
		}
	}

	public void TeleportToNearest(){
		Transform closestEnemy = GetClosestEnemy();

		if(closestEnemy){
			// Lands halfway to the enemy: from (0,0,0) toward (10,0,4) the pet moves to (5,0,2).
			Vector3 center = Vector3.Lerp(transform.position, closestEnemy.position, 0.5f);
			
			transform.position = center;

			if(teleportFx){
				Instantiate(teleportFx, transform.position, teleportFx.transform.rotation);
			}
		}
	}
}
