using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// What the editor does when a scene is made: objects under a parent, their components and their
/// inspector values.
/// </summary>
public static class Kit
{
	public static GameObject Child (GameObject parent, string name)
	{
		GameObject go = new GameObject (name);
		go.transform.parent = parent.transform;
		return go;
	}

	public static T Add<T> (GameObject parent, string name) where T : Component, new()
	{
		return Child (parent, name).AddComponent<T> ();
	}

	public static UILabel Label (GameObject parent, string name, string text = "")
	{
		UILabel label = Add<UILabel> (parent, name);
		label.text = text;
		return label;
	}

	/// <summary>
	/// An object on a physics layer and tag, with a collider, at a position.
	/// </summary>
	public static GameObject Body (GameObject parent, string name, string layer, Vector3 position)
	{
		GameObject go = Child (parent, name);
		go.layer = LayerMask.NameToLayer (layer);
		go.tag = layer;
		go.transform.localPosition = position;
		go.AddComponent<Collider> ();
		return go;
	}

	/// <summary>
	/// The game data objects that each scene holds first: the exp table, and the items. "selected" is
	/// saved as "alaster" when unset, as the character selection before the menu would have.
	/// </summary>
	public static GameDataManager GameData (GameObject root)
	{
		if (!PlayerPrefs.HasKey ("selected"))
			PlayerPrefs.SetString ("selected", "alaster");
		GameDataManager gdm = Add<GameDataManager> (root, "GameData");
		gdm.expTable = new ExpTable { table = Enumerable.Range (1, 10).Select (i => new ExpTable.Level { nextLevelExp = i * 100 }).ToArray () };
		InventoryManager im = Add<InventoryManager> (root, "Items");
		im.consumeDatabase = new InventoryManager.ItemDatabase { items = new[] {
			new Item { id = "hp_potion", type = ItemType.hpPotion, value = 30, percentValue = true },
			new Item { id = "hp_flask", type = ItemType.hpPotion, value = 200 },
			new Item { id = "mp_potion", type = ItemType.mpPotion, value = 30, percentValue = true },
			new Item { id = "cleanser", type = ItemType.cleanser } } };
		im.materialDatabase = new InventoryManager.ItemDatabase { items = Enum.GetNames (typeof (CraftMaterials)).Select (m => new Item { id = m }).ToArray () };
		return gdm;
	}

	/// <summary>
	/// The character named by "selected", Alaster when unknown.
	/// </summary>
	public static Character Selected ()
	{
		string selected = PlayerPrefs.GetString ("selected");
		return Enum.GetValues<Character> ().FirstOrDefault (c => c.ToString ().ToLower () == selected);
	}

	/// <summary>
	/// The two potion slots, each with its icon and count.
	/// </summary>
	public static ConsumableGUIButton[] Slots (GameObject root, SceneState scene)
	{
		return Enum.GetValues<ConsumeSlot> ().Select (slot => {
			ConsumableGUIButton button = Add<ConsumableGUIButton> (root, "Slot" + slot);
			button.scene = scene;
			button.slot = slot;
			button.gameObject.AddComponent<Collider> ();
			Add<UISprite> (button.gameObject, "icon");
			Label (button.gameObject, "Label");
			return button;
		}).ToArray ();
	}
}
