using UnityEngine;

/// <summary>
/// The character's stats, loaded from its saved data in Awake. mp starts full.
/// </summary>
public class PlayerStatus : MonoBehaviour {

	public Character character;
	public float passive1ValA;
	public float passive1ValB;
	public float passive3ValA;

	public int level;
	public float damage;
	public float maxHp;
	public float maxMp;
	public float mp;

	void Awake () {
		GameDataManager gdm = GameDataManager.instance;
		PlayerAttributes data = null;
		switch(character){
		case Character.Alaster:
			data = gdm.LoadAlasterData();
			break;
		case Character.Edna:
			data = gdm.LoadEdnaData();
			break;
		case Character.Louisa:
			data = gdm.LoadLouisaData();
			break;
		case Character.Soul:
			data = gdm.LoadSoulData();
			break;
		}

		level = data.level;
		damage = data.damage;
		maxHp = data.hp;
		maxMp = data.mp;
		mp = maxMp;
	}

	/// <summary>
	/// Refills percent of maxMp, e.g. 30 gives 30%.
	/// </summary>
	public void RecoverMP (float percent) {
		RecoverMPFixed(maxMp * percent / 100f, true);
	}

	public void RecoverMPFixed (float amount, bool fromItem) {
		mp = System.Math.Min(mp + amount, maxMp);
	}
}
