using UnityEngine;

/// <summary>
/// Scene-persistent singleton that loads the saved game data.
/// </summary>
public class GameDataManager : MonoBehaviour
{
	public static GameDataManager instance;

	public ExpTable expTable;

	/// <summary>
	/// Total play time in seconds, saved every frame.
	/// </summary>
	public float timeCounter;

	public int fox_level, fox_exp, fox_hunger;
	public int golem_level, golem_exp, golem_hunger;
	public int fairy_level, fairy_exp, fairy_hunger;

	/// <summary>
	/// A fresh PlayerAttributes of the character loaded last.
	/// </summary>
	public PlayerAttributes tempData;

	void Awake ()
	{
		if (instance == null) {
			instance = this;
			DontDestroyOnLoad (this);
		} else {
			Destroy (gameObject);
		}

		timeCounter = PlayerPrefs.GetFloat ("timeCounter");
		// A pet is level 1 until a level is saved.
		fox_level = PlayerPrefs.GetInt ("fox_level", 1);
		fox_exp = PlayerPrefs.GetInt ("fox_exp");
		fox_hunger = PlayerPrefs.GetInt ("fox_hunger");
		golem_level = PlayerPrefs.GetInt ("golem_level", 1);
		golem_exp = PlayerPrefs.GetInt ("golem_exp");
		golem_hunger = PlayerPrefs.GetInt ("golem_hunger");
		fairy_level = PlayerPrefs.GetInt ("fairy_level", 1);
		fairy_exp = PlayerPrefs.GetInt ("fairy_exp");
		fairy_hunger = PlayerPrefs.GetInt ("fairy_hunger");
	}

	void Update ()
	{
		timeCounter += Time.deltaTime;
		PlayerPrefs.SetFloat ("timeCounter", timeCounter);
	}

	public int GetStageProgress ()
	{
		return PlayerPrefs.GetInt ("stageProgress");
	}

	public PlayerAttributes LoadAlasterData () { return Load (Character.Alaster); }
	public PlayerAttributes LoadEdnaData () { return Load (Character.Edna); }
	public PlayerAttributes LoadLouisaData () { return Load (Character.Louisa); }
	public PlayerAttributes LoadSoulData () { return Load (Character.Soul); }

	/// <summary>
	/// The character's saved data, or a new one at base stats when nothing is saved.
	/// </summary>
	private PlayerAttributes Load (Character character)
	{
		tempData = new PlayerAttributes { character = character };
		string key = "data_" + character.ToString ().ToLower ();
		if (PlayerPrefs.HasKey (key))
			return JsonUtility.FromJson<PlayerAttributes> (PlayerPrefs.GetString (key));

		PlayerAttributes data = new PlayerAttributes { character = character };
		data.LoadBaseStats ();
		return data;
	}

	/// <summary>
	/// The saved potion slots; each slot holds the database item of its saved id (null when empty).
	/// </summary>
	public PlayerConsumable LoadConsumableData ()
	{
		InventoryManager.ItemDatabase database = InventoryManager.instance.consumeDatabase;
		PlayerConsumable con = new PlayerConsumable ();
		con.slotA = database.GetItem (PlayerPrefs.GetString ("consumeA"));
		con.slotB = database.GetItem (PlayerPrefs.GetString ("consumeB"));
		con.amountA = PlayerPrefs.GetInt ("consumeA_amount");
		con.amountB = PlayerPrefs.GetInt ("consumeB_amount");
		return con;
	}
}
