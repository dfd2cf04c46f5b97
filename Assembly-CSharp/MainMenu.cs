using System;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The menu scene: money, the buy window, the daily refresh and the stage start.
/// </summary>
public class MainMenu : MonoBehaviour
{
	public static MainMenu instance;

	public InventoryMenu inventory;
	/// <summary>
	/// The shown character.
	/// </summary>
	public PlayerStatus charRef;
	public UILabel goldLabel, rubyLabel, expTimeLabel, lootTimeLabel;
	public GameObject buyWindow;
	public UILabel buyName, buyPrice;
	public GameObject costumeViewer;
	public DailyBButtons[] dailyChallenges;
	public DailyBooster dailyBooster;
	public AudioSource audioSource;
	public AudioClip spendMoneyClip;

	private int buyCost;
	private bool buyRuby;
	private ShopItem buyEntry;

	void Awake ()
	{
		instance = this;
	}

	/// <summary>
	/// The daily challenges and the booster refresh on the first start of each day.
	/// </summary>
	void Start ()
	{
		string today = DateTime.Now.ToString ("yyyy-MM-dd");
		if (PlayerPrefs.GetString ("dailyDate") != today) {
			foreach (DailyBButtons challenge in dailyChallenges)
				challenge.Refresh ();
			dailyBooster.Refresh ();
			PlayerPrefs.SetString ("dailyDate", today);
		}
		dailyBooster.Init ();
		TimedBuff.instance.CheckBuff ();
		TimedBuff.instance.StartCountDown ();
		goldLabel.text = PlayerPrefs.GetInt ("gold").ToString ();
		rubyLabel.text = PlayerPrefs.GetInt ("ruby").ToString ();
	}

	public bool CanSpendGold (int price)
	{
		return Spend ("gold", goldLabel, price);
	}

	public bool CanSpendRuby (int price)
	{
		return Spend ("ruby", rubyLabel, price);
	}

	/// <summary>
	/// Spends the price when there is enough, else nothing.
	/// </summary>
	private bool Spend (string key, UILabel label, int price)
	{
		int money = PlayerPrefs.GetInt (key);
		if (money < price)
			return false;
		SetMoney (key, label, money - price);
		return true;
	}

	private void SetMoney (string key, UILabel label, int value)
	{
		PlayerPrefs.SetInt (key, value);
		label.text = value.ToString ();
	}

	public void AddGold (int value)
	{
		SetMoney ("gold", goldLabel, PlayerPrefs.GetInt ("gold") + value);
	}

	public void PlaySpendMoneyClip ()
	{
		audioSource.PlayOneShot (spendMoneyClip);
	}

	/// <summary>
	/// Shows the buy window and keeps the entry until BuyConfirm.
	/// </summary>
	public void OpenBuyWindow (string name, int price, bool ruby, ShopItem item)
	{
		buyName.text = name;
		buyPrice.text = price.ToString ();
		buyCost = price;
		buyRuby = ruby;
		buyEntry = item;
		buyWindow.SetActive (true);
	}

	/// <summary>
	/// The buy window's button: the entry is bought only when its price could be spent.
	/// </summary>
	public void BuyConfirm ()
	{
		if (buyRuby ? CanSpendRuby (buyCost) : CanSpendGold (buyCost))
			buyEntry.ConfirmBuy ();
		buyWindow.SetActive (false);
	}

	public void CloseCostumeViewer ()
	{
		costumeViewer.SetActive (false);
	}

	/// <summary>
	/// Loads the scene named by "loadLevel".
	/// </summary>
	public void StageProceed ()
	{
		TimedBuff.instance.StopCountDown ();
		SceneManager.LoadScene (PlayerPrefs.GetString ("loadLevel"));
	}

	public void DrawExpTime (string text)
	{
		expTimeLabel.text = text;
	}

	public void DrawLootTime (string text)
	{
		lootTimeLabel.text = text;
	}
}
