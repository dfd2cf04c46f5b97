using System;
using UnityEngine;

/// <summary>
/// Shows one of the character's costume objects.
/// </summary>
public class GearChanger : MonoBehaviour
{
	public GameObject[] costumes;

	/// <summary>
	/// Wears the saved costume id (its last match, as CostumeSelector maps it); an id not in the list wears index 0.
	/// </summary>
	void Start ()
	{
		Character character = GetComponent<PlayerStatus> ().character;
		GearChangeManager g = GearChangeManager.instance;
		GearChangeManager.Costume[] list = character switch {
			Character.Edna => g.ednaCostume,
			Character.Louisa => g.louisaCostume,
			Character.Soul => g.soulCostume,
			_ => g.alasterCostume
		};
		int id = PlayerPrefs.GetInt ("costume_" + character.ToString ().ToLower ());
		ChangeCostumeById (Math.Max (Array.FindLastIndex (list, costume => costume.id == id), 0));
	}

	public void ChangeCostumeById (int index)
	{
		for (int i = 0; i < costumes.Length; i++)
			costumes [i].SetActive (i == index);
	}
}
