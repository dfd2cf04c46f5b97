/*
 * Collects notification flags from the daily panels and locks panel buttons by stage progress.
 * AddNotif and RemoveNotif set one of three flags and show the shared notifier while any flag is
 * set; IsEntering lets buttons stop reacting once a challenge stage is being entered.
 */
using UnityEngine;

public class DailyGroupNotif : MonoBehaviour 
{
	[System.Serializable]
	public struct Unlockable
	{
		public UIButton button;
		public GameObject blocker;
		public int unlockProgress;
	}
	private bool[] notif = new bool[3];
	private GameDataManager gdm;
	public GameObject notifier;
	public Unlockable[] unlockables;
	private bool isEntering;
	
	public void AddNotif (int index)
	{
		notif [index] = true;
		Check ();
	}

	public void RemoveNotif (int index)
	{
		notif [index] = false;
		Check ();
	}

	private void Check ()
	{
		bool _notif = false;
		for (int i = 0; i < notif.Length; i++) {
			if (notif [i]) {
				_notif = true;
				break;
			}
		}
		
		if (_notif)
			notifier.SetActive (true);
		else
			notifier.SetActive (false);
	}

	void Start ()
	{
		gdm = GameDataManager.instance;
		CheckUnlockables ();
	}

	/// <summary>
	/// Each unlockable is enabled with its blocker hidden when progress is at least unlockProgress;
	/// this runs only in Start.
	/// </summary>
	private void CheckUnlockables ()
	{
		for (int i = 0; i < unlockables.Length; i++) {
			if (gdm.GetStageProgress () >= unlockables [i].unlockProgress) {
				unlockables [i].button.isEnabled = true;
				unlockables [i].blocker.SetActive (false);
			} else {
				unlockables [i].button.isEnabled = false;
				unlockables [i].blocker.SetActive (true);
			}
		}
	}

	public bool IsEntering ()
	{
		return isEntering;
	}

	/// <summary>
	/// Nothing here clears this flag again.
	/// </summary>
	public void EnterChallengeStage ()
	{
		isEntering = true;
	}
}
