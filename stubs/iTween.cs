// Replacement for iTween: the two look calls, which turn the object at once.
using UnityEngine;

public static class iTween
{
	public static void LookTo (GameObject target, Vector3 looktarget, float time)
	{
		target.transform.LookAt (looktarget);
	}

	public static void LookUpdate (GameObject target, Vector3 looktarget, float time)
	{
		target.transform.LookAt (looktarget);
	}
}
