/*
 * Runs the main menu's timed sequences as resumable coroutines. Each Generator class stores its
 * call's arguments and the owning MenuLogic, and its GetEnumerator builds a new Enumerator whose
 * MoveNext is a state machine keyed on _state. The code after the switch (or its default branch)
 * does the first step. Yield(n, value) hands Unity a wait and resumes at case n. YieldDefault(1)
 * followed by return false ends a run, because case 1 returns false on any later call. The
 * sequences share MenuLogic state such as the static isBusy flag, currentCar, the elevator and
 * loadedCars arrays and the main camera's animation clips. Start builds the elevator arrays and
 * spawnOffset that moveElevator later relies on.
 */
using UnityEngine;
using System.Collections;

public partial class MenuLogic : MonoBehaviour
{
	[System.Serializable]
	internal sealed partial class StartGenerator : Boo.Lang.GenericGenerator<UnityEngine.WaitForSeconds>
	{
		/// <summary>
		/// The menu whose fields this start-up sequence reads and sets up; it is passed on to each
		/// enumerator created here.
		/// </summary>
		internal MenuLogic menu;
		
		public StartGenerator(MenuLogic self_)
		{
			menu = self_;
		}
		
		/// <summary>
		/// Each call builds a fresh enumerator that starts from the beginning, so one generator can
		/// be enumerated more than once.
		/// </summary>
		public override System.Collections.Generic.IEnumerator<UnityEngine.WaitForSeconds> GetEnumerator()
		{
			return new MenuLogic.StartGenerator.StartEnumerator(menu);
		}
		
		[System.Serializable]
		internal sealed partial class StartEnumerator : Boo.Lang.GenericGeneratorEnumerator<UnityEngine.WaitForSeconds>, System.Collections.IEnumerator
		{
			/// <summary>
			/// The loop counter and working values are fields so they keep their values between
			/// MoveNext calls.
			/// </summary>
			internal MenuLogic menu;
			internal int i;
			internal UIButton pipTemplate;
			internal string loginPanelName;
			internal string playerName;
			internal float spawnHeight;
			internal UnityEngine.Vector3 spawnPosition;
			internal UnityEngine.Vector3 lapRecordPosition;
			
			public StartEnumerator(MenuLogic self_)
			{
				menu = self_;
			}
			
			/// <summary>
			/// Runs the whole start-up in one pass. The only pause is the 0.2 s wait taken when the
			/// menu must open at cup select; after it, case 2 starts jumpToCups and ends.
			/// </summary>
			public override bool MoveNext()
			{
				switch (_state)
				{
					case 1: 
					{
						return false;
					}
					
					case 2: 
					{
						// On this path the achievement check, the final isBusy clear,
						// WriteCarOwnershipToString and the genericLock update further down are
						// not reached.
						menu.StartCoroutine_Auto(menu.jumpToCups());
						return false;
					}
				}
				// A stored value of 1 turns the camera's audio source off. Any other value,
				// including 0 when the key is absent, turns it on.
				if (UnityEngine.PlayerPrefs.GetInt("user_settings_AudioOn") == 1)
				{
					UnityEngine.Camera.main.audio.playOnAwake = false;
					UnityEngine.Camera.main.audio.enabled = false;
				}
				else
				{
					UnityEngine.Camera.main.audio.enabled = true;
				}
				UnityEngine.Debug.Log(UnityEngine.Application.systemLanguage);
				menu.versionDisplay.text = "Version 1.7.1";
				// On PC builds the career cash is set to 50000 on every start.
				if (GameManager.isPC)
				{
					GameManager.careerCash = 50000;
				}
				// The saved car index is checked against carResourceName. For example, with 8
				// entries a stored 8 or -1 is reset to 0 and written back, so later loads get a
				// valid index.
				menu.currentCar = P31Prefs.GetInt("careerCar", 0);
				if (menu.currentCar >= menu.carResourceName.Length || menu.currentCar < 0)
				{
					menu.currentCar = 0;
					P31Prefs.SetInt("careerCar", menu.currentCar);
				}
				// Paint, lock state and the three pip sets are prepared before any car is spawned.
				// Each pip set is built, synced to current values, then hidden.
				menu.restorePaint();
				menu.LockCars();
				menu.buildSelectPips();
				menu.syncPips();
				menu.hidePips();
				menu.buildTrackSelectPips();
				menu.syncTrackPips();
				menu.hideTrackPips();
				menu.buildQRCarPips();
				menu.syncQRCarPips();
				menu.hideQRPips();
				menu.syncroniseOptions();
				// Held true during setup and cleared near the end. On the cup-select path it is
				// cleared early only when the Credits pref is nonzero.
				MenuLogic.isBusy = true;
				// On HD builds the first options selector position moves up one unit in x and the
				// third moves down one.
				if (GameManager.isHD)
				{
					menu.optionsSelectionObjectPos[0].x = menu.optionsSelectionObjectPos[0].x + 1;
					menu.optionsSelectionObjectPos[2].x = menu.optionsSelectionObjectPos[2].x - 1;
				}
				// Each platform's start position is recorded so moveElevator can put platforms
				// back on fixed floors. loadedCars has two slots: 0 for the shown car and 1 for
				// the car moveElevator brings in.
				menu.elevatorFloorReset = new UnityEngine.Vector3[menu.elevator.Length];
				menu.loadedCars = new UnityEngine.Transform[2];
				for (i = 0; i < menu.elevator.Length; ++i)
				{
					menu.elevatorFloorReset[i] = menu.elevator[i].position;
				}
				// The dummy that carries the platforms during a move starts at floor 1, the middle
				// one, where the current car is shown.
				menu.elevatorDummy.position = menu.elevatorFloorReset[1];
				menu.loadedCars[0] = (UnityEngine.Transform)UnityEngine.Object.Instantiate((UnityEngine.Transform)UnityEngine.Resources.Load(menu.carResourceName[menu.currentCar], typeof(UnityEngine.Transform)));
				menu.loadedCars[0].position = menu.elevator[1].position;
				// spawnOffset is set here and reused by moveElevator, so every spawned car sits
				// the same distance below its platform's position.
				menu.spawnOffset = 0 - 2.1895757F;
				spawnHeight = menu.loadedCars[0].position.y + menu.spawnOffset;
				spawnPosition = menu.loadedCars[0].position;
				spawnPosition.y = spawnHeight;
				menu.loadedCars[0].position = spawnPosition;
				menu.GetUpgradeLevelsForCar(menu.currentCar);
				menu.carName.Text = GameManager.carDisplayName[menu.currentCar];
				menu.checkLockButtons(false);
				// The unlock price shows only for a car whose cached "<display name>_unlocked"
				// entry equals 0 and whose purchase price is not -1. The price gets one colour
				// when it exceeds careerCash and another when the player can afford it.
				if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(menu.cachedCarUnlocks[Boo.Lang.Runtime.RuntimeServices.op_Addition(GameManager.carDisplayName[menu.currentCar], "_unlocked")], 0) && GameManager.carPurchasePrice[menu.currentCar] != -1)
				{
					menu.textUnlockPrice.Text = Boo.Lang.Runtime.RuntimeServices.op_Addition("$", GameManager.carPurchasePrice[menu.currentCar]);
					if (GameManager.carPurchasePrice[menu.currentCar] > GameManager.careerCash)
					{
						menu.textUnlockPrice.Color = new UnityEngine.Color(0.7764706F, 0.24313726F, 0.23137255F);
					}
					else
					{
						menu.textUnlockPrice.Color = new UnityEngine.Color(0.62352943F, 0.8980392F, 0.62352943F);
					}
				}
				// Slot 0 of carStatUpgradePip is the template for 20 clones. The loop overwrites
				// slot 0 too, so afterwards every slot holds a clone and the original is kept only
				// in pipTemplate.
				pipTemplate = menu.carStatUpgradePip[0];
				pipTemplate.transform.parent = menu.carStatUpgradePip[0].transform.parent;
				pipTemplate.transform.position = menu.carStatUpgradePip[0].transform.position;
				pipTemplate.transform.rotation = menu.carStatUpgradePip[0].transform.rotation;
				for (i = 0; i < 20; ++i)
				{
					// Each clone is parented, placed and rotated like the template, given unit
					// scale, and deactivated.
					menu.carStatUpgradePip[i] = (UIButton)UnityEngine.Object.Instantiate(pipTemplate, new UnityEngine.Vector3(0, 0, 0), UnityEngine.Quaternion.identity);
					menu.carStatUpgradePip[i].transform.parent = pipTemplate.transform.parent;
					menu.carStatUpgradePip[i].transform.position = pipTemplate.transform.position;
					menu.carStatUpgradePip[i].transform.rotation = pipTemplate.transform.rotation;
					menu.carStatUpgradePip[i].transform.localScale = new UnityEngine.Vector3(1, 1, 1);
					menu.carStatUpgradePip[i].gameObject.active = false;
				}
				// The template object stays active, but its renderer is off so it does not draw
				// next to the clones.
				pipTemplate.gameObject.renderer.enabled = false;
				menu.careerRaceScreen = UnityEngine.GameObject.Find("CareerRaceScreen");
				menu.quickRaceScreen = UnityEngine.GameObject.Find("QuickRaceScreen");
				UnityEngine.AudioListener.volume = 1;
				// Android builds use the Android login panel and all other builds the iOS one.
				// GameObject.Find returns null when no active object has that name, so the
				// GetComponent call below needs that panel active in the scene.
				if (GameManager.isDroid)
				{
					loginPanelName = "Panel-Login-Android";
				}
				else
				{
					loginPanelName = "Panel-Login-IOS";
				}
				menu.loginPanel = (UIBistateInteractivePanel)UnityEngine.GameObject.Find(loginPanelName).GetComponent(typeof(UIBistateInteractivePanel));
				// The saved player name, or "Enter Name" if none is stored, goes into the panel's
				// text box while the panel is briefly active. The panel is then hidden again.
				playerName = UnityEngine.PlayerPrefs.GetString("playerName", "Enter Name");
				menu.loginPanel.transform.gameObject.active = true;
				((SpriteText)menu.loginPanel.transform.Find("Textbox/control_text").GetComponent(typeof(SpriteText))).Text = playerName;
				menu.loginPanel.transform.gameObject.active = false;
				// On non-HD builds the lap record label's x scales with the aspect ratio. At
				// 1024x768, 10*1024/768 = 13.33, and 0.715*13.33 is about 9.53.
				if (!GameManager.isHD)
				{
					lapRecordPosition = menu.quickRaceTrackLapRecord.gameObject.transform.localPosition;
					lapRecordPosition.x = 0.715F * (10F * UnityEngine.Screen.width / UnityEngine.Screen.height);
					menu.quickRaceTrackLapRecord.gameObject.transform.localPosition = lapRecordPosition;
				}
				// Flags set before this menu loads choose the opening screen. Each flag is cleared
				// once used so it does not trigger again.
				if (GameManager.mainMenu_LaunchAtQuickRaceTrackSelect)
				{
					GameManager.mainMenu_LaunchAtQuickRaceTrackSelect = false;
					// race_Track minus one gives the map index (track 3 gives currentQuickMap 2).
					// The saved temporary skin plus one gives quickCarSkin.
					menu.currentQuickMap = GameManager.race_Track - 1;
					menu.currentQuickCar = GameManager.localPlayer.carType;
					menu.quickCarSkin = P31Prefs.GetInt("P1_QRSkinTemp", 0) + 1;
					menu.StartCoroutine_Auto(menu.jumpToQRTrackSelect());
				}
				else
				{
					if (GameManager.mainMenu_LaunchAtCareerCupSelect)
					{
						if (UnityEngine.PlayerPrefs.GetInt("Credits") != 0)
						{
							MenuLogic.isBusy = false;
						}
						GameManager.mainMenu_LaunchAtCareerCupSelect = false;
						menu.currentQuickMap = GameManager.race_Track - 1;
						menu.currentQuickCar = GameManager.localPlayer.carType;
						// Waits 0.2 s before opening the cup screen, then resumes at case 2.
						return Yield(2, new UnityEngine.WaitForSeconds(0.2F));
					}
					// mainMenu_LaunchAtMultiplayer is set by gotoColdStartFeedback. When it is
					// set, it is cleared here and the animMainMenu intro is skipped.
					if (menu.mainMenu_LaunchAtMultiplayer)
					{
						menu.mainMenu_LaunchAtMultiplayer = false;
					}
					else
					{
						menu.StartCoroutine_Auto(menu.animMainMenu(0, 1.3F));
					}
				}
				// Sends the HoHoHo achievement at most once per stored key. This happens only when
				// the car at display index 11 is cached as unlocked, no "unlockedSanta" key exists
				// yet and Game Center is active; the key is then set.
				if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(menu.cachedCarUnlocks[Boo.Lang.Runtime.RuntimeServices.op_Addition(GameManager.carDisplayName[11], "_unlocked")], 1) && !CryptoManager.HasKey("unlockedSanta") && SocialKit.isGameCenterActive)
				{
					SocialKit.UnlockAchievement("HoHoHo");
					CryptoManager.SetInt("unlockedSanta", 1);
				}
				MenuLogic.isBusy = false;
				menu.WriteCarOwnershipToString();
				menu.genericLock.active = false;
				YieldDefault(1);
				return false;
			}
			
		}
		
		
	}
	/// <summary>
	/// Waits delay seconds in a single WaitForSeconds, then calls the parameterless syncPips once
	/// and ends. A delay of 0 still passes through one yield.
	/// </summary>
	[System.Serializable]
	internal sealed class SyncPipsGenerator : Boo.Lang.GenericGenerator<UnityEngine.WaitForSeconds>
	{
		internal float delay;
		
		internal MenuLogic menu;
		
		public SyncPipsGenerator(float delay, MenuLogic self_)
		{
			this.delay = delay;
			menu = self_;
		}
		
		public override System.Collections.Generic.IEnumerator<UnityEngine.WaitForSeconds> GetEnumerator()
		{
			return new MenuLogic.SyncPipsGenerator.SyncPipsEnumerator(delay, menu);
		}
		
		[System.Serializable]
		internal sealed class SyncPipsEnumerator : Boo.Lang.GenericGeneratorEnumerator<UnityEngine.WaitForSeconds>, System.Collections.IEnumerator
		{
			internal float delay;
			
			internal MenuLogic menu;
			
			public SyncPipsEnumerator(float delay, MenuLogic self_)
			{
				this.delay = delay;
				menu = self_;
			}
			
			public override bool MoveNext()
			{
				switch (_state)
				{
					case 1: 
					{
						return false;
					}
					
					case 2: 
					{
						menu.syncPips();
						YieldDefault(1);
						return false;
					}
				}
				return Yield(2, new UnityEngine.WaitForSeconds(delay));
			}
			
		}
		
		
	}
	/// <summary>
	/// Opens quick-race track select directly. The camera is posed at the end of Start-To-Quick,
	/// and the track panel is invoked to slide in after 1 s. After the same 1 s this coroutine
	/// syncs the track pips.
	/// </summary>
	[System.Serializable]
	internal sealed class JumpToQRTrackSelectGenerator : Boo.Lang.GenericGenerator<UnityEngine.WaitForSeconds>
	{
		internal MenuLogic menu;
		
		public JumpToQRTrackSelectGenerator(MenuLogic self_)
		{
			menu = self_;
		}
		
		public override System.Collections.Generic.IEnumerator<UnityEngine.WaitForSeconds> GetEnumerator()
		{
			return new MenuLogic.JumpToQRTrackSelectGenerator.JumpToQRTrackSelectEnumerator(menu);
		}
		
		[System.Serializable]
		internal sealed class JumpToQRTrackSelectEnumerator : Boo.Lang.GenericGeneratorEnumerator<UnityEngine.WaitForSeconds>, System.Collections.IEnumerator
		{
			internal MenuLogic menu;
			
			public JumpToQRTrackSelectEnumerator(MenuLogic self_)
			{
				menu = self_;
			}
			
			public override bool MoveNext()
			{
				switch (_state)
				{
					case 1: 
					{
						return false;
					}
					
					case 2: 
					{
						menu.syncTrackPips();
						menu.droidTrack = 2;
						YieldDefault(1);
						return false;
					}
				}
				// Setting the clip's time to its length, enabling it and sampling once poses the
				// camera at the clip's last frame without playing it.
				menu.mainCamera.animation["Start-To-Quick"].time = menu.mainCamera.animation["Start-To-Quick"].length;
				menu.mainCamera.animation["Start-To-Quick"].enabled = true;
				menu.mainCamera.animation.Sample();
				// Stops the 3D menu buttons' animation so they do not keep animating behind the
				// track screen.
				menu.animated3DButtons.animation.Stop();
				menu.quickRaceTrackPanel.Invoke("BringIn", 1);
				menu.quickRaceGUI.gameObject.active = true;
				// Loads the select screen for the current map with no delay. currentQuickMap must
				// be a valid index into quickRaceTrackSelectScreens.
				menu.StartCoroutine_Auto(menu.LoadQuickRaceTrackScreen(GameManager.quickRaceTrackSelectScreens[menu.currentQuickMap], 0));
				menu.UpdateQuickRaceTrackLapTime();
				return Yield(2, new UnityEngine.WaitForSeconds(1));
			}
			
		}
		
		
	}
	/// <summary>
	/// Opens the career cup screen straight from the garage camera pose. It waits for the cup
	/// display to finish updating before showing the trophy and winnings.
	/// </summary>
	[System.Serializable]
	internal sealed class JumpToCupsGenerator : Boo.Lang.GenericGenerator<UnityEngine.Coroutine>
	{
		internal MenuLogic menu;
		
		public JumpToCupsGenerator(MenuLogic self_)
		{
			menu = self_;
		}
		
		public override System.Collections.Generic.IEnumerator<UnityEngine.Coroutine> GetEnumerator()
		{
			return new MenuLogic.JumpToCupsGenerator.JumpToCupsEnumerator(menu);
		}
		
		[System.Serializable]
		internal sealed class JumpToCupsEnumerator : Boo.Lang.GenericGeneratorEnumerator<UnityEngine.Coroutine>, System.Collections.IEnumerator
		{
			internal MenuLogic menu;
			
			public JumpToCupsEnumerator(MenuLogic self_)
			{
				menu = self_;
			}
			
			public override bool MoveNext()
			{
				switch (_state)
				{
					case 1: 
					{
						return false;
					}
					
					case 2: 
					{
						// isBusy is set again here and is not cleared by this coroutine.
						MenuLogic.isBusy = true;
						menu.StartCoroutine_Auto(menu.NewCupTrophy(GameManager.cupCurrentRace[GameManager.cupCurrentChampionship]));
						menu.updatingCupScreen = false;
						menu.winningsTextContainer.SetActiveRecursively(true);
						menu.UpdateCareerCashDisplay();
						menu.droidTrack = 9;
						// UpdateBanner runs 0.05 s later through Invoke, after the winnings
						// container has been activated.
						menu.Invoke("UpdateBanner", 0.05F);
						YieldDefault(1);
						return false;
					}
				}
				MenuLogic.isBusy = true;
				menu.updatingCupScreen = true;
				menu.sponsorReturn = "cup";
				menu.mainCamera.animation["Garage-To-Cups"].time = menu.mainCamera.animation["Garage-To-Cups"].length;
				menu.mainCamera.animation["Garage-To-Cups"].enabled = true;
				menu.mainCamera.animation.Sample();
				menu.animated3DButtons.animation.Stop();
				menu.cupSelectGUI.gameObject.active = true;
				menu.StartCoroutine_Auto(menu.timedActive(menu.cupSelectGUI.gameObject, true, 0));
				menu.StartCoroutine_Auto(menu.timedActiveRecursively(menu.cupSelectOverlayPanel, true, 0));
				// Yielding the Coroutine from StartCoroutine makes Unity resume this one only
				// after UpdateCupDisplay completes. updatingCupScreen stays true until then.
				return Yield(2, menu.StartCoroutine_Auto(menu.UpdateCupDisplay(0, false, true)));
			}
			
		}
		
		
	}
	/// <summary>
	/// Public entry for the car-change elevator. Each call returns a new enumerator, which does
	/// nothing until passed to StartCoroutine. dir 0 moves to the next car and any other value
	/// moves back one.
	/// </summary>
	public virtual IEnumerator moveElevator(int dir)
	{
		return new MoveElevatorGenerator(dir, this).GetEnumerator();
	}
	[System.Serializable]
	internal sealed class MoveElevatorGenerator : Boo.Lang.GenericGenerator<object>
	{
		internal int dir;
		
		internal MenuLogic menu;
		
		public MoveElevatorGenerator(int dir, MenuLogic self_)
		{
			this.dir = dir;
			menu = self_;
		}
		
		public override System.Collections.Generic.IEnumerator<object> GetEnumerator()
		{
			return new MenuLogic.MoveElevatorGenerator.MoveElevatorEnumerator(dir, menu);
		}
		
		[System.Serializable]
		internal sealed class MoveElevatorEnumerator : Boo.Lang.GenericGeneratorEnumerator<object>, System.Collections.IEnumerator
		{
			/// <summary>
			/// target, startPosition and progress drive the lerp across frames. swap is scratch
			/// space for rotating the arrays.
			/// </summary>
			internal UnityEngine.Vector3 target;
			
			internal int index;
			
			internal UnityEngine.Vector3 startPosition;
			
			internal float progress;
			
			internal UnityEngine.Transform swap;
			
			internal float spawnHeight;
			
			internal UnityEngine.Vector3 spawnPosition;
			
			internal float otherSpawnHeight;
			
			internal UnityEngine.Vector3 otherSpawnPosition;
			
			internal int dir;
			
			internal MenuLogic menu;
			
			public MoveElevatorEnumerator(int dir, MenuLogic self_)
			{
				this.dir = dir;
				menu = self_;
			}
			
			/// <summary>
			/// The first step spawns the incoming car and yields one frame. Case 2 parents the
			/// platforms and both cars to elevatorDummy. Each later frame (case 3) advances the
			/// lerp until the move is done; then everything is unparented, reset and rotated.
			/// </summary>
			public override bool MoveNext()
			{
				switch (_state)
				{
					case 1: 
					{
						return false;
					}
					
					case 2: 
					{
						// Making the platforms and both cars children of the dummy lets a single
						// position change move them together. Both loadedCars slots must be filled
						// by now.
						for (index = 0; index < menu.elevator.Length; ++index)
						{
							menu.elevator[index].parent = menu.elevatorDummy;
						}
						menu.loadedCars[0].parent = menu.elevatorDummy;
						menu.loadedCars[1].parent = menu.elevatorDummy;
						menu.carName.Text = GameManager.carDisplayName[menu.currentCar];
						startPosition = menu.elevatorDummy.position;
						progress = 0;
						break;
					}
					
					case 3: 
					{
						break;
					}
					
					default: 
					{
						// isElevating and isBusy stay true for the whole move and are cleared at
						// the end.
						menu.isElevating = true;
						MenuLogic.isBusy = true;
						// With dir 0 the dummy heads for floor 0 and the next car loads at floor
						// 2; with 5 cars, currentCar 4 wraps to 0. Otherwise the dummy heads for
						// floor 2, the previous car loads at floor 0, and currentCar 0 wraps to 4.
						if (dir == 0)
						{
							target = menu.elevatorFloorReset[0];
							menu.currentCar = menu.currentCar + 1;
							if (menu.currentCar >= menu.carResourceName.Length)
							{
								menu.currentCar = 0;
							}
							menu.loadedCars[1] = (UnityEngine.Transform)UnityEngine.Object.Instantiate((UnityEngine.Transform)UnityEngine.Resources.Load(menu.carResourceName[menu.currentCar], typeof(UnityEngine.Transform)));
							menu.loadedCars[1].position = menu.elevatorFloorReset[2];
							// The incoming car gets the same spawnOffset below its platform that
							// Start gave the first car.
							spawnHeight = menu.loadedCars[1].position.y + menu.spawnOffset;
							spawnPosition = menu.loadedCars[1].position;
							spawnPosition.y = spawnHeight;
							menu.loadedCars[1].position = spawnPosition;
						}
						else
						{
							target = menu.elevatorFloorReset[2];
							menu.currentCar = menu.currentCar - 1;
							if (menu.currentCar < 0)
							{
								menu.currentCar = menu.carResourceName.Length - 1;
							}
							menu.loadedCars[1] = (UnityEngine.Transform)UnityEngine.Object.Instantiate((UnityEngine.Transform)UnityEngine.Resources.Load(menu.carResourceName[menu.currentCar], typeof(UnityEngine.Transform)));
							menu.loadedCars[1].position = menu.elevatorFloorReset[0];
							otherSpawnHeight = menu.loadedCars[1].position.y + menu.spawnOffset;
							otherSpawnPosition = menu.loadedCars[1].position;
							otherSpawnPosition.y = otherSpawnHeight;
							menu.loadedCars[1].position = otherSpawnPosition;
						}
						return YieldDefault(2);
					}
				}
				// progress grows by deltaTime*elevatorSpeed each frame. Speed 2 at 60 fps adds
				// about 0.033, so the move takes about 30 frames. It stops when progress reaches
				// 0.99 or doubleMove is set, and the dummy then snaps to target.
				if (!(progress >= 0.99F) && !menu.doubleMove)
				{
					progress += UnityEngine.Time.deltaTime * menu.elevatorSpeed;
					menu.elevatorDummy.position = UnityEngine.Vector3.Lerp(startPosition, target, progress);
					return YieldDefault(3);
				}
				UnityEngine.MonoBehaviour.print("Move completed");
				menu.elevatorDummy.position = target;
				menu.syncPips();
				menu.checkLockButtons(true);
				// The dummy returns to the middle floor only after unparenting, so the platforms
				// stay where the move left them.
				for (index = 0; index < menu.elevator.Length; ++index)
				{
					menu.elevator[index].parent = null;
				}
				menu.loadedCars[0].parent = null;
				menu.loadedCars[1].parent = null;
				menu.elevatorDummy.position = menu.elevatorFloorReset[1];
				// Rotates the platform array so index 1 is again the middle platform. For dir 0,
				// [a,b,c] becomes [b,c,a] with a moved to floor 2. Otherwise [a,b,c] becomes
				// [c,a,b] with c moved to floor 0.
				if (dir == 0)
				{
					menu.elevator[0].position = menu.elevatorFloorReset[2];
					swap = menu.elevator[0];
					menu.elevator[0] = menu.elevator[1];
					menu.elevator[1] = menu.elevator[2];
					menu.elevator[2] = swap;
				}
				else
				{
					menu.elevator[2].position = menu.elevatorFloorReset[0];
					swap = menu.elevator[0];
					menu.elevator[0] = menu.elevator[2];
					menu.elevator[2] = menu.elevator[1];
					menu.elevator[1] = swap;
				}
				// The swap puts the new car in slot 0. The old car, now in slot 1, is destroyed
				// and a garbage collection is forced.
				swap = menu.loadedCars[0];
				menu.loadedCars[0] = menu.loadedCars[1];
				menu.loadedCars[1] = swap;
				UnityEngine.Object.Destroy(menu.loadedCars[1].gameObject);
				System.GC.Collect();
				// The new selection is saved as careerCar, and isBusy, isElevating and doubleMove
				// are all reset.
				P31Prefs.SetInt("careerCar", menu.currentCar);
				MenuLogic.isBusy = false;
				menu.isElevating = false;
				menu.doubleMove = false;
				YieldDefault(1);
				return false;
			}
			
		}
		
		
	}
	/// <summary>
	/// Opens the career car screen. With requireTute, the camera move plays first and the tutorial
	/// prefab is spawned; the panels appear only after isBusy is cleared. Without it, the panels
	/// are timed to the camera clip.
	/// </summary>
	[System.Serializable]
	internal sealed class OpenCareerPanelsGenerator : Boo.Lang.GenericGenerator<UnityEngine.WaitForSeconds>
	{
		internal bool requireTute;
		
		internal MenuLogic menu;
		
		public OpenCareerPanelsGenerator(bool requireTute, MenuLogic self_)
		{
			this.requireTute = requireTute;
			menu = self_;
		}
		
		public override System.Collections.Generic.IEnumerator<UnityEngine.WaitForSeconds> GetEnumerator()
		{
			return new MenuLogic.OpenCareerPanelsGenerator.OpenCareerPanelsEnumerator(requireTute, menu);
		}
		
		[System.Serializable]
		internal sealed class OpenCareerPanelsEnumerator : Boo.Lang.GenericGeneratorEnumerator<UnityEngine.WaitForSeconds>, System.Collections.IEnumerator
		{
			internal bool requireTute;
			
			internal MenuLogic menu;
			
			public OpenCareerPanelsEnumerator(bool requireTute, MenuLogic self_)
			{
				this.requireTute = requireTute;
				menu = self_;
			}
			
			public override bool MoveNext()
			{
				switch (_state)
				{
					case 1: 
					{
						return false;
					}
					
					case 2: 
					{
						// After spawning, break falls through to the check below, which yields
						// every frame (case 3) while isBusy is true. This coroutine does not clear
						// isBusy.
						UnityEngine.Object.Instantiate((UnityEngine.Transform)UnityEngine.Resources.Load("tutorial_Career", typeof(UnityEngine.Transform)));
						break;
					}
					
					case 3: 
					{
						break;
					}
					
					case 4: 
					{
						if (menu.unlockText)
						{
							menu.textUnlockInCareer.active = true;
							menu.genericLock.active = true;
						}
						if (menu.leaveLocked)
						{
							menu.genericLock.active = true;
						}
						YieldDefault(1);
						return false;
					}
					
					default: 
					{
						// Tutorial path: isBusy is set and Start-To-Car plays from the start. The
						// wait equals the clip's length, after which case 2 spawns
						// tutorial_Career.
						if (requireTute)
						{
							MenuLogic.isBusy = true;
							menu.mainCamera.animation.Rewind("Start-To-Car");
							menu.mainCamera.animation["Start-To-Car"].speed = 1;
							menu.mainCamera.animation.Play("Start-To-Car");
							return Yield(2, new UnityEngine.WaitForSeconds(menu.mainCamera.animation["Start-To-Car"].length));
						}
						// Non-tutorial path: panels, text containers and stats are scheduled 0.2 s
						// before the clip ends, so a 1.5 s clip brings them in at 1.3 s. GUI input
						// is locked for the full clip length.
						menu.StartCoroutine_Auto(menu.lockGui(menu.mainCamera.animation["Start-To-Car"].length));
						menu.carPerformancePanel.Invoke("BringIn", menu.mainCamera.animation["Start-To-Car"].length - 0.2F);
						menu.carSelectPanel.Invoke("BringIn", menu.mainCamera.animation["Start-To-Car"].length - 0.2F);
						menu.GetUpgradeLevelsForCar(menu.currentCar);
						menu.StartCoroutine_Auto(menu.timedActiveRecursively(menu.careerTextContainer, true, menu.mainCamera.animation["Start-To-Car"].length - 0.2F));
						menu.StartCoroutine_Auto(menu.timedActiveRecursively(menu.cashTextContainer, true, menu.mainCamera.animation["Start-To-Car"].length - 0.2F));
						menu.StartCoroutine_Auto(menu.UpdateStatsDisplayForCar(menu.currentCar, menu.mainCamera.animation["Start-To-Car"].length - 0.199999F));
						menu.GetUpgradeLevelsForCar(menu.currentCar);
						menu.StartCoroutine_Auto(menu.UpdateStatsDisplayForCar(menu.currentCar, 0.4F));
						menu.mainCamera.animation.Rewind("Start-To-Car");
						menu.mainCamera.animation["Start-To-Car"].speed = 1;
						menu.mainCamera.animation.Play("Start-To-Car");
						menu.StartCoroutine_Auto(menu.syncPips(menu.mainCamera.animation["Start-To-Car"].length - 0.19F));
						// Waits 2 s. Case 4 then shows the unlock text and lock when unlockText is
						// set, or just the lock when leaveLocked is set.
						return Yield(4, new UnityEngine.WaitForSeconds(2));
					}
				}
				if (MenuLogic.isBusy)
				{
					return YieldDefault(3);
				}
				// End of the tutorial path: panels and text appear with no delay, and
				// tutorialCareer is saved as 1.
				menu.StartCoroutine_Auto(menu.timedActiveRecursively(menu.careerTextContainer, true, 0));
				menu.StartCoroutine_Auto(menu.timedActiveRecursively(menu.cashTextContainer, true, 0));
				menu.carPerformancePanel.Invoke("BringIn", 0);
				menu.carSelectPanel.Invoke("BringIn", 0);
				menu.GetUpgradeLevelsForCar(menu.currentCar);
				menu.StartCoroutine_Auto(menu.UpdateStatsDisplayForCar(menu.currentCar, 0));
				P31Prefs.SetInt("tutorialCareer", 1);
				menu.syncPips();
				YieldDefault(1);
				return false;
			}
			
		}
		
		
	}
	/// <summary>
	/// Moves the menu to the multiplayer screen in online invite mode. Once WaitForCamera finishes,
	/// it marks the facilitator as being on the multiplayer menu.
	/// </summary>
	[System.Serializable]
	internal sealed class GotoColdStartFeedbackGenerator : Boo.Lang.GenericGenerator<UnityEngine.Coroutine>
	{
		internal MenuLogic menu;
		
		public GotoColdStartFeedbackGenerator(MenuLogic self_)
		{
			menu = self_;
		}
		
		public override System.Collections.Generic.IEnumerator<UnityEngine.Coroutine> GetEnumerator()
		{
			return new MenuLogic.GotoColdStartFeedbackGenerator.GotoColdStartFeedbackEnumerator(menu);
		}
		
		[System.Serializable]
		internal sealed class GotoColdStartFeedbackEnumerator : Boo.Lang.GenericGeneratorEnumerator<UnityEngine.Coroutine>, System.Collections.IEnumerator
		{
			internal MenuLogic menu;
			
			public GotoColdStartFeedbackEnumerator(MenuLogic self_)
			{
				menu = self_;
			}
			
			public override bool MoveNext()
			{
				switch (_state)
				{
					case 1: 
					{
						return false;
					}
					
					case 2: 
					{
						menu.mmrGameCenterFacilitator.OnMultiplayerMenu = true;
						YieldDefault(1);
						return false;
					}
				}
				UnityEngine.Debug.Log("gotoColdStartFeedback");
				menu.StartCoroutine("UpdateLoginPanelButtonStatus");
				// Start reads this flag; when it is set, Start clears it and skips the main-menu
				// intro.
				menu.mainMenu_LaunchAtMultiplayer = true;
				menu.multiplayerMenuObject.active = true;
				menu.multiplayerGUILogic.Activate();
				menu.StartCoroutine_Auto(menu.lockGui(menu.mainCamera.animation["Start-To-Multi"].length));
				menu.mainCamera.animation.Rewind("Start-To-Multi");
				menu.mainCamera.animation["Start-To-Multi"].speed = 1;
				menu.mainCamera.animation.Play("Start-To-Multi");
				menu.animated3DButtons.SetActiveRecursively(false);
				menu.animated3DButtons.animation.Stop();
				menu.multiplayerMenuObject.active = true;
				menu.multiplayerMenuObject.SendMessage("SetOnlineInviteMode");
				// Yielding the Coroutine from WaitForCamera resumes case 2 only after that
				// coroutine ends.
				return Yield(2, menu.StartCoroutine(menu.WaitForCamera()));
			}
			
		}
		
		
	}
	/// <summary>
	/// Waits 1 s, then calls ChooseMultiplayerFeedback once.
	/// </summary>
	[System.Serializable]
	internal sealed class RetryChooseMultiplayerFeedbackGenerator : Boo.Lang.GenericGenerator<UnityEngine.WaitForSeconds>
	{
		internal MenuLogic menu;
		
		public RetryChooseMultiplayerFeedbackGenerator(MenuLogic self_)
		{
			menu = self_;
		}
		
		public override System.Collections.Generic.IEnumerator<UnityEngine.WaitForSeconds> GetEnumerator()
		{
			return new MenuLogic.RetryChooseMultiplayerFeedbackGenerator.RetryChooseMultiplayerFeedbackEnumerator(menu);
		}
		
		[System.Serializable]
		internal sealed class RetryChooseMultiplayerFeedbackEnumerator : Boo.Lang.GenericGeneratorEnumerator<UnityEngine.WaitForSeconds>, System.Collections.IEnumerator
		{
			internal MenuLogic menu;
			
			public RetryChooseMultiplayerFeedbackEnumerator(MenuLogic self_)
			{
				menu = self_;
			}
			
			public override bool MoveNext()
			{
				switch (_state)
				{
					case 1: 
					{
						return false;
					}
					
					case 2: 
					{
						menu.ChooseMultiplayerFeedback();
						YieldDefault(1);
						return false;
					}
				}
				return Yield(2, new UnityEngine.WaitForSeconds(1));
			}
			
		}
		
		
	}
	/// <summary>
	/// Blocks UI input and shows a lobby notice for timeToWait seconds, then closes the notice,
	/// unblocks input and refreshes the feedback text. The UI-Manager object is looked up at both
	/// steps, and GetComponent on a null Find result throws.
	/// </summary>
	[System.Serializable]
	internal sealed class LockGUIBeforeConnectionGenerator : Boo.Lang.GenericGenerator<UnityEngine.WaitForSeconds>
	{
		internal float timeToWait;
		
		internal MenuLogic menu;
		
		public LockGUIBeforeConnectionGenerator(float timeToWait, MenuLogic self_)
		{
			this.timeToWait = timeToWait;
			menu = self_;
		}
		
		public override System.Collections.Generic.IEnumerator<UnityEngine.WaitForSeconds> GetEnumerator()
		{
			return new MenuLogic.LockGUIBeforeConnectionGenerator.LockGUIBeforeConnectionEnumerator(timeToWait, menu);
		}
		
		[System.Serializable]
		internal sealed class LockGUIBeforeConnectionEnumerator : Boo.Lang.GenericGeneratorEnumerator<UnityEngine.WaitForSeconds>, System.Collections.IEnumerator
		{
			internal float timeToWait;
			
			internal MenuLogic menu;
			
			public LockGUIBeforeConnectionEnumerator(float timeToWait, MenuLogic self_)
			{
				this.timeToWait = timeToWait;
				menu = self_;
			}
			
			public override bool MoveNext()
			{
				switch (_state)
				{
					case 1: 
					{
						return false;
					}
					
					case 2: 
					{
						menu.CloseMPNotification();
						((UIManager)UnityEngine.GameObject.Find("UI-Manager").GetComponent(typeof(UIManager))).blockInput = false;
						menu.UpdateFeedbackMenuText();
						YieldDefault(1);
						return false;
					}
				}
				((UIManager)UnityEngine.GameObject.Find("UI-Manager").GetComponent(typeof(UIManager))).blockInput = true;
				menu.ShowMPNotification("Returning to Multiplayer Lobby.");
				return Yield(2, new UnityEngine.WaitForSeconds(timeToWait));
			}
			
		}
		
		
	}
	[System.Serializable]
	internal sealed partial class DelayedMenuChangeGenerator : Boo.Lang.GenericGenerator<UnityEngine.WaitForSeconds>
	{
		internal MultiplayerGUIState menuToChangeTo;
		
		internal MenuLogic menu;
		
		public DelayedMenuChangeGenerator(MultiplayerGUIState menuToChangeTo, MenuLogic self_)
		{
			this.menuToChangeTo = menuToChangeTo;
			menu = self_;
		}
		
		public override System.Collections.Generic.IEnumerator<UnityEngine.WaitForSeconds> GetEnumerator()
		{
			return new MenuLogic.DelayedMenuChangeGenerator.DelayedMenuChangeEnumerator(menuToChangeTo, menu);
		}
		
		[System.Serializable]
		internal sealed partial class DelayedMenuChangeEnumerator : Boo.Lang.GenericGeneratorEnumerator<UnityEngine.WaitForSeconds>, System.Collections.IEnumerator
		{
			internal MultiplayerGUIState menuToChangeTo;
			
			internal MenuLogic menu;
			
			public DelayedMenuChangeEnumerator(MultiplayerGUIState menuToChangeTo, MenuLogic self_)
			{
				this.menuToChangeTo = menuToChangeTo;
				menu = self_;
			}
			
			/// <summary>
			/// Waits one second, then passes the state on to MPMenuNewState.
			/// </summary>
			public override bool MoveNext()
			{
				switch (_state)
				{
					case 1: 
					{
						return false;
					}
					
					case 2: 
					{
						menu.MPMenuNewState(menuToChangeTo);
						YieldDefault(1);
						return false;
					}
				}
				// If the MenuLogic's object is deactivated or destroyed during this wait, Unity
				// stops the coroutine and MPMenuNewState is not called.
				return Yield(2, new UnityEngine.WaitForSeconds(1));
			}
		}
	}
}
