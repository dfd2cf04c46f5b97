using UnityEngine;

/// <summary>
/// Each character's costume list; an array index is the costume's place in the viewer.
/// </summary>
public class GearChangeManager : MonoBehaviour
{
	[System.Serializable]
	public class Costume
	{
		public int id;
	}

	public static GearChangeManager instance;

	public Costume[] alasterCostume, ednaCostume, louisaCostume, soulCostume;

	void Awake ()
	{
		instance = this;
	}
}
