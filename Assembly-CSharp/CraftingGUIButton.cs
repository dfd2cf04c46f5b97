using UnityEngine;

//this class is used in the blacksmith Craft page
//it is used by the item or material info that is on scroll window of the craft page

public class CraftingGUIButton : MonoBehaviour 
{
	[System.Serializable]
	public struct MaterialNeed
	{
		public CraftMaterials material;
		public int amount;
	}
	public BlacksmithMenu parent;
	public string id;
	public MaterialNeed[] materials;
	public float cost;
	public bool isItem;

	/// <summary>
	/// Sends this entry's blueprint data to the blacksmith menu.
	/// </summary>
	void OnClick ()
	{
		parent.BlueprintSelect (id, materials, cost, isItem);
	}
}
