/*
 * Base for tutorial scenarios. Initialize caches managers and scene objects, stops the day clock
 * and subscribes to player spawns. OnStep ends the scenario at finalStep, recording welcome
 * progress and an optional glory flag. Each dismissed mailer advances a step after two seconds.
 * Cleanup drops the player-spawn subscription.
 */
using UnityEngine;

public abstract class ScenarioBaseTutorial : ScenarioDriver 
{
	
	public const float SAY_TIME = 5;
	public const float POST_SAY_DELAY = 1;
	
	protected DataManager dm;
	
	protected int toWelcomeMaxValue;
	protected int toWelcomeValue;
	protected HospitalManager hm;
	protected Doctor doctor;
	protected Nurse nurse;
	protected Computer computer;
	protected Pharmacy pharmacy;
	protected WaitingRoom waitingRoom;
	
	protected int finalStep = 2;
	
	protected int gloryFlag = -1;
	
	public override void Initialize()
	{
		base.Initialize();
		
		dm = DataManager.instance;
		hm = HospitalManager.instance;

		computer = FindObjectOfType(typeof(Computer)) as Computer;
		pharmacy = FindObjectOfType(typeof(Pharmacy)) as Pharmacy;

		doctor = Doctor.instance;
		nurse = Nurse.instance;
		waitingRoom = FindObjectOfType(typeof(WaitingRoom)) as WaitingRoom;
		
		dayManager.StopClock();
		dayManager.secondsPerDay = 300;
		
		// toWelcomeValue must already be set when this runs, since the max is one past it; for
		// example, 3 gives a max of 4.
		toWelcomeMaxValue = toWelcomeValue + 1;
		
		Player.OnPlayerSpawned += HandlePlayerOnPlayerSpawned;
	}
	
	public override void Cleanup()
	{
		Player.OnPlayerSpawned -= HandlePlayerOnPlayerSpawned;
	}

	protected virtual void HandlePlayerOnPlayerSpawned (Player player, Player.PlayerType playerType)
	{
		switch(playerType)
		{
			case Player.PlayerType.Doctor:
				// Spawned players replace the instances cached in Initialize.
				doctor = (Doctor)player;
				break;
			case Player.PlayerType.Nurse:
				nurse = (Nurse)player;
				break;
		}
	}

	public override void Drive() {}
	
	protected override bool OnStep (int step)
	{
		if (step == finalStep)
		{
			Stop();
			
			
			Win(scenario.wonResult);

			// record the most number this this tut we've gotten to
			int valueFromCache = 0;
			// An empty entry counts as 0. A stored -1 is never replaced. Otherwise the value is
			// only raised, unless toWelcomeValue is -1, which overwrites it; for example, stored 2
			// with toWelcomeValue 1 stays 2.
			string cacheData = dm.GetData (WelcomeUI.PREFS_WELCOME_KEY);
			if (cacheData.Length > 0) {
				valueFromCache = System.Convert.ToInt32(cacheData);
			}
			if (valueFromCache != -1) {
				if (toWelcomeValue > valueFromCache || toWelcomeValue == -1) {
					dm.SetData(WelcomeUI.PREFS_WELCOME_KEY, toWelcomeValue.ToString());
				}
			}
			
			int maxValueFromCache = 0;
			string maxCacheData = dm.GetData (WelcomeUI.PREFS_WELCOMEMAX_KEY);
			if (maxCacheData.Length > 0) {
				maxValueFromCache = System.Convert.ToInt32(maxCacheData);
			}
			
			// The max value is only ever raised; for example, stored 5 with toWelcomeMaxValue 4
			// stays 5.
			if (toWelcomeMaxValue > maxValueFromCache)
			{
				dm.SetData(WelcomeUI.PREFS_WELCOMEMAX_KEY, toWelcomeMaxValue.ToString());
			}
			
			// A gloryFlag of -1 means this tutorial skips the glory update.
			if (gloryFlag > -1) {
				GloryManager.instance.UpdateGlory("TutorialProgress", gloryFlag);
			}
			
			return false;
		}
		return true;
	}
	
	protected override void HandleUnicornmailerOnDismissed (Unicornmailer mailer)
	{
		base.HandleUnicornmailerOnDismissed (mailer);
		
		Invoke("NextStep", 2.0f);
	}
}
