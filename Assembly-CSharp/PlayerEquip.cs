using UnityEngine;

/// <summary>
/// The status window's equipment panel, a child of the PlayerStatusWindow object.
/// </summary>
public class PlayerEquip : MonoBehaviour
{
	public GameObject viewer;
	/// <summary>
	/// Armor, glove, shoes, weapon.
	/// </summary>
	public UISprite[] slots;

	/// <summary>
	/// Shows the window's player's four equipment ids.
	/// </summary>
	public void Init (bool showViewer)
	{
		PlayerAttributes player = transform.parent.GetComponent<PlayerStatusWindow> ().player;
		slots [0].spriteName = player.GetArmor ().id;
		slots [1].spriteName = player.GetGlove ().id;
		slots [2].spriteName = player.GetShoes ().id;
		slots [3].spriteName = player.GetWeapon ().id;
		viewer.SetActive (showViewer);
	}

	public void CloseViewer ()
	{
		viewer.SetActive (false);
	}
}
