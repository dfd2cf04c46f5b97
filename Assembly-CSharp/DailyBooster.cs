/*
 * Runs the daily booster panel, which unlocks once stage progress reaches 23 and whose state rests
 * on whether the "dailyBoosterQuota" key exists in ObscuredPrefs. A missing key means the booster
 * can be activated, so the button and notification slot 2 of DailyGroupNotif are shown; an
 * existing key hides them and shows the remaining uses.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class DailyBooster : MonoBehaviour 
{
	public GameObject activateBtn;
	public UILabel info;
	public GameObject notifier;
	public DailyGroupNotif group;
	private ObscuredInt quota;
	private const string infoText = "Booster is Active. Usage remaining : ";
	private bool isBoostUnlocked;
	
	public void Init ()
	{
		isBoostUnlocked = GameDataManager.instance.GetStageProgress() >= 23;
		if (!isBoostUnlocked) {
			activateBtn.SetActive (false);
			group.RemoveNotif (2);
			return;
		}
		
		if (ObscuredPrefs.HasKey ("dailyBoosterQuota")) {
			activateBtn.SetActive (false);
			quota = ObscuredPrefs.GetInt ("dailyBoosterQuota");
			notifier.SetActive (false);
			group.RemoveNotif(2);
			if (quota <= 0) {
				info.text = "No charges left. Come back tomorrow!";
				info.gameObject.SetActive (true);
			} else {
				info.text = infoText + quota;
				info.gameObject.SetActive (true);
			}
		} else {
			quota = 0;
			activateBtn.SetActive (true);
			notifier.SetActive (true);
			group.AddNotif(2);
		}
	}

	/// <summary>
	/// Writes 10 uses and clears notification slot 2.
	/// </summary>
	public void ActivateBooster ()
	{
		ObscuredPrefs.SetInt ("dailyBoosterQuota", 10);
		quota = 10;
		info.text = infoText + quota;
		info.gameObject.SetActive (true);
		activateBtn.SetActive (false);
		notifier.SetActive (false);
		group.RemoveNotif(2);
	}

	/// <summary>
	/// Deleting the key makes Init offer activation again; the quota field is not reset here.
	/// </summary>
	public void Refresh ()
	{
		ObscuredPrefs.DeleteKey ("dailyBoosterQuota");
		activateBtn.SetActive (true);
		info.gameObject.SetActive (false);
		group.AddNotif(2);
	}
}
