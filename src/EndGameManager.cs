////////////////////////////////////////////////////////////////////////////////
// EndGameManager.cs
// Manage results & display endgame scene after battle.
////////////////////////////////////////////////////////////////////////////////

using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using PlayFab;
using PlayFab.ClientModels;

/// <summary>
/// Coordinates the end of a battle as a scene singleton. A win runs ShowVictory, then the delayed
/// ShowVictoryMenu, which saves stars, progress and rewards by level type. A loss runs ShowDefeat,
/// then DefeatRoutine and ShowDefeatPrompt, which offers a crystal revive or goes to the endless or
/// mob boss results screen.
/// </summary>
public class EndGameManager : MonoBehaviour
{
    // tells the player input manager if the player is allowed to pick further deck option
    private bool _endGameMenuActive = false;
    /// <summary>
    /// Read-only view of the flag; it is set to true by ShowVictory, ShowDefeat and both results
    /// screens, and nothing in this class sets it back to false.
    /// </summary>
    public bool endGameMenuActive { get { return _endGameMenuActive; } }

    /// <summary>
    /// Holds the value behind the static boss property; it is only stored and returned here.
    /// </summary>
    private Transform endBoss;

	public ChapterData chapterData;

    //victory stars
	[Header("Victory Stars")]
	public Text starRequirementLabel;
	/// <summary>
	/// stars, grayStars and difficultyLabels are parallel arrays indexed by star position, so
	/// ShowStarsRoutine needs each to hold at least as many entries as the stars earned, up to
	/// three.
	/// </summary>
	public GameObject[] stars;
	public GameObject[] grayStars;
	public GameObject[] difficultyLabels;

	public Button quitButton;
	public GameObject retryButton;

    /// <summary>
    /// Guards ShowDefeat so the defeat sequence starts once per death; ReviveTeam clears it so a
    /// later death can start it again.
    /// </summary>
    bool defeated = false;

    /// <summary>
    /// Multiplier on GameSettings.reviveCrystalCost; it starts at 1 and ReviveTeam raises it by
    /// one, so each revive in a battle costs more than the last.
    /// </summary>
    int reviveCount = 1;

	public Image staminaIcon;

	public Sprite staminaSprite;
	public Sprite specialStaminaSprite;

	public Text staminaRequirementLabel;

    [Header("Endless Results Menu")]
    public Text currentScoreLabel;
    public Text highScoreLabel;
	public Text eventStaminaRequirementLabel;
	public GameObject scoreLoader;

	public GameObject eventStaminaRoot;

    [Header("Mob Boss Menu")]
    public Text mobBossCurrentScoreLabel;
    public Text mobBossTotalScoreLabel;
    /// <summary>
    /// Last global total fetched in ShowMobBossResults; it is zero until a request succeeds and is
    /// read by UpdateDoubleScore.
    /// </summary>
    private int mobBossTotalScore = 0;
    public GameObject mobBossScoreLoader;

	public GameObject mobBossRetryButton;

	public Text mobBossStaminaRequirementLabel;
	public GameObject mobBossStaminaRoot;

	/// <summary>
	/// While true, ShowVictory returns at once; ResumeVictory clears it and calls ShowVictory
	/// again.
	/// </summary>
	private bool victoryPaused = false;

    /// <summary>
    /// Reset to false on every victory and set only by SaveCampaignProgress on the first clear of
    /// the latest level.
    /// </summary>
    public bool loadSpecialSceneOnEnd = false;

    //end game manager instance
  	private static EndGameManager _instance;
    /// <summary>
    /// Static access point set in Awake; static members such as boss dereference it, so they need
    /// an EndGameManager in the scene.
    /// </summary>
    public static EndGameManager Instance { get{ return _instance; } }

    /// <summary>
    /// Keeps the first instance; any later copy destroys its own GameObject, so only one manager
    /// answers Instance.
    /// </summary>
    void Awake()
    {
        if (_instance == null)
            _instance = this;
        else if (_instance != this)
            Destroy (gameObject);
    }

    void OnEnable()
    {
        PlayerActionTracker.OnPlayerAction += HandleAction;
    }

    void OnDisable()
    {
        PlayerActionTracker.OnPlayerAction -= HandleAction;
    }

    /// <summary>
    /// Expects the score text as the first parameter for the retrieved mob boss score action; the
    /// doubled score action needs no parameters.
    /// </summary>
    void HandleAction(PlayerAction action, params string[] param)
    {
        if(action == PlayerAction.OnRetrievedMobBossScore)
        {
            mobBossTotalScoreLabel.text = param[0];
        }

        if(action == PlayerAction.OnMobBossScoreDoubled)
        {
            UpdateDoubleScore();
        }
    }

	/// <summary>
	/// Static wrapper that reads and writes endBoss on the singleton.
	/// </summary>
	public static Transform boss
	{
		get
		{ return Instance.endBoss; }
		set
		{ Instance.endBoss = value; }
	}

	public void PauseVictory()
	{
		AudioManager.Instance.StopBGM ();
		victoryPaused = true;
	}

	/// <summary>
	/// The flag is cleared before the call because ShowVictory returns early while it is set.
	/// </summary>
	public void ResumeVictory()
	{
		victoryPaused = false;
		ShowVictory();
	}

    /// <summary>
    /// Entry point for a win; it switches the result audio and schedules the victory menu rather
    /// than showing it directly.
    /// </summary>
    public void ShowVictory()
    {
		if (victoryPaused)
			return;

        loadSpecialSceneOnEnd = false;

        _endGameMenuActive = true;

		CombatManager.forceRealTime = true;

		AudioManager.Instance.StopBGM ();

		AudioManager.Instance.Play("event:/Stingers/Victory");

		// Cancelling first means repeated calls leave a single pending ShowVictoryMenu, one second
		// after the latest call.
		CancelInvoke ("ShowVictoryMenu");

		Invoke ("ShowVictoryMenu", 1f);
    }

	/// <summary>
	/// Shows the menu, reports the view, and then saves results by level type; levels of other
	/// types, or a null current level, only show the menu.
	/// </summary>
	void ShowVictoryMenu()
	{
		MenuEventManager.Instance.ShowMenu ("VictoryMenu");
		PlayerActionTracker.Instance.ReportAction(PlayerAction.OnViewVictoryPage, new string[] {SpawnManager.Instance.levelData.name});

		//save quick loot time
		print("Level COMPLETED : " + SpawnManager.Instance.levelData.name);

		//check level type
		if(GameManager.Instance.GetCurrentLevelData() != null)
		{
			switch (GameManager.Instance.GetCurrentLevelData().levelType)
			{
			case LevelType.MainCampaign:
				// Runs before SaveStars writes this win's stars, so the three-star check inside
				// sees the value stored before this clear.
				SetQuickLootTimer();

				//save star progress
				var starAchieved = SaveStars();
				//code to handle star rating visuals
				StartCoroutine(ShowStarsRoutine(starAchieved));

				SaveCampaignProgress();

				SaveReward();
					break;
			// Event levels have no star rating, so every star, gray star and difficulty label is
			// hidden.
			case LevelType.Event:
				for(int i=0;i<stars.Length;i++)
					stars[i].SetActive(false);
				
				for(int i=0;i<grayStars.Length;i++)
					grayStars[i].SetActive(false);
				
				for(int i=0;i<difficultyLabels.Length;i++)
					difficultyLabels[i].SetActive(false);

				// SaveReward runs before the progress increment because it compares levelIndex
				// with the stored event progress to choose first-win rewards. For example, with
				// progress 4, clearing level 4 grants first-win rewards and then moves progress to
				// 5.
				SaveReward();
				if(PlayerDataManager.Instance.GetEventProgress() == GameManager.Instance.GetCurrentLevelData().levelIndex)
					PlayerDataManager.Instance.SaveEventProgress(1,Operation.Addition);
					break;
			default:
					break;
			}
		}
	}

	/// <summary>
	/// Reveals the earned stars one at a time. With three stars, they appear at 1.1, 1.5 and 1.9
	/// seconds after start, and each plays a numbered sound, GetStar0 to GetStar2.
	/// </summary>
	IEnumerator ShowStarsRoutine(int _starsEarned)
	{
		float startDelay = 1.1f;
		float delayPerStar = .4f;

		starRequirementLabel.gameObject.SetActive(false);

		yield return new WaitForSeconds(startDelay);

		// The loop only turns stars on and gray stars off; unearned positions keep whatever state
		// the menu already had.
		for(int i = 0; i < _starsEarned; i++)
		{
			grayStars[i].SetActive(false);
			difficultyLabels[i].SetActive(true);
			stars[i].SetActive(true);
			AudioManager.Instance.Play("event:/UI/GetStar" + i);
			yield return new WaitForSeconds(delayPerStar);
		}
	}

	/// <summary>
	/// Awards one star tier above the level's current starsAchieved, capped at three, saves it for
	/// the level's chapter and index, and returns it for display.
	/// </summary>
	int SaveStars()
	{
        int _starsEarned = 0;

		LevelData level = GameManager.Instance.GetCurrentLevelData();

		// Mapping example: a level at 1 star returns 2; a level at 2 or more returns 3.
		switch (level.starsAchieved)
		{
		case 0:
            _starsEarned = 1;
			break;
		case 1:
            _starsEarned = 2;
			break;
		case 2:
			_starsEarned = 3;
			break;
		default:
			_starsEarned = 3;
			break;
		}

		PlayerDataManager.Instance.SaveStars(_starsEarned, level.chapterIndex, level.levelIndex);

        return _starsEarned;
	}

	/// <summary>
	/// Advances the saved campaign progress only when the current level is the latest one, so
	/// replays of earlier levels leave progress unchanged.
	/// </summary>
	void SaveCampaignProgress()
	{
		if(ChapterManager.Instance.isLatestLevel)
		{
			//save current level progress
			PlayerDataManager.Instance.SavePlayerProgress(1,true);

			Debug.Log("Player Progress Saved");

			// Only a first clear of the latest level can request the special scene; ShowVictory
			// reset the flag to false beforehand.
			loadSpecialSceneOnEnd = SpawnManager.Instance.levelData.loadSpecialSceneOnFirstWin;
		}
		else
		{
			Debug.Log("This is a repeat play. Progress not forwarded.");
		}
	}

	/// <summary>
	/// Picks which reward list to grant and saves it through RewardManager, using each level's
	/// chest rarity.
	/// </summary>
	void SaveReward()
	{
		LevelData currentLevelData = GameManager.Instance.GetCurrentLevelData();

		switch (currentLevelData.levelType)
		{
		// A level whose starsAchieved is 1 and that has first-win rewards grants them. Otherwise
		// the quick loot reward stored for this chapter and level is granted, and a new one is
		// generated for the next clear.
		case LevelType.MainCampaign:
				//check star rating
				if(currentLevelData.starsAchieved == 1 && currentLevelData.hasFirstWinRewards)
				{
					//show first win reward
					RewardManager.Instance.InitializeAndSaveRewards(currentLevelData.firstWinRewards, currentLevelData.chestRarity);
				}
				else
				{
					//show quick loot reward
					RewardManager.Instance.InitializeAndSaveRewards(QuickLootRewardDataManager.Instance.GetQuickLootRewardForLevel
                    (SpawnManager.Instance.levelData.chapterIndex, SpawnManager.Instance.levelData.levelIndex),SpawnManager.Instance.levelData.chestRarity);
				}

				//generate next battle quick loot reward
				QuickLootRewardDataManager.Instance.GenerateQuickLootReward(SpawnManager.Instance.levelData.chapterIndex, SpawnManager.Instance.levelData.levelIndex);
			break;
		// For events, first-win rewards apply only to the level that matches the stored event
		// progress, which is the furthest unlocked event level.
		case LevelType.Event:
				//check if last event level and has event first win rewards
                if(currentLevelData.levelIndex == PlayerDataManager.Instance.GetEventProgress() && currentLevelData.hasFirstWinRewards)
				{
					RewardManager.Instance.InitializeAndSaveRewards(currentLevelData.firstWinRewards, currentLevelData.chestRarity);
				}
				else
				{
					RewardManager.Instance.InitializeAndSaveRewards(currentLevelData.rewards, SpawnManager.Instance.levelData.chestRarity);
				}
			break;
		// Any other level type always grants its standard rewards list.
		default:
				RewardManager.Instance.InitializeAndSaveRewards(currentLevelData.rewards, SpawnManager.Instance.levelData.chestRarity);
			break;
		}
	}

	void SetQuickLootTimer()
	{
		// Starts the quick loot cooldown only for a level already stored at three stars, using
		// UnbiasedTime for the timestamp.
		LevelData currentLevelData = GameManager.Instance.GetCurrentLevelData();

		//if perfect score
        if(PlayerDataManager.Instance.GetPlayerStarsForLevel(currentLevelData.chapterIndex,currentLevelData.levelIndex) == 3)
		{
			//save quick loot time
			QuickLootTimeDataManager.Instance.SaveQuickLootCooldown(UnbiasedTime.Instance.Now(), 
                currentLevelData.chapterIndex, currentLevelData.levelIndex);
		}
	}

	//game over show defeat pop-up
	public void ShowDefeat()
	{
        // The menu flag is set on every call, but the sequence below starts only once until a
        // revive resets defeated.
        _endGameMenuActive = true;

		if(defeated == false)
		{
			defeated = true;

			StartCoroutine(DefeatRoutine());
		}
	} //end of ShowDefeatPopUp()

	/// <summary>
	/// Waits 0.2 seconds, starts slow motion, then shows the prompt 0.06 seconds later; both delays
	/// run on scaled game time.
	/// </summary>
	IEnumerator DefeatRoutine()
	{
		yield return new WaitForSeconds(.2f);

		TimeDilationManager.Instance.StartSlowMotion();

		Invoke("ShowDefeatPrompt", .06f);
	}

	void ShowDefeatPrompt()
	{
		// Cascade and Random levels offer a crystal revive. Mob boss levels go to their own results
		// screen. Every other gameplay type goes to the endless results screen.
		if(SpawnManager.Instance.levelData.gamePlayType == GamePlayType.Cascade || SpawnManager.Instance.levelData.gamePlayType == GamePlayType.Random)
		{
			TurnAnnouncerManager.Instance.CancelTurnAnnouncement();
			var revivePrompt = Google2u.PromptsDB.Instance.GetRow(Google2u.PromptsDB.rowIds.Revive)
											  				 .GetStringDataByIndex(GameManager.language);

			// Localized text stores line breaks as a literal backslash-n, which is swapped here
			// for real newlines before formatting.
			revivePrompt = revivePrompt.Replace("\\n", Environment.NewLine);

			// Placeholder {0} is the current revive cost and {1} is the player's crystal balance.
			// For example, with a base cost of 10, the second revive shows 20.
			var revivePromptFormatted = string.Format(revivePrompt, (GameSettings.reviveCrystalCost * reviveCount).ToString(), 
					PlayerDataManager.Instance.GetPlayerCrystal());
			
			GenericPromptManager.Instance.ShowGenericPromptMenu(
				new GenericPromptData(Google2u.UIDB.Instance.GetRow(Google2u.UIDB.rowIds.Defeated).GetStringDataByIndex(GameManager.language).ToUpper(),
					revivePromptFormatted,
					null,
					"HexCrystal",
                    PopUpColor.TEAL,
					ButtonOption.DOUBLE,
					RevivePromptCallback));
		}
        else if(SpawnManager.Instance.levelData.gamePlayType == GamePlayType.MobBossEndless)
        {
            ShowMobBossResults();
        }
		else
		{
			ShowEndlessResults();
		}
	}

	//revive callback
	void RevivePromptCallback(bool result)
	{
		//yes
		if(result == true)
		{
			// The balance is checked again when the player answers, using the same cost formula as
			// the prompt, before deducting it as a negative amount.
			if(PlayerDataManager.Instance.GetPlayerCrystal() >= GameSettings.reviveCrystalCost * reviveCount)
			{
				PlayerDataManager.Instance.SavePlayerCrystal(-1 * GameSettings.reviveCrystalCost * reviveCount, false);
				ReviveTeam();
			}
			else
			{
				GenericPromptManager.Instance.ShowGenericPromptMenu(
				new GenericPromptData(Google2u.PromptsDB.Instance.GetRow(Google2u.PromptsDB.rowIds.UhOh)
														  			  .GetStringDataByIndex(GameManager.language).ToUpper(),
					Google2u.PromptsDB.Instance.GetRow(Google2u.PromptsDB.rowIds.NoCrystal)
											   .GetStringDataByIndex(GameManager.language),
					null,
					"HexCrystal",
                    PopUpColor.RED,
					ButtonOption.SINGLE,
					delegate(bool _result) { ShowDefeatPage(); }));
			}
		}
		//no
		else if(result == false)
		{
			ShowDefeatPage();
		}
	} //end RevivePromptCallback()

	/// <summary>
	/// Undoes the defeat. It raises the next revive cost, clears defeated, refills health, restores
	/// time, revives the pods and hands turns back to the player before resuming combat.
	/// </summary>
	public void ReviveTeam()
	{		
        Debug.Log("Revive");

		SpawnManager.Instance.SkipCascadeTurn();
		reviveCount++;
		defeated = false;

		//reset player health meter
		HealthMeterManager.Instance.ResetHealth();

		//restore combat
		Time.timeScale = 1;

        PlayerActionTracker.Instance.ReportAction(PlayerAction.OnRevive, new string[] {GetLevelName()});

		//pop mc back to life
		BattleTeamManager.Instance.ReviveWarPods();

		//restore combat turns to player
		CombatManager.Instance.ResetTurns();
		CombatManager.Instance.ResumeCombat();

		//start slow motion after revive for visiblity
		TimeDilationManager.Instance.StartSlowMotion();

		AudioManager.Instance.Play("event:/Combat/Revive");

		//play special effect
		PathologicalGames.PoolManager.Pools["Effects"].Spawn("HealEffect", BattleTeamManager.Instance.
														warPods[1].transform.position, Quaternion.identity);

		// The heal effect and this object's position both use warPods[1], so the team needs at
		// least two pods.
		transform.position = BattleTeamManager.Instance.warPods[1].transform.position;
	}

	/// <summary>
	/// Final loss screen, reached by declining a revive or by failing to afford one.
	/// </summary>
	public void ShowDefeatPage()
	{	
        Debug.Log("Defeated");

		//close dialog
		if(DialogMenu.Instance.dialogState != DialogState.Inactive)
			DialogMenu.Instance.CancelDialog();

		//stamina display
		staminaRequirementLabel.text = string.Format("x{0}", SpawnManager.Instance.levelData.staminaCost);

		//check level type
		switch (SpawnManager.Instance.levelData.levelType)
		{
		case LevelType.MainCampaign:
			staminaIcon.sprite = staminaSprite;
			break;
		case LevelType.Event:
			staminaIcon.sprite = specialStaminaSprite;
			break;
		default:
			staminaIcon.sprite = staminaSprite;
			break;
		}

		//pause time
        Time.timeScale = 0;

		// Before this, the stamina label shows the cost, for example x5, and the icon uses special
		// stamina only for event levels. Time is also frozen at zero.
		AudioManager.Instance.StopBGM ();

		AudioManager.Instance.Play("event:/Stingers/Defeat");

		MenuEventManager.Instance.ShowMenu("DefeatMenu");
        PlayerActionTracker.Instance.ReportAction(PlayerAction.OnViewDefeatPage, new string[] {GetLevelName()});

		//reset dialog
		DialogTriggerManager.Instance.ResetTask();

		// Below the progress threshold, the quit button is disabled, so players who are early in
		// the game can only retry.
		if(PlayerDataManager.Instance.GetPlayerProgress() < GameSettings.preventReturningToMenuBeforeProgress)
			quitButton.interactable = false;
		else
			quitButton.interactable = true;

	} //end of showDefeatPage()

	/// <summary>
	/// Players below the progress threshold retry straight away without spending stamina.
	/// </summary>
	public void RetryLevel()
	{
		if(PlayerDataManager.Instance.GetPlayerProgress() < GameSettings.preventReturningToMenuBeforeProgress)
		{
			TransitionManager.Instance.TransitionOut("Game");
			AudioManager.Instance.Play("event:/UI/Confirm");
		}
		else
		{
			// Event levels spend special stamina; campaign and any other level type spend normal
			// stamina.
			bool isSpecialStamina = false;
			if(SpawnManager.Instance.levelData.levelType == LevelType.MainCampaign)
			{
				isSpecialStamina = false;
			}
			else if(SpawnManager.Instance.levelData.levelType == LevelType.Event)
			{
				isSpecialStamina = true;
			}

			// If UseStamina returns false, nothing happens and the defeat menu stays open. On
			// success, the report reads the first three members of party0, so the active party
			// needs at least three entries.
			if(StaminaManager.Instance.UseStamina(SpawnManager.Instance.levelData.staminaCost, isSpecialStamina))
			{
				//report deployed party collection over deploying until mission success
                PlayerActionTracker.Instance.ReportAction(PlayerAction.OnDeployForCombat, new string[]{ 
                        PartyDataManager.Instance.GetActivePartyData().party0[0],
                        PartyDataManager.Instance.GetActivePartyData().party0[1],
                        PartyDataManager.Instance.GetActivePartyData().party0[2]});

				TransitionManager.Instance.TransitionOut("Game");
				AudioManager.Instance.Play("event:/UI/Confirm");
			}
		}
	}

	/// <summary>
	/// Results screen for gameplay types other than Cascade, Random and mob boss. It shows the run
	/// score and then fills in the high score asynchronously.
	/// </summary>
	public void ShowEndlessResults()
	{
		_endGameMenuActive = true;

        PlayerActionTracker.Instance.ReportAction(PlayerAction.OnFinishEndlessMode, new string[] {CombatManager.Instance.score.ToString()});

		Debug.Log("Endless Results");

		//close dialog
		if(DialogMenu.Instance.dialogState != DialogState.Inactive)
			DialogMenu.Instance.CancelDialog();

		//stamina display
		eventStaminaRequirementLabel.text = string.Format("x{0}", SpawnManager.Instance.levelData.staminaCost);
		// The stamina cost block is hidden when the level costs nothing.
		eventStaminaRoot.SetActive(SpawnManager.Instance.levelData.staminaCost > 0);

		//pause time
		Time.timeScale = 0;

		AudioManager.Instance.StopBGM ();
		AudioManager.Instance.Play("event:/Stingers/Defeat");

		MenuEventManager.Instance.ShowMenu("EndlessResultsMenu");

		//reset dialog
		DialogTriggerManager.Instance.ResetTask();

        //save current score
        currentScoreLabel.text = CombatManager.Instance.score.ToString();
		// The loader stays visible until one of the network branches below hides it.
		scoreLoader.SetActive(true);

        //hide reply button if event ended
        DominationEventManager.Instance.HasEventEnded(
            (result) =>
            {
                // Set from an asynchronous check, so the retry button can change after the menu
                // appears.
                retryButton.SetActive(!result);
            });
        
        //check current stored score against current score
        if(Application.internetReachability != NetworkReachability.NotReachable)
        {
            //check stored score
            string stat = string.Empty;

            // The statistic name depends on GameConfig's cheater flag, so flagged players are
            // compared against a separate statistic.
            if(GameConfig.Instance.cheater == 0)
                stat = "Dominance";
            else
                stat = "DominanceCheater";
            
            PlayFab.PlayFabClientAPI.GetPlayerStatistics(new PlayFab.ClientModels.GetPlayerStatisticsRequest()
            {
                StatisticNames = new List<string>()
                {
                    stat
                }
            }, (obj)=>{
                // Shows the larger of the stored statistic and this run's score. For example,
                // stored 900 and run 1200 shows 1200; an empty statistic list shows the run score.
                if(obj.Statistics.Count > 0)
                {
                    if(obj.Statistics[0].Value > CombatManager.Instance.score)
                    {
                        highScoreLabel.text = obj.Statistics[0].Value.ToString();
                    }
                    else
                    {
                        highScoreLabel.text = CombatManager.Instance.score.ToString();
                    }
                }
                else
                {
                    highScoreLabel.text = CombatManager.Instance.score.ToString();
                }
                scoreLoader.SetActive(false);
            }, (err)=>{
                // On a request failure, the label shows the error message instead of a score.
                highScoreLabel.text = err.ErrorMessage;
                print(err.ErrorMessage);
                scoreLoader.SetActive(false);
            });
        }
        else
        {
            scoreLoader.SetActive(false);
            highScoreLabel.text = "NO NETWORK";
        }
	} //end of ShowEndlessResults()

	public void LoadLeaderboard()
	{
        LeaderboardManager.Instance.StartRequestLeaderboard();
	}

    /// <summary>
    /// Results screen for mob boss endless. It mirrors the endless screen but fetches a global
    /// total instead of a personal best.
    /// </summary>
    public void ShowMobBossResults()
    {
        _endGameMenuActive = true;

        PlayerActionTracker.Instance.ReportAction(PlayerAction.OnFinishEndlessMode, new string[] {CombatManager.Instance.score.ToString()});

        Debug.Log("MobBoss Results");

		//close dialog
		if(DialogMenu.Instance.dialogState != DialogState.Inactive)
			DialogMenu.Instance.CancelDialog();

        mobBossStaminaRequirementLabel.text = string.Format("x{0}", SpawnManager.Instance.levelData.staminaCost);
        // The stamina cost block is hidden when the level costs nothing.
        mobBossStaminaRoot.SetActive(SpawnManager.Instance.levelData.staminaCost > 0);

		//pause time
		Time.timeScale = 0;

		AudioManager.Instance.StopBGM ();
		AudioManager.Instance.Play("event:/Stingers/Defeat");

		MenuEventManager.Instance.ShowMenu("MobBossResultsMenu");

		//reset dialog
		DialogTriggerManager.Instance.ResetTask();

        //save current score
        mobBossCurrentScoreLabel.text = CombatManager.Instance.score.ToString();
		mobBossScoreLoader.SetActive(true);

        //hide reply button if event ended
        MobBossManager.Instance.HasEventEnded(
            (result) =>
            {
                mobBossRetryButton.SetActive(!result);
            });

        //get global score
        if(Application.internetReachability != NetworkReachability.NotReachable)
        {
            /*track total score*/
            mobBossScoreLoader.SetActive(true);
            // The total is stored only on success, so a failed or offline request leaves
            // mobBossTotalScore at its previous value.
            MobBossManager.Instance.RequestGlobalLeaderboardData((success, score)=>{
                mobBossScoreLoader.SetActive(false);

                if(success == true)
                {
                    // The "#,0" format adds group separators, so 12345 shows as 12,345 and 0 as 0.
                    mobBossTotalScoreLabel.text = score.ToString("#,0");
                    mobBossTotalScore = score;
                }
                else
                {
                    mobBossTotalScoreLabel.text = "NETWORK ERROR";
                }
            });
        }
        else
        {
            mobBossScoreLoader.SetActive(false);
            mobBossTotalScoreLabel.text = "NO NETWORK";
        }
    }

    /// <summary>
    /// Reacts to the score-doubled action. For example, with a run score of 500 and a stored total
    /// of 10,000, the labels show 1000 and 10500.
    /// </summary>
    private void UpdateDoubleScore()
    {
        mobBossCurrentScoreLabel.text = (CombatManager.Instance.score * 2).ToString();
        mobBossTotalScoreLabel.text = (mobBossTotalScore + CombatManager.Instance.score).ToString();
    }

	/// <summary>
	/// Leaves for the menu scene and stops the background music.
	/// </summary>
	public void LoadMenu()
	{
		TransitionManager.Instance.TransitionOut("Menu");

		AudioManager.Instance.StopBGM ();
	}

    /// <summary>
    /// Builds the level tag used in revive and defeat reports; level types other than campaign and
    /// event log a message and return an empty string.
    /// </summary>
    private string GetLevelName()
    {
        switch(SpawnManager.Instance.levelData.levelType)
        {
            case LevelType.MainCampaign:
                string stageLevel = string.Empty;
                int starsAchieved = SpawnManager.Instance.levelData.starsAchieved;
                // Difficulty letter from starsAchieved: 0 gives E, 1 gives N, and anything else
                // gives H. For example, a level named Forest at wave 3 with 1 star gives
                // Forest-Wave3N.
                if (starsAchieved == 0)
                {
                    stageLevel = "E";
                }
                else if (starsAchieved == 1)
                {
                    stageLevel = "N";
                }
                else
                {
                    stageLevel = "H";
                }
                return string.Format("{0}-Wave{1}{2}", SpawnManager.Instance.levelData.name, SpawnManager.Instance.GetCurrentWave(), stageLevel);
            case LevelType.Event:
                // Combines the first three characters of the event name with the level index, for
                // example Sto2-Wave4; the event name must be at least three characters long.
                return string.Format(
						"{0}-Wave{1}",
						SpecialEventManager.Instance.eventData.eventName.Substring(0, 3) +
					   SpawnManager.Instance.levelData.levelIndex,
						SpawnManager.Instance.GetCurrentWave());
            default:
                Debug.Log("<color=yellow>LevelType Report not handled</color>");
                return string.Empty;
        }
    }
}
