/*
 * Loads each scene once. The menu shows saved gold and owned counts and answers a buy, and within
 * 5 s the battle moves the pet and damages an enemy.
 */
using Xunit;

public class StartTests : SceneTest
{
	[Fact]
	public void TheMenuLoadsWithItsSavedStateAndAnswersClicks ()
	{
		Run ("pref gold 500", "pref item_hp_potion 2", "load menu");
		Assert.Equal ("500", Text ("Menu/MainMenu/Gold"));
		Assert.Equal ("HP Potion (own: 2)", Text ("Menu/Shop/List/hp_potion/name"));

		// show prints the label's fields as name="value", which Output captures.
		string shown = Output ("send Menu/Shop/List/hp_potion OnClick", "show Menu/MainMenu/Gold");
		Assert.Contains ("text=\"450\"", shown);
	}

	[Fact]
	public void TheBattleRunsThePetAgainstTheEnemies ()
	{
		Run ("load battle");
		UnityEngine.Vector3 start = Host.Find ("Battle/Pet").transform.position;
		Run ("wait 5");
		Assert.NotEqual (start, Host.Find ("Battle/Pet").transform.position);
		Assert.True (Get<EnemyHealth> ("Battle/Enemy1").health < 1000);
	}
}
