/*
 * Hold-to-enter button for a daily challenge stage with a limited entry count kept in
 * ObscuredPrefs. Update fills the progress slider while the button is held and, after finishTime
 * seconds, spends an entry, saves the challenge name as "loadLevel", fades the parent and tells
 * the menu and DailyGroupNotif to proceed; releasing early resets the slider. Refresh restores the
 * entry count and re-shows the slider.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class DailyBButtons : MonoBehaviour {
	/// <summary>
	/// Seconds the button must be held before the challenge starts.
	/// </summary>
	private float finishTime = 1.5f;
	public DailyB challenge;
	public TweenAlpha flash;
	public UISlider progress;
	public UILabel entryLabel;
	private DailyGroupNotif group;
	private TweenAlpha parent;
	private float pressedTime;
	private bool hold;
	private bool isFinished;
	private bool isAvailable;
	private ObscuredInt entry;

	void Start ()
	{
		parent = transform.parent.GetComponent<TweenAlpha> ();
		group = parent.GetComponent<DailyGroupNotif> ();
		CheckAvailability ();
		SetEntryLabel ();
		if (!isAvailable)
			progress.gameObject.SetActive (false);
	}

	void Update ()
	{
		if (isFinished)
			return;
		
		if (!isAvailable)
			return;

		// Stops once the group is already entering a stage, so a second button cannot start
		// another.
		if (group.IsEntering ())
			return;
		
		if (hold) {
			pressedTime += Time.deltaTime;
			// Example: after 0.75 seconds of holding, the slider shows 0.5.
			progress.value = pressedTime / finishTime;
			if (pressedTime >= finishTime) {
				Go ();
				flash.PlayForward ();
				isFinished = true;
			}
		} else {
			pressedTime = 0.0f;
			progress.value = 0.0f;
		}

	}

	void OnPress (bool isPressed)
	{
		if (isFinished)
			return;
		
		if (isPressed == true) {
			hold = true;
		} else {
			hold = false;
		}
	}
	
	private void Go ()
	{
		UseEntry ();
		SetEntryLabel ();
		// The challenge enum's name is stored as the level to load.
		PlayerPrefs.SetString ("loadLevel", challenge.ToString ());
		parent.PlayForward ();
		MainMenu.instance.StageProceed ();
		group.EnterChallengeStage ();
	}

	public void CheckAvailability ()
	{
		switch (challenge) {
		case DailyB.treasure:
			entry = ObscuredPrefs.GetInt ("entry_treasure");
			isAvailable = entry > 0;
			break;
		case DailyB.march:
			entry = ObscuredPrefs.GetInt ("entry_march");
			isAvailable = entry > 0;
			break;
		}
	}

	private void UseEntry ()
	{
		entry--;
		switch (challenge) {
		case DailyB.treasure:
			ObscuredPrefs.SetInt ("entry_treasure", entry);
			break;
		case DailyB.march:
			ObscuredPrefs.SetInt ("entry_march", entry);
			break;
		}
	}

	/// <summary>
	/// Resets entries to 2, or 3 when the "premium" pref is 1.
	/// </summary>
	public void Refresh ()
	{
		bool premium = PlayerPrefs.GetInt ("premium") == 1;
		int refresh = 2;
		if (premium)
			refresh = 3;
		switch (challenge) {
		case DailyB.treasure:
			ObscuredPrefs.SetInt ("entry_treasure", refresh);
			break;
		case DailyB.march:
			ObscuredPrefs.SetInt ("entry_march", refresh);
			break;
		}
		CheckAvailability ();
		progress.gameObject.SetActive (isAvailable);
		SetEntryLabel ();
	}

	private void SetEntryLabel ()
	{
		// The entry count turns red once it reaches 0.
		string s = entry <= 0 ? "[ff0000]" : "[ffffff]";
		entryLabel.text = s + "Entry : " + entry;
	}
}
