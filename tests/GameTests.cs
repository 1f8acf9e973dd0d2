using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine's stand-in is one world, so the tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test for each thing that the game does, then the rules that they rest on, played through the
/// scenes and the actions of the example.
/// </summary>
public class GameTests
{
	static void Load(string scene)
	{
		Engine.Reset();
		Assert.True(Program.Do("load " + scene));
	}

	static GameObject Unit(string name)
	{
		return GameObject.Find(name);
	}

	static Snariad[] Shells()
	{
		return Object.FindObjectsOfType<Snariad>();
	}

	static string Output(System.Action act)
	{
		System.IO.TextWriter was = System.Console.Out;
		var text = new System.IO.StringWriter();
		System.Console.SetOut(text);
		try
		{
			act();
		}
		finally
		{
			System.Console.SetOut(was);
		}
		return text.ToString();
	}

	static int Count(string text, string part)
	{
		return text.Split(part).Length - 1;
	}

	[Fact]
	public void TurnsGoToTheNextUnitThreeSecondsAfterEachRequest()
	{
		Load("battle");
		Engine.Run(2.9f);
		Assert.False(Unit("Player 1").GetComponent<PlayerControl>().isActive);
		Engine.Run(0.2f);
		Assert.True(Unit("Player 1").GetComponent<PlayerControl>().isActive);
		Assert.True(AngryBatton.inst.gameObject.activeSelf);
		Engine.Run(3);
		Assert.Equal(-10, Camera.main.transform.position.x, 0);
		Assert.True(Program.Do("300 -20"));
		Engine.Run(2.5f);
		Assert.False(Unit("Computer").GetComponent<EnemiesControl>().isActive);
		Engine.Run(1);
		Assert.True(Unit("Computer").GetComponent<EnemiesControl>().isActive);
	}

	[Fact]
	public void ADestroyedUnitsTurnIsSkipped()
	{
		Load("battle");
		Engine.Run(0.1f);
		Unit("Player 1").GetComponent<TransControl>().Damage(100);
		Engine.Run(3);
		Assert.True(Unit("Computer").GetComponent<EnemiesControl>().isActive);
	}

	[Fact]
	public void TheDragAimsAndLiftingFiresOneShellAtClampedFullPowerThatTheCameraFollows()
	{
		Load("battle");
		Engine.Run(3.1f);
		Assert.True(Program.Do("450 -30"));
		Assert.Equal(-3.8f, Unit("Player 1").GetComponentInChildren<BodyControl>().volue, 1);
		float x = Camera.main.transform.position.x;
		Engine.Run(0.06f);
		Vector3 v = Assert.Single(Shells()).rigidbody.velocity;
		Assert.Equal(40, v.magnitude, 0);
		Assert.True(v.x > 0 && v.y > 0);
		Assert.False(AngryBatton.inst.gameObject.activeSelf);
		Engine.Run(0.2f);
		Assert.True(Camera.main.transform.position.x > x + 1);
	}

	[Fact]
	public void AShortDragGivesItsShareOfFullPowerTowardItsSide()
	{
		Load("battle");
		Engine.Run(3.1f);
		Program.Do("-150 0");
		Engine.Run(0.06f);
		Assert.Equal(-20, Assert.Single(Shells()).rigidbody.velocity.x, 1);
	}

	[Fact]
	public void TheComputerHidesTheControlAimsAtTheNearestPlayersUnitAndFiresOnce()
	{
		Load("battle");
		Engine.Run(3.1f);
		// Set down from above, so that its feet do not push it back.
		Unit("Player 2").transform.position = new Vector3(6, 2, 0);
		Program.Do("-150 0");
		Engine.Run(3.6f);
		Assert.True(Unit("Computer").GetComponent<EnemiesControl>().isActive);
		Assert.False(AngryBatton.inst.gameObject.activeSelf);
		for (int i = 0; i < 200 && Shells().Length == 0; i++)
		{
			Engine.Run(0.02f);
		}
		Vector3 v = Assert.Single(Shells()).rigidbody.velocity;
		Assert.True(v.x > 0);
		Assert.InRange(v.magnitude, 31.5f, 40.5f);
		Engine.Run(0.1f);
		Assert.Single(Shells());
		Assert.False(Unit("Computer").GetComponent<EnemiesControl>().isActive);
	}

	[Fact]
	public void AShellThatHitsExplodesAndDeals50AndOneThatMissesGoesAfter5SecondsAndTheTurnPasses()
	{
		Load("battle");
		Engine.Run(3.1f);
		Program.Do("300 -20");
		Engine.Run(0.5f);
		Assert.Empty(Shells());
		Assert.Equal(50, Unit("Computer").GetComponent<TransControl>().life);
		Assert.NotNull(GameObject.Find("explosion(Clone)"));

		Load("battle");
		Engine.Run(3.1f);
		Program.Do("0 -300");
		Engine.Run(4.9f);
		Assert.Single(Shells());
		Engine.Run(0.3f);
		Assert.Empty(Shells());
		Engine.Run(3);
		Assert.True(Unit("Computer").GetComponent<EnemiesControl>().isActive);
	}

	[Fact]
	public void TheLifeBarIsLifeOverStartingLifeAndAUnitInTheWaterDiesLeavingItsCorpse()
	{
		Load("battle");
		Engine.Run(0.1f);
		Unit("Player 2").GetComponent<TransControl>().Damage(25);
		Engine.Run(0.02f);
		Assert.Equal(0.75f, Object.FindObjectsOfType<Image>()[2].rectTransform.localScale.x);
		Unit("Player 2").transform.position = new Vector3(30, 3, 0);
		Engine.Run(1.5f);
		Assert.Null(Unit("Player 2"));
		Assert.NotNull(GameObject.Find("corpse(Clone)"));
		Assert.Equal(2, Object.FindObjectsOfType<Image>().Length);
	}

	[Fact]
	public void WithNoComputerUnitLeftTheBattleIsWonWith1000ForEachSurvivor()
	{
		Load("battle");
		Engine.Run(0.1f);
		Unit("Computer").GetComponent<TransControl>().Damage(100);
		Engine.Run(3);
		Assert.True(GameMenu.Instance.winPanel.activeSelf);
		Assert.False(GameMenu.Instance.losePanel.activeSelf);
		Assert.Equal("2000", GameMenu.Instance.scoreText.text);
		Assert.True(GameObject.Find("Success 1").GetComponent<AudioSource>().isPlaying);
		Assert.Equal(0, Time.timeScale);
	}

	[Fact]
	public void WithNoPlayersUnitLeftTheBattleIsLost()
	{
		Load("battle");
		Engine.Run(0.1f);
		Unit("Player 1").GetComponent<TransControl>().Damage(100);
		Unit("Player 2").GetComponent<TransControl>().Damage(100);
		Engine.Run(3);
		Assert.True(GameMenu.Instance.losePanel.activeSelf);
		Assert.False(GameMenu.Instance.winPanel.activeSelf);
		Assert.False(GameObject.Find("Success 1").GetComponent<AudioSource>().isPlaying);
	}

	[Fact]
	public void TheCameraStaysAtOrAbove5KeepsItsZAndLeadsAMovingBodyByAThirdOfItsVelocity()
	{
		Load("battle");
		Engine.Run(6);
		Vector3 before = Camera.main.transform.position;
		Assert.Equal(5, before.y);
		Rigidbody body = new GameObject("moving").AddComponent<Rigidbody>();
		body.useGravity = false;
		body.velocity = new Vector3(30, 0, 0);
		body.transform.position = new Vector3(0, 10, 0);
		Camera.main.GetComponent<CameraFolTarget>().SetTarget(body.transform);
		Engine.Run(0.02f);
		Vector3 after = Camera.main.transform.position;
		Assert.Equal((10 - before.x) * 0.04f, after.x - before.x, 3);
		Assert.Equal(before.z, after.z);
	}

	[Fact]
	public void AGroundedFootThatMovesPushesTheBodyBackAndTheAnimatorFollowsTheSpeed()
	{
		Load("battle");
		Engine.Run(0.1f);
		GameObject unit = Unit("Player 1");
		unit.GetComponent<MoveByFoots>().foots[0].localPosition += new Vector3(0.1f, 0, 0);
		Engine.Run(0.02f);
		Assert.Equal(-10.1f, unit.transform.position.x, 3);
		// With two planted feet the larger slide alone counts.
		unit.GetComponent<MoveByFoots>().foots[0].localPosition += new Vector3(0.2f, 0, 0);
		unit.GetComponent<MoveByFoots>().foots[1].localPosition += new Vector3(0.3f, 0, 0);
		Engine.Run(0.02f);
		Assert.Equal(-10.4f, unit.transform.position.x, 3);
		unit.GetComponent<Rigidbody>().velocity = new Vector3(4, 0, 0);
		Engine.Run(0.02f);
		Assert.Equal(2, unit.GetComponent<Animator>().speed);
	}

	[Fact]
	public void TheMenuCatSetsTimeRunningPlaysItsMusicAndFiresOnceAfterASecond()
	{
		Engine.Reset();
		Time.timeScale = 0;
		Program.Do("load menu");
		Engine.Run(0.9f);
		Assert.Equal(1, Time.timeScale);
		Assert.True(GameObject.Find("cat").GetComponent<AudioSource>().isPlaying);
		Assert.Empty(Shells());
		Engine.Run(0.2f);
		Assert.InRange(Assert.Single(Shells()).rigidbody.velocity.magnitude, 39f, 40.01f);
	}

	[Fact]
	public void TheLinkButtonOpensItsURL()
	{
		Load("menu");
		Assert.Contains("open " + Object.FindObjectOfType<OpenURL>().URL, Output(() => Program.Do("click")));
	}

	[Fact]
	public void MusicPlaysAtItsOwnVolumeTimesTheGlobalMusicLevel()
	{
		Load("menu");
		MMusic.volume = 0.5f;
		Engine.Run(0.02f);
		MMusic.volume = 1;
		Assert.Equal(0.4f, GameObject.Find("cat").GetComponent<AudioSource>().volume, 5);
	}

	[Fact]
	public void OneAdsManagerShowsTheBannerAndAnInterstitialOncePerPauseAndOnLevels()
	{
		Engine.Reset();
		string log = Output(() =>
		{
			Program.Do("load menu");
			Engine.Run(0.1f);
			Program.Do("pause");
			Engine.Run(0.5f);
			Program.Do("resume");
			Engine.Run(0.1f);
			Program.Do("pause");
			Engine.Run(0.1f);
			Program.Do("resume");
			Program.Do("load Levels");
			Program.Do("load menu");
			Engine.Run(0.1f);
		});
		Assert.Equal(1, Count(log, "AdMob banner admob-banner-id at the Bottom loaded"));
		Assert.Equal(3, Count(log, "AdMob interstitial admob-interstitial-id shown"));
		Assert.Single(Object.FindObjectsOfType<AdsManager>());
	}

	[Fact]
	public void WithNoInterstitialLoadedTheSecondNetworkShowsAndWithExitAdsClosingAnAdQuits()
	{
		Load("menu");
		Engine.Run(0.1f);
		AdsManager.Instance.exitAds = true;
		string log = Output(() =>
		{
			AdsManager.Instance.ShowInterestial();
			AdsManager.Instance.ShowInterestial();
		});
		Assert.Contains("AdMob interstitial admob-interstitial-id shown", log);
		Assert.Contains("AdBuddiz ad shown", log);
		Assert.Equal(2, Count(log, "Application.Quit"));
	}

	[Fact]
	public void OnTheTimerAnInterstitialShowsEachPeriod()
	{
		Load("menu");
		AdsManager.Instance.showInterstitialOnTimer = true;
		AdsManager.Instance.interstitialTime = 1;
		Assert.Equal(2, Count(Output(() => Engine.Run(2.5f)), "interstitial admob-interstitial-id shown"));
	}

	[Fact]
	public void AdsAreOffInTheEditorAndWithoutShowAds()
	{
		Engine.Reset();
		Application.isEditor = true;
		string log = Output(() => Program.Do("load menu"));
		Application.isEditor = false;
		Assert.False(AdsManager.Instance.AdsEnabled);
		Assert.False(AdsManager.Instance.enabled);
		Assert.Contains("banner admob-banner-id at the Bottom taken down", log);

		// With showAds off, no banner is requested.
		Engine.Reset();
		GameObject ads = new GameObject("ads");
		ads.SetActive(false);
		ads.AddComponent<AdsManager>().showAds = false;
		log = Output(() =>
		{
			ads.SetActive(true);
			Engine.Run(0.02f);
		});
		Assert.DoesNotContain("banner", log);
	}
}
