using System.Linq;
using UnityEngine;

/// <summary>
/// Crafting materials; each name is also the material's item id.
/// </summary>
public enum CraftMaterials
{
	iron,
	leather,
	crystal
}

/// <summary>
/// The blacksmith's craft page.
/// </summary>
public class BlacksmithMenu : MonoBehaviour
{
	public UILabel blueprintName, costLabel, materialsLabel;

	/// <summary>
	/// Shows the blueprint and one "&lt;material&gt; &lt;owned&gt;/&lt;needed&gt;" line a material.
	/// </summary>
	public void BlueprintSelect (string id, CraftingGUIButton.MaterialNeed[] materials, float cost, bool isItem)
	{
		InventoryManager.ItemDatabase database = InventoryManager.instance.materialDatabase;
		blueprintName.text = id;
		costLabel.text = cost.ToString ();
		materialsLabel.text = string.Join ("\n", materials.Select (need => need.material + " " + database.GetItem (need.material.ToString ()).amount + "/" + need.amount));
	}
}
