/*
 * Records that the chest has been opened; opening it again changes nothing.
 */
using UnityEngine;

public class TreasureChest : MonoBehaviour {

	public bool opened;

	public void Open () {
		opened = true;
	}
}
