/*
 * Tracks the timed experience and loot buffs against GameDataManager's timeCounter and shows their
 * remaining minutes in the main menu. A single instance survives scene loads. Awake reads the
 * permanent flags and stored end times from PlayerPrefs. ActivateEXP and ActivateLoot add 15
 * minutes. The CountDown coroutine, started and stopped by the menu, redraws the time every second
 * and expires a buff when its end is reached. CheckBuff expires buffs without drawing. Permanent
 * purchases suppress the countdown for that buff.
 */
using UnityEngine;
using System.Collections;

public class TimedBuff : MonoBehaviour {

	public static TimedBuff instance;

	/// <summary>
	/// Assigned in the inspector; Awake already reads timeCounter from it.
	/// </summary>
	public GameDataManager gdm;

	public bool expActive;
	public bool lootActive;

	MainMenu menu;

	bool permExp;
	bool permLoot;

	/// <summary>
	/// End times are timeCounter values, not wall-clock times.
	/// </summary>
	float expEndtime;
	float lootEndTime;

	Coroutine countDownRoutine;

	void Awake(){
		if(instance == null){
			instance = this;
			DontDestroyOnLoad(this);
		}else{
			Destroy(gameObject);
		}

		permExp = PlayerPrefs.GetInt("more_exp") == 1;
		permLoot = PlayerPrefs.GetInt("double_loot") == 1;

		expEndtime = PlayerPrefs.GetFloat("buff_exp_end");
		lootEndTime = PlayerPrefs.GetFloat("buff_loot_end");

		if(expEndtime - gdm.timeCounter > 0){
			expActive = true;
		}
		if(lootEndTime - gdm.timeCounter > 0){
			lootActive = true;
		}
	}

	public void StartCountDown(){
		menu = MainMenu.instance;

		// With both buffs permanent there is nothing to count, and StopCountDown mirrors this
		// check.
		if(permExp && permLoot) return;

		countDownRoutine = StartCoroutine(CountDown());
	}

	public void StopCountDown(){
		if(permExp && permLoot) return;

		if(countDownRoutine != null){
			StopCoroutine(countDownRoutine);
			countDownRoutine = null;
		}
	}

	IEnumerator CountDown(){
		while(true){

			float playTime = gdm.timeCounter;
			float remaining = 0f;

			if(!permExp && expActive){
				remaining = expEndtime - playTime;

				// "F0" rounds to whole minutes: 1799 s remaining shows "30 min".
				string exp_minutes = (remaining/60f).ToString("F0") + " min";
				menu.DrawExpTime(exp_minutes);
				if(remaining <= 0){
					menu.DrawExpTime("00:00:00");
					PlayerPrefs.DeleteKey("buff_exp_end");
					expActive = false;
				}
			}

			if(!permLoot && lootActive){
				remaining = lootEndTime - playTime;

				string loot_minutes = (remaining/60).ToString("F0") + " min";
				menu.DrawLootTime(loot_minutes);
				if(remaining <= 0){
					menu.DrawLootTime("00:00:00");
					PlayerPrefs.DeleteKey("buff_loot_end");
					lootActive = false;
				}
			}

			yield return new WaitForSeconds(1);
		}
	}

	public void ExpBought(){
		permExp = true;
	}
	public void LootBought(){
		permLoot = true;
	}

	public void ActivateEXP(){
		if(PlayerPrefs.HasKey("buff_exp_end")){
			// Stacks onto an existing end, otherwise starts from now. At timeCounter 1000 the
			// first call sets 1900 and a second call sets 2800.
			PlayerPrefs.SetFloat("buff_exp_end", PlayerPrefs.GetFloat("buff_exp_end") + 15*60);
		}else{
			PlayerPrefs.SetFloat("buff_exp_end", gdm.timeCounter + 15*60);
		}

		expEndtime = PlayerPrefs.GetFloat("buff_exp_end");

		expActive = true;
	}
	
	public void ActivateLoot(){
		if(PlayerPrefs.HasKey("buff_loot_end")){
			PlayerPrefs.SetFloat("buff_loot_end", PlayerPrefs.GetFloat("buff_loot_end") + 15*60);
		}else{
			PlayerPrefs.SetFloat("buff_loot_end", gdm.timeCounter + 15*60);
		}

		lootEndTime = PlayerPrefs.GetFloat("buff_loot_end");

		lootActive = true;
	}

	public void CheckBuff(){
		// A missing key reads as 0, so a buff with no stored end is always marked inactive here.
		if(gdm.timeCounter >= PlayerPrefs.GetFloat("buff_exp_end")){
			PlayerPrefs.DeleteKey("buff_exp_end");
			expActive = false;
		}
		if(gdm.timeCounter >= PlayerPrefs.GetFloat("buff_loot_end")){
			PlayerPrefs.DeleteKey("buff_loot_end");
			lootActive = false;
		}
	}
}
