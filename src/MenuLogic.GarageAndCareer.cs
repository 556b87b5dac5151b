/*
 * Drives the garage upgrade screen and the career-selection screen of the menu. Upgrades are
 * bought in two stages: UpgradeAttribute takes the cash at once and raises a pending level in
 * tempStatUpgradeLevel, adding the price to cashSpentOnUpgradesThisSession. UndoUpgrades refunds
 * that total and clears the pending levels, while ApplyUpgrades saves cash and
 * current-plus-pending levels through CryptoManager and reloads them into currentStatUpgradeLevel.
 * Each of these paths restarts UpdateStatsDisplayForCar, which redraws gauges and pips and then
 * refreshes the cash and price labels, and CheckUpgradeAvailability, which ghosts purchase
 * buttons. The career handlers guard against repeated taps with isBusy, cleared later by a delayed
 * resetBusy.
 */
using System.Collections;
using UnityEngine;

public partial class MenuLogic : MonoBehaviour
{
	/// <summary>
	/// Coroutine that waits delay seconds before drawing, so callers can time the redraw to a
	/// camera move; leaveCareerSelection passes the clip length minus 0.1. Stat index 0 is tyres, 1
	/// nitro, 2 accel and 3 speed throughout this class.
	/// </summary>
	public IEnumerator UpdateStatsDisplayForCar(int carNo, float delay)
	{
		yield return new WaitForSeconds(delay);
		
		float AccelGaugeNormaliser = 0.5f;
		float SpeedGaugeNormaliser = 6.0f;
		
		// Tyres and nitro gauges scale from zero: width is base over max times 16.2, so a base of
		// half the maximum draws 8.1 units.
		carStatBaseLevelDisplay_Tyres.SetSize(GameManager.carBaseStats[carNo][0] / GameManager.MaxPossibleTyres * 16.2f, 0.28f);
		carStatBaseLevelDisplay_Nitro.SetSize(GameManager.carBaseStats[carNo][1] / GameManager.MaxPossibleNitro * 16.2f, 0.28f);
		// Accel and speed subtract a floor before scaling, so the gauge spans floor to max; a base
		// accel of 1.0 with a max of 1.5 gives (1.0-0.5)/(1.5-0.5)*16.2 = 8.1.
		carStatBaseLevelDisplay_Accel.SetSize((GameManager.carBaseStats[carNo][2] - AccelGaugeNormaliser) / (GameManager.MaxPossibleAccel - AccelGaugeNormaliser) * 16.2f, 0.28f);
		carStatBaseLevelDisplay_Speed.SetSize((GameManager.carBaseStats[carNo][3] - SpeedGaugeNormaliser) / (GameManager.MaxPossibleSpeed - SpeedGaugeNormaliser) * 16.2f, 0.28f);
		
		// pipNum runs across all four gauges in order, so carStatUpgradePip needs at least as many
		// entries as the car's four carNumUpgrades values added together. defaultZ keeps the tyres
		// gauge's z for every pip.
		int pipNum = 0;
		float defaultX = carStatBaseLevelDisplay_Tyres.transform.position.x + carStatBaseLevelDisplay_Tyres.width;
		float defaultY = carStatBaseLevelDisplay_Tyres.transform.position.y;
		float defaultZ = carStatBaseLevelDisplay_Tyres.transform.position.z;
		float pipSize = 0.7f;
		
		for (int gauge = 0; gauge < 4; gauge++)
		{
			switch (gauge)
			{
				case 0: //Tyres
				
					//Upgrade positions depend on the positions specified in Unity, not on the size they are meant to display
					defaultX = carStatBaseLevelDisplay_Tyres.transform.position.x + carStatBaseLevelDisplay_Tyres.width * carStatUpgradePip[pipNum].transform.parent.lossyScale.x; //factor in the parent GUI's size
					defaultY = carStatBaseLevelDisplay_Tyres.transform.position.y;
					// Pip width is the car's upgrade range as a share of the gauge, split across
					// its upgrades, less a 0.1 gap: base 2, full 4, max 8 and 4 upgrades give
					// 0.25*16.2/4-0.1 = 0.9125.
					pipSize = ((GameManager.carFullyUpgradedStats[carNo][gauge]-GameManager.carBaseStats[carNo][gauge])/GameManager.MaxPossibleTyres) * 16.2f / GameManager.carNumUpgrades[carNo][gauge] - 0.1f; //Stretched to match the display size
					
					break;
				
				case 1: //Nitro
				
					defaultX = carStatBaseLevelDisplay_Nitro.transform.position.x + carStatBaseLevelDisplay_Nitro.width * carStatUpgradePip[pipNum].transform.parent.lossyScale.x;
					defaultY = carStatBaseLevelDisplay_Nitro.transform.position.y;
					// Nitro pips ignore the car's range and are one max-nitro unit wide: a max of
					// 8 gives 16.2/8-0.1 = 1.925.
					pipSize = 16.2f / GameManager.MaxPossibleNitro - 0.1f;
					
					break;
					
				case 2: //Acceleration
				
					//Since all cars start with different Accel stats, we have to normalise the Accel gauge to display correctly
					defaultX = carStatBaseLevelDisplay_Accel.transform.position.x + carStatBaseLevelDisplay_Accel.width * carStatUpgradePip[pipNum].transform.parent.lossyScale.x;
					defaultY = carStatBaseLevelDisplay_Accel.transform.position.y;
					// Same share-of-range width as tyres, but measured against the floored accel
					// span used by the gauge above, so pips line up with the gauge's scale.
					pipSize = ((GameManager.carFullyUpgradedStats[carNo][gauge]-GameManager.carBaseStats[carNo][gauge])/(GameManager.MaxPossibleAccel - AccelGaugeNormaliser)) * 16.2f / GameManager.carNumUpgrades[carNo][gauge] - 0.1f;
					
					break;
				
				case 3: //Speed
				
					//Same normalisation concept as Accel
					defaultX = carStatBaseLevelDisplay_Speed.transform.position.x + carStatBaseLevelDisplay_Speed.width * carStatUpgradePip[pipNum].transform.parent.lossyScale.x;
					defaultY = carStatBaseLevelDisplay_Speed.transform.position.y;
					pipSize = ((GameManager.carFullyUpgradedStats[carNo][gauge]-GameManager.carBaseStats[carNo][gauge])/(GameManager.MaxPossibleSpeed - SpeedGaugeNormaliser)) * 16.2f / GameManager.carNumUpgrades[carNo][gauge] - 0.1f;
					
					break;
			}
			
			//Draw pips for this stat
			for (int i = 0; i < GameManager.carNumUpgrades[carNo][gauge]; i++)
			{	
				carStatUpgradePip[pipNum].SetSize(pipSize, 0.28f);
				// Pip i starts 0.1 past the gauge end, then steps pipSize+0.1 per pip; the offset
				// is multiplied by the parent's lossyScale.x because sizes are local while
				// position is in world space. With pipSize 0.9125, pip 2 sits 0.1+1.0125*2 = 2.125
				// local units out.
				carStatUpgradePip[pipNum].transform.position = new Vector3(defaultX+(0.1f + (0.1f+pipSize) * i)*carStatUpgradePip[pipNum].transform.parent.lossyScale.x, defaultY, defaultZ);
				
				// The first currentStatUpgradeLevel pips use colour 2, the next
				// tempStatUpgradeLevel pips colour 1, and any remaining pips colour 0.
				if (i < currentStatUpgradeLevel[gauge]) carStatUpgradePip[pipNum].SetColor(UpgradePipColor[2]);	//Upgrades already purchased
				else if (i < (currentStatUpgradeLevel[gauge])+tempStatUpgradeLevel[gauge]) carStatUpgradePip[pipNum].SetColor(UpgradePipColor[1]);	//Upgrades yet to be authorised
				else carStatUpgradePip[pipNum].SetColor(UpgradePipColor[0]);	//Us opportunity to upgrade
				
				pipNum++;
			}
		}
		
		// Labels are refreshed only after the delay, so prices and cash match the levels just
		// drawn.
		UpdateCareerCashDisplay();
		UpdateUpgradePriceDisplays();
	}

	/// <summary>
	/// Writes the same cash string to three labels and keeps a stored high-water mark of career
	/// cash.
	/// </summary>
	public void UpdateCareerCashDisplay()
	{
		winningsText.Text = "$"+GameManager.careerCash;
		carSelectCash.Text = "$"+GameManager.careerCash;
		sponsorCash.Text = "$"+GameManager.careerCash;
		
		//Check if they just earned 100k cash!!
		if (GameManager.careerCash >= 100000 && !P31Prefs.HasKey("moneyBagsAchievement") && SocialKit.isGameCenterActive)
		{
			// The prefs key is written only after an unlock, so the call is made once per stored
			// key; when SocialKit.isGameCenterActive is false nothing is stored and a later cash
			// refresh tries again.
			SocialKit.UnlockAchievement("MoneyBags"); 
			P31Prefs.SetInt("moneyBagsAchievement", 1);
		}
		
		int _careerCashMax;
		
		_careerCashMax = P31Prefs.GetInt("maximumCareerCash", 0);
		
		// Only raises the stored maximum; spending or refunds never lower it.
		if (GameManager.careerCash > _careerCashMax) P31Prefs.SetInt("maximumCareerCash", GameManager.careerCash);
	}

	/// <summary>
	/// Colours each stat's price label by the same two tests CheckUpgradeAvailability uses for its
	/// buttons, so a ghosted button matches a MAXED or red label.
	/// </summary>
	public void UpdateUpgradePriceDisplays()
	{
		int _upgradePrice = 0;
		
		for (int i=0; i<4; i++)
		{
			// The price is looked up before the maxed test, so upgradeValue[i] needs an entry at
			// index carNumUpgrades as well.
			_upgradePrice = GameManager.upgradeValue[i][currentStatUpgradeLevel[i]+tempStatUpgradeLevel[i]];
			
			if (currentStatUpgradeLevel[i] + tempStatUpgradeLevel[i] >= GameManager.carNumUpgrades[currentCar][i])
			{
				upgradePrices[i].Text = "MAXED";
				upgradePrices[i].Color = Color.white;
			}
			
			else if (GameManager.careerCash < GameManager.upgradeValue[i][currentStatUpgradeLevel[i]+tempStatUpgradeLevel[i]])
			{
				// Red when the next level costs more than the cash held.
				upgradePrices[i].Color = new Color(198.0f/255.0f, 62.0f/255.0f, 59.0f/255.0f);
				upgradePrices[i].Text = "$"+_upgradePrice;
			}
			
			else
			{
				// Green when the next level is affordable.
				upgradePrices[i].Color = new Color(159.0f/255.0f, 229.0f/255.0f, 159.0f/255.0f);
				upgradePrices[i].Text = "$"+_upgradePrice;
			}
		}
	}

	public void UpgradeTyres(){ UpgradeAttribute(0); }
	public void UpgradeNitro(){ UpgradeAttribute(1); }
	public void UpgradeAccel(){ UpgradeAttribute(2); }
	public void UpgradeSpeed(){ UpgradeAttribute(3); }

	/// <summary>
	/// Applies the same maxed and cash tests as CheckUpgradeAvailability, in the same order; a
	/// refused purchase only prints and changes nothing.
	/// </summary>
	public void UpgradeAttribute (int attributeIndex)
	{
		if (currentStatUpgradeLevel[attributeIndex] + tempStatUpgradeLevel[attributeIndex] >= GameManager.carNumUpgrades[currentCar][attributeIndex]) print("upgrade "+attributeIndex+" at MAX!");
		else if (GameManager.careerCash < GameManager.upgradeValue[attributeIndex][currentStatUpgradeLevel[attributeIndex] + tempStatUpgradeLevel[attributeIndex]]) print("not enough cash!");
		else
		{
			beep(soundUpgrades[attributeIndex]);
			// The price is read before the pending level is raised, so the charge is for the level
			// being bought: with current 1 and pending 0 it costs upgradeValue[i][1], and the next
			// price shown is upgradeValue[i][2].
			int _upgradePrice = GameManager.upgradeValue[attributeIndex][currentStatUpgradeLevel[attributeIndex] + tempStatUpgradeLevel[attributeIndex]];
			// This running total is what UndoUpgrades refunds and what GotoCheckCupSelect tests to
			// decide whether to ask for confirmation.
			cashSpentOnUpgradesThisSession += _upgradePrice;
			GameManager.careerCash -= _upgradePrice;
			tempStatUpgradeLevel[attributeIndex] += 1;
			StartCoroutine( UpdateStatsDisplayForCar(currentCar, 0) );
			CheckUpgradeAvailability();
		}
	}

	/// <summary>
	/// Discards every pending upgrade and refunds the whole session total.
	/// </summary>
	public void UndoUpgrades()
	{
		beep();
		tempStatUpgradeLevel[0]=0;
		tempStatUpgradeLevel[1]=0;
		tempStatUpgradeLevel[2]=0;
		tempStatUpgradeLevel[3]=0;
		// The coroutine draws only after its first yield, so by the time it runs the refund below
		// has already been applied.
		StartCoroutine( UpdateStatsDisplayForCar(currentCar, 0) );
		GameManager.careerCash += cashSpentOnUpgradesThisSession;
		cashSpentOnUpgradesThisSession = 0;
		CheckUpgradeAvailability();
	}

	public void ApplyUpgrades ()
	{
		// Cash is saved first; it already reflects every purchase made since the last save.
		CryptoManager.SetInt("careerCash",GameManager.careerCash);
		
		// Keys are 0-based as everywhere else: car 0 is stored as "car0Tires". Stored levels are
		// current plus pending.
		CryptoManager.SetInt("car"+currentCar+"Tires",currentStatUpgradeLevel[0]+tempStatUpgradeLevel[0]);
		CryptoManager.SetInt("car"+currentCar+"Nitro",currentStatUpgradeLevel[1]+tempStatUpgradeLevel[1]);
		CryptoManager.SetInt("car"+currentCar+"Accel",currentStatUpgradeLevel[2]+tempStatUpgradeLevel[2]);
		CryptoManager.SetInt("car"+currentCar+"Speed",currentStatUpgradeLevel[3]+tempStatUpgradeLevel[3]);
		
		// Pending levels are cleared only after the combined levels have been written, or the
		// saved values would lose them.
		tempStatUpgradeLevel[0]=0;
		tempStatUpgradeLevel[1]=0;
		tempStatUpgradeLevel[2]=0;
		tempStatUpgradeLevel[3]=0;
		
		cashSpentOnUpgradesThisSession = 0;
		
		// The redraw resumes after GetUpgradeLevelsForCar below has reloaded the saved levels, so
		// the bought pips show in the purchased colour.
		StartCoroutine( UpdateStatsDisplayForCar(currentCar, 0) );

		GetUpgradeLevelsForCar(currentCar);
		
		//Unlock gamecenter achievements if player has upgraded car fully
		float totalUpgrades = 0.0f;
		// Each fully upgraded stat adds 25, so a car maxed in all four reaches 100.
		for (int i = 0; i < 4; i++) if (currentStatUpgradeLevel[i] == GameManager.carNumUpgrades[currentCar][i]) totalUpgrades += 25.0f; 
		// Any single maxed stat unlocks Tuner; ProTuner needs all four, since three maxed stats
		// give 75 and only four pass the 99 test.
		if (totalUpgrades > 0)
		{
			print("Higher achievement than 0");
			
			// A missing key or a stored 0 both mean not yet unlocked; the flag is set to 1 after
			// the call.
			if (!P31Prefs.HasKey("achievmentUnlocked_Tuner") || P31Prefs.GetInt("achievmentUnlocked_Tuner") == 0)
			{
				print("Attempting to unlock GameCenter achievement 'Tuner'...");
				SocialKit.UnlockAchievement("Tuner");
				P31Prefs.SetInt("achievmentUnlocked_Tuner", 1);
			}
			
			if (!P31Prefs.HasKey("achievmentUnlocked_ProTuner") || P31Prefs.GetInt("achievmentUnlocked_ProTuner") == 0)
			{
				print("Updating GameCenter achievement 'ProTuner'...");
				
				print("PRESENT ACHIEVEMENT THINGINIY ====== "+totalUpgrades);
				
				if (totalUpgrades >= 99.0f) {
					
				    SocialKit.UpdateAchievement(100, "ProTuner");
				    P31Prefs.SetInt("achievmentUnlocked_ProTuner", 1);
				}
			}
		}
	}

	/// <summary>
	/// Loads saved levels for carNo into currentStatUpgradeLevel; pending levels are left
	/// untouched, and button state is checked against currentCar, not carNo.
	/// </summary>
	public void GetUpgradeLevelsForCar(int carNo)
	{
		currentStatUpgradeLevel[0] = CryptoManager.GetInt("car"+carNo+"Tires");
		currentStatUpgradeLevel[1] = CryptoManager.GetInt("car"+carNo+"Nitro");
		currentStatUpgradeLevel[2] = CryptoManager.GetInt("car"+carNo+"Accel");
		currentStatUpgradeLevel[3] = CryptoManager.GetInt("car"+carNo+"Speed");
		
		CheckUpgradeAvailability();
		textUnlockInCareer.active = false;
	}

	/// <summary>
	/// Ghosts a purchase button when current plus pending reaches the car's upgrade count or the
	/// next price exceeds cash; otherwise enables it.
	/// </summary>
	public void CheckUpgradeAvailability()
	{	
		for (int i = 0; i < 4; i++)
		{
			if (currentStatUpgradeLevel[i] + tempStatUpgradeLevel[i] >= GameManager.carNumUpgrades[currentCar][i]) ghostButton(purchaseButtons[i], true); //Already at max
			else if (GameManager.careerCash < GameManager.upgradeValue[i][currentStatUpgradeLevel[i] + tempStatUpgradeLevel[i]]) ghostButton(purchaseButtons[i], true); //Not enough cash
			else ghostButton(purchaseButtons[i], false); //Otherwise, the upgrade is availible
		}
	}

	public void garageCancel()
	{
		// With garageStore set, leaving the garage goes to the sponsor panel and pending upgrades
		// are refunded.
		if (garageStore)
		{
			panelConfirm.Invoke("Dismiss", 0.0f);
			UndoUpgrades();
			CheckUpgradeAvailability();
			// An empty value stays empty, "cup" stays "cup", and any other value becomes "garage".
			if (sponsorReturn != string.Empty && sponsorReturn != "cup") sponsorReturn = "garage";
			sponsorPanel.Invoke("BringIn", 0.25f);
			sponsorTextContainer.SetActiveRecursively(true);
			garagePanel.Invoke("Dismiss", 0);
			upgradesPanel.Invoke("Dismiss", 0);
			carPerformancePanel.Invoke("Dismiss", 0);
			StartCoroutine( timedActiveRecursively(upgradesTextContainer, false, 0) );
			winningsTextContainer.SetActiveRecursively(false);
			chooseCareerPanel.Invoke("Dismiss", 0);
			careerTrophyCupsContainer.SetActiveRecursively(false);
			UpdateCareerCashDisplay();
			
			// Coming from the cups screen, the cup selection UI is hidden too.
			if (sponsorReturn == "cup")
			{
				cupGUIPanels[0].transform.parent.gameObject.SetActiveRecursively(false);
				winningsTextContainer.SetActiveRecursively(false);
				cupPrizeOverlay.SetActiveRecursively(false);
				cupsPanel.Invoke("Dismiss", 0);
				cupSelectGUI.gameObject.active = false;
				StartCoroutine( timedActiveRecursively(cupSelectOverlayPanel, false, 0) );
				cupLocks[0].transform.parent.gameObject.SetActiveRecursively(false);
				UpdateCareerCashDisplay();		
			}
		} else
		{
			// Without garageStore this dismisses the confirm panel and returns to the upgrades
			// panel, refunding pending upgrades and releasing isBusy.
			beep();
			droidTrack = 8;
			sponsorReturn = string.Empty;
			panelConfirm.Invoke("Dismiss", 0);
			upgradesPanel.Invoke("BringIn", 0.2f); //Subsceens appear as normal so as to prevent button spamming
			//Activate fancy removal in 0.2 seconds
			StartCoroutine( timedActiveRecursively(upgradesTextContainer, true, 0.2f) );
			UndoUpgrades();
			isBusy = false;
		}
	}

	/// <summary>
	/// Saves pending upgrades, then leaves by one of three routes: toward cups when
	/// GotoCheckCupSelect set navToCups, to the sponsor panel when garageStore is set, otherwise
	/// back to car select.
	/// </summary>
	public void garageConfirmSave()
	{
		beep();
		ApplyUpgrades();
		// ApplyUpgrades has already cleared this total; GotoCheckCupSelect below relies on it
		// being zero.
		cashSpentOnUpgradesThisSession = 0;
		panelConfirm.Invoke("Dismiss", 0);
		
		if (navToCups) {
		
		   // GetInt returns 0 for a missing key as well. With the session total now zero,
		   // GotoCheckCupSelect goes straight to GotoCupSelect instead of showing the confirm
		   // panel again.
		   if (UnityEngine.PlayerPrefs.GetInt("newCareerPurshased") == 0) {
		   
		       GotoCheckCupSelect();
		       isBusy = false;
		   }
		   else {
	    		StartCoroutine( timedActiveRecursively(upgradesTextContainer, false, 0) );
	    		upgradesPanel.Invoke("Dismiss", 0);
	    		garagePanel.Invoke("Dismiss", 0);
	    		carPerformancePanel.Invoke("Dismiss", 0);
	    		gotoCups();
	   }
		}
		else if (garageStore)
		{
			if (sponsorReturn != string.Empty && sponsorReturn != "cup") sponsorReturn = "garage";
			beep();
			sponsorPanel.Invoke("BringIn", 0.25f);
			sponsorTextContainer.SetActiveRecursively(true);
			garagePanel.Invoke("Dismiss", 0);
			upgradesPanel.Invoke("Dismiss", 0);
			carPerformancePanel.Invoke("Dismiss", 0);
			StartCoroutine( timedActiveRecursively(upgradesTextContainer, false, 0) );
			winningsTextContainer.SetActiveRecursively(false);
			chooseCareerPanel.Invoke("Dismiss", 0);
			careerTrophyCupsContainer.SetActiveRecursively(false);
			UpdateCareerCashDisplay();
			
			if (sponsorReturn == "cup")
			{
				cupGUIPanels[0].transform.parent.gameObject.SetActiveRecursively(false);
				winningsTextContainer.SetActiveRecursively(false);
				cupPrizeOverlay.SetActiveRecursively(false);
				cupsPanel.Invoke("Dismiss", 0);
				cupSelectGUI.gameObject.active = false;
				StartCoroutine( timedActiveRecursively(cupSelectOverlayPanel, false, 0) );
				cupLocks[0].transform.parent.gameObject.SetActiveRecursively(false);
				UpdateCareerCashDisplay();		
			}
		} else
		{
			beep();
			
			// The GUI stays locked for the whole clip, and panels are brought in 0.2 seconds
			// before it ends.
			StartCoroutine(lockGui(mainCamera.animation["Car-To-Garage"].length));
			garagePanel.Invoke("Dismiss", 0);
			StartCoroutine( timedActiveRecursively(upgradesTextContainer, false, 0) );
			
			carSelectPanel.Invoke("BringIn", mainCamera.animation["Car-To-Garage"].length - 0.2f);
			
			StartCoroutine( timedActiveRecursively(careerTextContainer, true, mainCamera.animation["Car-To-Garage"].length - 0.2f) );
			StartCoroutine( timedActiveRecursively(cashTextContainer, true, mainCamera.animation["Car-To-Garage"].length - 0.2f) );
			winningsTextContainer.SetActiveRecursively(false);
			
			// Starting at the clip's end with speed -1 plays the car-to-garage move backwards,
			// from garage to car.
			mainCamera.animation["Car-To-Garage"].time = mainCamera.animation["Car-To-Garage"].length;
			mainCamera.animation["Car-To-Garage"].speed = -1;
			mainCamera.animation.Play("Car-To-Garage");
			
		}
	}

	//Code for the Career select panel
	public void resetBusy() { isBusy = false; }

	/// <summary>
	/// Guarded by isBusy, which resetBusy clears 0.2 seconds later, so quick repeat taps are
	/// ignored.
	/// </summary>
	public void ChooseCareer0()
	{
		if (isBusy) return;
		isBusy = true;
		droidTrack=9;
		beep();
		
		GameManager.cupCurrentChampionship = 0;
		chooseCareerPanel.Invoke("Dismiss", 0);
		careerTrophyCupsContainer.SetActiveRecursively(false);
		gotoCups();
		// By the time UpdateBanner runs after 0.05 seconds, cupCurrentChampionship is already set.
		Invoke("UpdateBanner", 0.05f);
		GameManager.cup_tracer = 1;
		// Clamps the selected page to the last page of the chosen championship: page 4 with 3
		// pages becomes page 2.
		if (GameManager.currentlySelectedCupPage > GameManager.totalCupPages[GameManager.cupCurrentChampionship] - 1)
			GameManager.currentlySelectedCupPage = GameManager.totalCupPages[GameManager.cupCurrentChampionship] - 1; //Just to make sure the GUIs are updated
		Invoke("resetBusy", 0.2f);
	}

	public void ChooseCareer1()
	{
		if (isBusy) return;
		isBusy = true;
		
		droidTrack=9;
		beep();
		
		GameManager.cupCurrentChampionship = 1;
		chooseCareerPanel.Invoke("Dismiss", 0);
		careerTrophyCupsContainer.SetActiveRecursively(false);
		gotoCups();
		Invoke("UpdateBanner", 0.05f);
		GameManager.cup_tracer = 2;
		if (GameManager.currentlySelectedCupPage > GameManager.totalCupPages[GameManager.cupCurrentChampionship] - 1)
			GameManager.currentlySelectedCupPage = GameManager.totalCupPages[GameManager.cupCurrentChampionship] - 1; //Just to make sure the GUIs are updated
		Invoke("resetBusy", 0.2f);
	}

	public void ChooseCareer2 ()
	{
		if (isBusy) return;
		isBusy = true;

		// The third career stays locked until "newCareerPurshased" is 1; with at least 25000 cash
		// the success panel offers the purchase, otherwise the fail panel appears.
		if (PlayerPrefs.GetInt("newCareerPurshased") == 0) {
		
			if (GameManager.careerCash >= 25000)
			{
				winningsTextContainer.SetActiveRecursively(false);
				chooseCareerPanel.Invoke("Dismiss", 0);
				careerPurchaseSuccess.Invoke("BringIn", 0);
				Invoke("resetBusy", 0.2f);
			} else 
			{
				winningsTextContainer.SetActiveRecursively(false);
				chooseCareerPanel.Invoke("Dismiss", 0);
				careerPurchaseFail.Invoke("BringIn", 0);
				Invoke("resetBusy", 0.2f);
			}
		}
		else if (PlayerPrefs.GetInt("newCareerPurshased") == 1) {
		
		 	GameManager.cupCurrentChampionship = 2;
			careerTrophyCupsContainer.SetActiveRecursively(false);
			chooseCareerPanel.Invoke("Dismiss", 0);
			GameManager.cupCurrentChampionship = 2;
			GameManager.cup_tracer = 3;
			Invoke("UpdateBanner", 0.05f);
			
			// Only after the first visit is the player sent to cups directly; the first time, the
			// car suggestion shows and closeCarSuggestion calls gotoCups.
			if (PlayerPrefs.HasKey("NewCareerMessage")) gotoCups();		
				
			if (GameManager.currentlySelectedCupPage > GameManager.totalCupPages[GameManager.cupCurrentChampionship] - 1)
				GameManager.currentlySelectedCupPage = GameManager.totalCupPages[GameManager.cupCurrentChampionship] - 1; //Just to make sure the GUIs are updated
		
			if (!PlayerPrefs.HasKey("NewCareerMessage"))
			{
				Debug.Log("You need to get a new car, yo!");
				careerCarSuggestion.Invoke("BringIn", 0);
				// The key is stored so the suggestion appears once.
				PlayerPrefs.SetInt("NewCareerMessage", 1);
				winningsTextContainer.SetActiveRecursively(false);
				droidTrack=11;				
			}
				
			Invoke("resetBusy", 0.2f);
		}
		
	}

	public void storeFromAd()
	{
		isBusy = true;
		sponsorReturn = "cupselect";
		beep();
		sponsorPanel.Invoke("BringIn", 0.25f);
		UpdateCareerCashDisplay();
		Invoke("switchBusy", 0.5f);
	}

	public void switchBusy() { isBusy = true; }

	public void purchaseFromAd()
	{
		// Uses the same 25000 threshold as ChooseCareer2; cash is not taken here but in
		// purchaseNewCareer.
		if (GameManager.careerCash >= 25000)
		{
			chooseCareerPanel.Invoke("Dismiss", 0);
			careerPurchaseSuccess.Invoke("BringIn", 0);
		}
		else {
			chooseCareerPanel.Invoke("Dismiss", 0);
			careerPurchaseFail.Invoke("BringIn", 0);
		}
	}

	public void closeCarSuggestion()
	{
		careerCarSuggestion.Invoke("Dismiss", 0);
		
		gotoCups();
		Invoke("UpdateBanner", 0.05f);
		
		winningsTextContainer.SetActiveRecursively(true);
		
		droidTrack=9;
		
	}

	public void purchaseNewCareer ()
	{
		// No cash test here: the balance was checked in ChooseCareer2 or purchaseFromAd before the
		// success panel was shown. The new balance is saved at once.
		GameManager.careerCash -= 25000;
		CryptoManager.SetInt("careerCash", GameManager.careerCash);
		PlayerPrefs.SetInt("newCareerPurshased", 1);
		
		particleEmitter_NewTrophyBurst.gameObject.active = true;
		particleEmitter_NewTrophyBurst.transform.localPosition = new Vector3(-9, 0, 0);
		particleEmitter_NewTrophyBurst.Emit();
		
		beep(soundFirstPlace);
		
		chooseCareerPanel.Invoke("BringIn", 0);
		careerPurchaseSuccess.Invoke("Dismiss", 0);
		careerPurchaseFail.Invoke("Dismiss", 0);
		UpdateCareerCashDisplay();
		
		winningsTextContainer.SetActiveRecursively(true);
		
	}

	public void openStoreFromCareerPurchase()
	{
		careerPurchaseSuccess.Invoke("Dismiss", 0);
		careerPurchaseFail.Invoke("Dismiss", 0);
		sponsorPanel.Invoke("BringIn", 0.25f);
		sponsorReturn = "cupselect";
		isBusy = true;
	}

	public void cancelCareerPurchase()
	{
		chooseCareerPanel.Invoke("BringIn", 0);
		careerPurchaseSuccess.Invoke("Dismiss", 0);
		careerPurchaseFail.Invoke("Dismiss", 0);
		
		winningsTextContainer.SetActiveRecursively(true);
	}

	public void UpdateBanner () 
	{
		// Values other than 0, 1 and 2 leave the banner unchanged.
		if (GameManager.cupCurrentChampionship == 0) champBanner.SetState(0);  //PowerUP banner
		else if (GameManager.cupCurrentChampionship == 1) champBanner.SetState(1);
		else if (GameManager.cupCurrentChampionship == 2) champBanner.SetState(2);
	}

	/// <summary>
	/// Returns from career selection to the garage by playing the Garage-To-Cups clip backwards and
	/// timing each panel against its length.
	/// </summary>
	public void leaveCareerSelection()
	{
		if (isBusy) return;
		
		beep();
		
		chooseCareerPanel.Invoke("Dismiss", 0);
		
		//Hide the Career Cash Panel
		if (GameObject.Find("UI-Container/Panel-CareerCash"))
		{
			// Find is repeated only after the first call has shown the object exists.
			UIBistateInteractivePanel cashPanel = GameObject.Find("UI-Container/Panel-CareerCash").GetComponent<UIBistateInteractivePanel>();
			cashPanel.Invoke("Dismiss", 0);
		} else print("There was no career cash to hide");
		
		//Sort GUIs
		print("leaveCareerSelection()");
		
		beep();
		StartCoroutine(lockGui(mainCamera.animation["Garage-To-Cups"].length));
		garagePanel.Invoke("BringIn", mainCamera.animation["Garage-To-Cups"].length - 0.2f);
		carPerformancePanel.Invoke("BringIn", mainCamera.animation["Garage-To-Cups"].length - 0.2f);
		upgradesPanel.Invoke("BringIn", mainCamera.animation["Garage-To-Cups"].length - 0.1f);
		// Levels are reloaded before the stats coroutine fires at clip length minus 0.1, so the
		// pips reflect saved data.
		GetUpgradeLevelsForCar(currentCar); //update upgrade levels for panel display, undone in garageCancel
		StartCoroutine( UpdateStatsDisplayForCar(currentCar, mainCamera.animation["Garage-To-Cups"].length - 0.1f) );
		StartCoroutine( timedActiveRecursively(winningsTextContainer, true, mainCamera.animation["Garage-To-Cups"].length - 0.2f) );
		StartCoroutine( timedActiveRecursively(upgradesTextContainer, true, mainCamera.animation["Garage-To-Cups"].length - 0.2f) );
		mainCamera.animation["Garage-To-Cups"].time = mainCamera.animation["Garage-To-Cups"].length;
		mainCamera.animation["Garage-To-Cups"].speed = -1;
		mainCamera.animation.Play("Garage-To-Cups");
		
		droidTrack=8;
		
		sponsorReturn = "garage";
	}

	/// <summary>
	/// Asks for confirmation only when cash was spent this session; navToCups then makes
	/// garageConfirmSave head for the cups screen after saving.
	/// </summary>
	public void GotoCheckCupSelect()
	{
		if (cashSpentOnUpgradesThisSession > 0)
		{
		
			navToCups = true;
			isBusy = true;
			panelConfirm.Invoke("BringIn", 0.25f);
			upgradesPanel.Invoke("Dismiss", 0);
			StartCoroutine( timedActiveRecursively(upgradesTextContainer, false, 0) );
			
		} else {
			
			isBusy = false;
			GotoCupSelect();
		}
		
	}
}
