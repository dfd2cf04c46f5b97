/*
 * Runs the costume viewer for the character whose key is stored under "selected" in PlayerPrefs.
 * OpenViewer reads that character's saved costume id, converts it to an index into its
 * GearChangeManager costume array with GetArrayId, and keeps the array length in max; Previous and
 * Next cycle that index, preview the costume on the menu character, and update the name, lock
 * state and ruby price. Select saves the previewed costume's id, BuyWithRuby marks the index
 * unlocked, and CloseViewer restores whichever costume is saved. A "selected" value matching no
 * case leaves id and max unchanged.
 */
using UnityEngine;

public class CostumeSelector : MonoBehaviour 
{
	public static CostumeSelector instance;
	public UILabel cosuName;
	public UILabel priceRuby;
	public GameObject unlocked;
	public GameObject locked;
	/// <summary>
	/// id is an index into the costume array, not a costume id; cosId holds the saved costume id.
	/// </summary>
	private int id;
	private int max;
	private int cosId;
	private string selected;

	void Awake()
	{
		instance = this;
	}

	public void OpenViewer ()
	{
		selected = PlayerPrefs.GetString ("selected");
		switch(selected) {
		case "alaster":
			cosId = PlayerPrefs.GetInt ("costume_alaster");
			id = GetArrayId (cosId);
			max = GearChangeManager.instance.alasterCostume.Length;
			break;
		case "edna":
			cosId = PlayerPrefs.GetInt ("costume_edna");
			id = GetArrayId (cosId);
			max = GearChangeManager.instance.ednaCostume.Length;
			break;
		case "louisa":
			cosId = PlayerPrefs.GetInt ("costume_louisa");
			id = GetArrayId (cosId);
			max = GearChangeManager.instance.louisaCostume.Length;
			break;
		case "soul":
			cosId = PlayerPrefs.GetInt ("costume_soul");
			id = GetArrayId (cosId);
			max = GearChangeManager.instance.soulCostume.Length;
			break;
		}

		cosuName.text = GetCostumeName (selected);
		CheckCurrentUnlocked ();
	}

	/// <summary>
	/// Linear scan that returns the last index whose id equals costumeId, or 0 when none does, so
	/// an unknown saved id falls back to index 0. The local max shadows the field, so this leaves
	/// the field untouched.
	/// </summary>
	public int GetArrayId (int costumeId)
	{
		int n = 0;
		int max = 0;
		switch(selected) {
		case "alaster":
			max = GearChangeManager.instance.alasterCostume.Length;
			for (int i = 0; i < max; i++) {
				if (GearChangeManager.instance.alasterCostume [i].id == costumeId)
					n = i;
			}
			break;
		case "edna":
			max = GearChangeManager.instance.ednaCostume.Length;
			for (int i = 0; i < max; i++) {
				if (GearChangeManager.instance.ednaCostume [i].id == costumeId)
					n = i;
			}
			break;
		case "louisa":
			max = GearChangeManager.instance.louisaCostume.Length;
			for (int i = 0; i < max; i++) {
				if (GearChangeManager.instance.louisaCostume [i].id == costumeId)
					n = i;
			}
			break;
		case "soul":
			max = GearChangeManager.instance.soulCostume.Length;
			for (int i = 0; i < max; i++) {
				if (GearChangeManager.instance.soulCostume [i].id == costumeId)
					n = i;
			}
			break;
		}
		return n;
	}

	/// <summary>
	/// Wraps from index 0 to max - 1.
	/// </summary>
	public void Previous ()
	{
		id--;
		if(id < 0)
			id = max - 1;
		ChangeCostume ();
	}

	/// <summary>
	/// Wraps from max - 1 back to 0.
	/// </summary>
	public void Next ()
	{
		id++;
		if(id == max)
			id = 0;
		ChangeCostume ();
	}

	/// <summary>
	/// ChangeCostumeById receives the array index, not the costume id.
	/// </summary>
	private void ChangeCostume ()
	{
		MainMenu.instance.charRef.GetComponent<GearChanger>().ChangeCostumeById(id);
		cosuName.text = GetCostumeName (selected);
		CheckCurrentUnlocked ();
	}

	/// <summary>
	/// Index 0 always counts as unlocked; other indexes need the flag
	/// "costume_&lt;selected&gt;_&lt;index&gt;" set to 1, for example "costume_edna_3".
	/// </summary>
	private void CheckCurrentUnlocked ()
	{
		if (id != 0) {
			string ppKey = "costume_" + selected + "_" + id;
			if (PlayerPrefs.GetInt (ppKey) == 1) {
				unlocked.SetActive (true);
				locked.SetActive (false);
			} else {
				unlocked.SetActive (false);
				locked.SetActive (true);
				priceRuby.text = GetCostumePrice ().ToString();
			}
		} else {
			unlocked.SetActive (true);
			locked.SetActive (false);
		}
	}

	/// <summary>
	/// Names are picked by array index, carry bracketed color tags, and an index outside 0..5
	/// yields an empty string.
	/// </summary>
	private string GetCostumeName (string chara)
	{
		string costumeName = string.Empty;
		switch(chara) {
		case "alaster":
			costumeName = GetAlasterCostumeName();
			break;
		case "edna":
			costumeName = GetEdnaCostumeName();
			break;
		case "louisa":
			costumeName = GetLouisaCostumeName();
			break;
		case "soul":
			costumeName = GetSoulCostumeName();
			break;
		}
		return costumeName;
	}

	private string GetAlasterCostumeName ()
	{
		string costumeName = string.Empty;
		switch(id) {
		case 0:
			costumeName = "No Costume";
			break;
		case 1:
			costumeName = "Rudolph Alaster ([00ff00]+400HP[-]/[00aaff]+250MP[-])";
			break;
		case 2:
			costumeName = "Brave Knight Alaster ([00ff00]+300HP[-]/[00aaff]+150MP[-]/[ff5500]+5% Crit[-])";
			break;
		case 3:
			costumeName = "LNY Alaster ([00ff00]+400HP[-]/[00aaff]+250MP[-])";
			break;
		case 4:
			costumeName = "Casual Wear Alaster ([00ff00]+500HP[-]/[00aaff]+200MP[-]/[ff5500]+10% All Res[-])";
			break;
		case 5:
			costumeName = "Elysian Knight Alaster ([00ff00]+300HP[-]/[00aaff]+100MP[-]/[ff5500]+10% Crit[-])";
			break;
		}
		return costumeName;
	}

	private string GetEdnaCostumeName ()
	{
		string costumeName = string.Empty;
		switch(id) {
		case 0:
			costumeName = "No Costume";
			break;
		case 1:
			costumeName = "Christmas Cat Edna ([00ff00]+400HP[-]/[00aaff]+250MP[-])";
			break;
		case 2:
			costumeName = "Brave Knight Edna ([00ff00]+300HP[-]/[00aaff]+150MP[-]/[ff5500]+5% Crit[-])";
			break;
		case 3:
			costumeName = "LNY Edna ([00ff00]+400HP[-]/[00aaff]+250MP[-])";
			break;
		case 4:
			costumeName = "Casual Wear Edna ([00ff00]+500HP[-]/[00aaff]+200MP[-]/[ff5500]+10% All Res[-])";
			break;
		case 5:
			costumeName = "Elysian Knight Edna ([00ff00]+300HP[-]/[00aaff]+100MP[-]/[ff5500]+10% Crit[-])";
			break;
		}
		return costumeName;
	}

	private string GetLouisaCostumeName ()
	{
		string costumeName = string.Empty;
		switch(id) {
		case 0:
			costumeName = "No Costume";
			break;
		case 1:
			costumeName = "Christmas Bunny Louisa ([00ff00]+400HP[-]/[00aaff]+250MP[-])";
			break;
		case 2:
			costumeName = "Brave Knight Louisa ([00ff00]+300HP[-]/[00aaff]+150MP[-]/[ff5500]+5% Crit[-])";
			break;
		case 3:
			costumeName = "LNY Louisa ([00ff00]+400HP[-]/[00aaff]+250MP[-])";
			break;
		case 4:
			costumeName = "Casual Wear Louisa ([00ff00]+500HP[-]/[00aaff]+200MP[-]/[ff5500]+10% All Res[-])";
			break;
		case 5:
			costumeName = "Elysian Knight Louisa ([00ff00]+300HP[-]/[00aaff]+100MP[-]/[ff5500]+10% Crit[-])";
			break;
		}
		return costumeName;
	}

	/// <summary>
	/// This character's costume order differs from the other three, so its names and its prices in
	/// GetCostumePrice are listed separately.
	/// </summary>
	private string GetSoulCostumeName ()
	{
		string costumeName = string.Empty;
		switch(id) {
		case 0:
			costumeName = "No Costume";
			break;
		case 1:
			costumeName = "Casual Wear Zerav ([00ff00]+500HP[-]/[00aaff]+200MP[-]/[ff5500]+10% All Res[-])";
			break;
		case 2:
			costumeName = "Christmas Wolf Zerav ([00ff00]+400HP[-]/[00aaff]+250MP[-])";
			break;
		case 3:
			costumeName = "Brave Knight Zerav ([00ff00]+300HP[-]/[00aaff]+150MP[-]/[ff5500]+5% Crit[-])";
			break;
		case 4:
			costumeName = "LNY Zerav ([00ff00]+400HP[-]/[00aaff]+250MP[-])";
			break;
		case 5:
			costumeName = "Elysian Knight Zerav ([00ff00]+300HP[-]/[00aaff]+100MP[-]/[ff5500]+10% Crit[-])";
			break;
		}
		return costumeName;
	}
	
	/// <summary>
	/// Price is chosen by array index and by charRef.character rather than by selected. Example:
	/// index 4 costs 75 for Soul and 120 otherwise; index 0 or any unlisted index costs 0.
	/// </summary>
	private int GetCostumePrice ()
	{
		int n;
		if (MainMenu.instance.charRef.character == Character.Soul) {
			switch(id) {
			case 1:
				n = 120;
				break;
			case 2:
				n = 75;
				break;
			case 3:
				n = 100;
				break;
			case 4:
				n = 75;
				break;
			case 5:
				n = 125;
				break;
			default:
				n = 0;
				break;
			}
		} else {
			switch(id) {
			case 1:
				n = 75;
				break;
			case 2:
				n = 100;
				break;
			case 3:
				n = 75;
				break;
			case 4:
				n = 120;
				break;
			case 5:
				n = 125;
				break;
			default:
				n = 0;
				break;
			}
		}
		return n;
	}

	/// <summary>
	/// Branches on charRef.character, while the saved key uses selected; the costume id, not the
	/// index, is stored.
	/// </summary>
	public void Select ()
	{
		int costumeId = 0;
		GearChangeManager g = GearChangeManager.instance;
		switch(MainMenu.instance.charRef.character) {
		case Character.Alaster:
			costumeId = g.alasterCostume[id].id;
			break;
		case Character.Edna:
			costumeId = g.ednaCostume[id].id;
			break;
		case Character.Louisa:
			costumeId = g.louisaCostume[id].id;
			break;
		case Character.Soul:
			costumeId = g.soulCostume[id].id;
			break;
		}
		PlayerPrefs.SetInt ("costume_" + selected, costumeId);
		CloseViewer ();
	}

	/// <summary>
	/// Only when CanSpendRuby returns true is the unlock flag written and the lock display
	/// refreshed.
	/// </summary>
	public void BuyWithRuby ()
	{
		if (MainMenu.instance.CanSpendRuby (GetCostumePrice ())) {
			PlayerPrefs.SetInt ("costume_" + selected + "_" + id, 1);
			CheckCurrentUnlocked ();
		}
	}
	
	/// <summary>
	/// Puts the saved costume back on the character, discarding any preview that was not selected.
	/// </summary>
	public void CloseViewer ()
	{
		MainMenu.instance.charRef.GetComponent<GearChanger>().ChangeCostumeById(GetArrayId(PlayerPrefs.GetInt ("costume_" + selected)));
		MainMenu.instance.CloseCostumeViewer ();
	}
}
