using UnityEngine;

public enum GAME_STATE {PLAY, HOLD}

/// <summary>
/// The battle's state. Starts the active pet and gates its ult: ready at the start, then ult_cd
/// seconds of PLAY after each UltSuccess.
/// </summary>
public class GameManager : MonoBehaviour {

	public static GameManager instance;

	public GAME_STATE state;
	public bool win;
	public bool lose;

	PetStatus pet;
	float ultWait;

	void Awake () {
		instance = this;
	}

	void Start () {
		pet = ActivePet.instance.GetComponent<PetStatus>();
		pet.InitStatus(ActivePlayer.instance.GetComponent<PlayerStatus>());
	}

	void Update () {
		if(state == GAME_STATE.PLAY){
			ultWait -= Time.deltaTime;
		}
	}

	/// <summary>
	/// The pet-ult button.
	/// </summary>
	public void PetUlt () {
		if(ultWait <= 0f){
			pet.CommenceUlt();
		}
	}

	public void UltSuccess () {
		ultWait = pet.ult_cd;
	}
}
