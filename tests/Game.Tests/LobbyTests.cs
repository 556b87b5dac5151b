using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>The racing title's network lobby (MultiplayerGUI with MenuLogic's multiplayer panels),
/// played as the start host does; a second player is a second start host, another process.</summary>
public class LobbyTests
{
	/// <summary>Boots the racing title on a fresh session as a player called Anna, and waits past the
	/// menu's first second.</summary>
	static Player Boot()
	{
		NetworkTests.FreshSession();
		GameManager.game_Mode = gameMode.none;
		GameManager.twoPlayerMode = false;
		MenuLogic.isBusy = false;
		Player p = new Player(null);
		PlayerPrefs.SetString("playerName", "Anna");
		p.Host.Start("Init");
		p.Run("frames 40");
		return p;
	}

	/// <summary>Into the network multiplayer menus the one way the menu has (the online-invite cold
	/// start, which the Game Center stand-in refuses), then Wi-Fi: the search begins.</summary>
	const string EnterMultiplayer = "send MenuLogic gotoColdStartFeedback";
	static readonly string[] ChooseWiFi = { EnterMultiplayer, "frames 60", "send MenuLogic CloseMPErrorPanel", "send MenuLogic ChooseWiFi" };

	static MultiplayerGUI Lobby() { return (MultiplayerGUI)UnityEngine.Object.FindObjectOfType(typeof(MultiplayerGUI)); }

	/// <summary>Hosts a LAN game: Wi-Fi, then the host button.</summary>
	static void Host(Player p)
	{
		p.Run(ChooseWiFi);
		p.Run("frames 15", "send MenuLogic SwitchToHostMode", "frames 15");
	}

	/// <summary>A guest started, gone into Wi-Fi and joined to this host's game.</summary>
	static Guest Join(Player host)
	{
		Guest guest = new Guest();
		guest.Run("frames 40");
		guest.Run(ChooseWiFi);
		guest.Play(host, () => Lobby().players.Count == 2, "the guest joins");
		return guest;
	}

	[Fact]
	public void HostALanGame()
	{
		Player p = Boot();
		Host(p);
		Assert.Equal(NetworkPeerType.Server, Network.peerType);
		string screen = p.Screen();
		Assert.Contains("Panel Panel-Multiplayer-Host [0,0 0x0] showing", screen);
		Assert.Contains("SpriteText Text_Name [0,3 0x0] \"Anna\"", screen);
		Assert.Contains("SpriteText Text_Car [0,3 0x0] \"Car 1\"", screen);
		Assert.Contains("SpriteText Text_Status [0,3 0x0] \"Waiting...\"", screen);
		Assert.Contains("Button_TrackRight", screen);
		Assert.DoesNotContain("Text_Name [0,1", screen);
	}

	/// <summary>A host alone can't start; a joining player holds the start until their entry has come.</summary>
	[Fact]
	public void StartWaitsForEveryPlayerReady()
	{
		Player p = Boot();
		Host(p);
		p.Run("send MenuLogic setHostReady", "frames 2");
		Assert.DoesNotContain("Button_Start", p.Screen());
		p.Run("send MultiplayerMenu OnNetServerPlayerConnected \"\"", "send MultiplayerMenu SetLobbyEntry \"127.0.0.9;Zed;2;1;1\"", "frames 1");
		Assert.Contains("Button_Start", p.Screen());
		Assert.Contains("SpriteText Text_Paint [0,1 0x0] \"Skin 2\"", p.Screen());
		p.Run("send MultiplayerMenu OnNetServerPlayerConnected \"\"", "frames 1");
		Assert.DoesNotContain("Button_Start", p.Screen());
		p.Run("send MenuLogic beginHostedGame", "frames 1");
		Assert.Equal(gameMode.none, GameManager.game_Mode);
		p.Run("send MultiplayerMenu SetLobbyEntry \"127.0.0.10;Yul;0;0;0\"", "frames 1");
		Assert.DoesNotContain("Button_Start", p.Screen());
		p.Run("send MultiplayerMenu SetLobbyEntry \"127.0.0.10;Yul;0;0;1\"", "frames 1");
		Assert.Contains("Button_Start", p.Screen());
	}

	[Fact]
	public void OnlineModesUnavailable()
	{
		Player p = Boot();
		p.Run(EnterMultiplayer, "frames 60");
		Assert.Contains("SpriteText Text_Error [0,0 0x0] \"Connection currently unavailable.\"", p.Screen());
		Assert.Equal(MultiplayerGUIState.ShowNetworkNotAvailable, Lobby().state);
		p.Run("send MenuLogic CloseMPErrorPanel", "frames 1", "send MenuLogic ChooseOnlineAutoMatch", "frames 30");
		Assert.Contains("SpriteText Text_Error [0,0 0x0] \"Connection currently unavailable.\"", p.Screen());
		Assert.Equal(NetworkPeerType.Disconnected, Network.peerType);
	}

	/// <summary>The cars of a race of the session: the local player's is driven here; another
	/// player's follows its owner's state, under its name;
	/// the state goes by NetworkRigidbody16, by NetworkRigidbody15 once the session is held to 1.5.</summary>
	[Theory]
	[InlineData("1.7", typeof(NetworkRigidbody16))]
	[InlineData("1.5", typeof(NetworkRigidbody15))]
	public void NetworkCarsFollowTheSessionVersion(string minVersion, Type sync)
	{
		Player p = Boot();
		Host(p);
		p.Run("send MultiplayerMenu SetLobbyEntry \"127.0.0.9;Zed;2;1;1\"");
		VersionInformation.minClientVersion = minVersion;
		p.Run("send MultiplayerMenu StartLobbyRace \"1;1;0;127.0.0.9,127.0.0.1\"", "frames 60");
		Assert.Equal("Track1", Application.loadedLevelName);
		GameObject local = GameObject.Find("Car1"), remote = GameObject.Find("Car0");
		Assert.True(local.GetComponent<CarBaseLogic>().isLocalPlayer);
		Assert.NotNull(local.GetComponent<CarController_UserInput>());
		Assert.False(remote.GetComponent<CarBaseLogic>().isLocalPlayer);
		Assert.False(remote.GetComponent<CarBaseLogic>().enabled);
		Assert.True(remote.rigidbody.isKinematic);
		Assert.Same(remote.GetComponent(sync), remote.networkView.observed);
		Assert.Same(local.GetComponent(sync), local.networkView.observed);
		Assert.Equal("Zed", GameManager.MPplayer[0].username);
		Assert.Contains("GUIText PlayerName_Zed", p.Screen());
	}

	/// <summary>A second start host on 127.0.0.2 as a player called Ben, driven line by line.</summary>
	sealed class Guest : IDisposable
	{
		readonly Process m_process;
		readonly StringBuilder m_output = new StringBuilder();

		/// <summary>Its PlayerPrefs file, written when it quits.</summary>
		public static readonly string Prefs = Path.Combine(Path.GetTempPath(), "lobby-test-" + NetworkTests.PortOffset + ".prefs");

		public Guest()
		{
			File.WriteAllText(Prefs, "s\tplayerName\tBen\n");
			ProcessStartInfo psi = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Start.dll") + "\" Init")
			{
				RedirectStandardInput = true,
				RedirectStandardOutput = true,
				UseShellExecute = false,
			};
			psi.Environment["NET_LOCAL_IP"] = "127.0.0.2";
			psi.Environment["NET_PORT_OFFSET"] = NetworkTests.PortOffset;
			psi.Environment["PLAYERPREFS"] = Prefs;
			m_process = Process.Start(psi);
			m_process.OutputDataReceived += (s, e) => { if (e.Data != null) lock (m_output) m_output.Append(e.Data).Append('\n'); };
			m_process.BeginOutputReadLine();
		}

		public string Output { get { lock (m_output) return m_output.ToString(); } }

		public void Run(params string[] lines)
		{
			foreach (string line in lines) m_process.StandardInput.WriteLine(line);
			m_process.StandardInput.Flush();
		}

		/// <summary>Both play on, each at its own pace (frames keep to real time on both), until done holds.</summary>
		public void Play(Player host, Func<bool> done, string what, int seconds = 40)
		{
			Stopwatch clock = Stopwatch.StartNew();
			while (!done())
			{
				Assert.True(clock.Elapsed.TotalSeconds < seconds, "never: " + what + "\nguest:\n" + Output + "\nhost:\n" + string.Join("\n", host.Log));
				Run("frames 5");
				host.Run("frames 5");
			}
		}

		/// <summary>Plays on until the guest has printed the text.</summary>
		public void WaitFor(Player host, string text) { Play(host, () => Output.Contains(text), text); }

		/// <summary>The guest's printed screen once it shows the texts: it is asked for its screen again
		/// and again; a screen printed from now on is whole once the next one has begun.</summary>
		public string ScreenWith(Player host, params string[] texts)
		{
			string screen = "";
			int from = Output.Length;
			Play(host, () =>
			{
				string[] screens = Output.Substring(from).Split(new[] { "-- screen:" }, StringSplitOptions.None);
				screen = screens.Length > 2 ? screens[screens.Length - 2] : "";
				Run("screen");
				return Array.TrueForAll(texts, screen.Contains);
			}, "the screen shows " + string.Join(", ", texts));
			return screen;
		}

		public void Dispose()
		{
			try { Run("quit"); } catch (IOException) { }
			if (!m_process.WaitForExit(10000)) m_process.Kill();
			m_process.Dispose();
		}
	}

	/// <summary>The first two rows of the results screen on a printed screen: name, car, fastest
	/// lap, total time of the first, then of the second.</summary>
	static string[] ResultRows(string screen)
	{
		return Regex.Matches(screen, @"^SpriteText Text_\w+ \[-(?:500|494|488|482),[79] 0x0\] (.*)$", RegexOptions.Multiline).Select(m => m.Groups[1].Value).ToArray();
	}

	/// <summary>Jobs 2 to 6 in one walk of two start hosts. The guest searches, finds the host and
	/// joins it (2); the host's race settings and each player's car and ready reach the other, the
	/// host starts and both load the track (3); the pause menu's restart, as the results' race again,
	/// loads it anew on both (5); each drives its car, the other's car moves on its screen under its
	/// name, both finish (4); both show the same results and count them (5); the guest leaves the
	/// results, which ends the session: the host is told and goes back to the menu (6).</summary>
	[Fact]
	public void JoinRaceAndResultsOverLan()
	{
		Player host = Boot();
		Host(host);
		using (Guest guest = Join(host))
		{
			// Job 2: the guest found the host and passed the version check; both lobbies show both players.
			Assert.Contains("OnServerAvailable. server IP = 127.0.0.1", guest.Output);
			guest.Play(host, () => host.Log.Exists(l => l.Contains("reply to VerifyClientVersionCompatibility from client 1.7")), "the version check");
			Assert.Contains("SpriteText Text_Name [0,1 0x0] \"Ben\"", host.Screen());
			guest.ScreenWith(host, "SpriteText Text_Name [0,3 0x0] \"Anna\"", "SpriteText Text_Name [0,1 0x0] \"Ben\"", "Label_Laps [0,0 1x1] state 1");

			// Job 3: the host's settings and the players' cars reach the other peer; the start waits
			// for everyone's ready.
			host.Run("send MenuLogic mpTrackChangeRight", "send MenuLogic mpTrackChangeRight",
				"send UI-Container/Panel-Multiplayer-Host/Button_Laps SetToggleState 0", "send MenuLogic toggleMpLaps",
				"send UI-Container/Panel-Multiplayer-Host/Button_Upgrades SetToggleState 1", "send MenuLogic toggleMpUpgrades",
				"send MenuLogic toggleMpCarSkin", "frames 10");
			guest.Run("send MenuLogic toggleMpCarModel", "frames 10");
			guest.ScreenWith(host, "SpriteText Text_Track [0,0 0x0] \"Track 2 (Day)\"", "Label_Laps [0,0 1x1] state 0", "Label_Upgrades [0,0 1x1] state 1",
				"SpriteText Text_Paint [0,3 0x0] \"Skin 2\"", "SpriteText Text_Car [0,1 0x0] \"Car 2\"");
			guest.Play(host, () => host.Screen().Contains("Text_Car [0,1 0x0] \"Car 2\""), "the guest's car on the host");
			host.Run("send MenuLogic setHostReady", "frames 5");
			Assert.DoesNotContain("Button_Start", host.Screen());
			guest.Run("send MenuLogic setHostReady", "frames 10");
			guest.Play(host, () => host.Screen().Contains("Button_Start"), "the start button once both are ready");
			host.Run("send MenuLogic beginHostedGame");
			guest.Play(host, () => Application.loadedLevelName == "Track2" && guest.Output.Contains("[level] Track2"), "both load the track");
			Assert.Equal(gameMode.multiplayer, GameManager.game_Mode);
			Assert.Equal(1, GameManager.race_NumLaps);
			Assert.Equal(2, GameManager.race_NumCars);

			// Job 5, race again (the pause menu's restart calls the same): both load the track anew.
			guest.Play(host, () => Base_GameLogic_NEW.pauseReady, "the cars released");
			host.Run("key Escape", "send \"Pause-Menu_iPhone(Clone)/Pause-Logic\" restartLevel", "frames 2");
			guest.Play(host, () => host.Log.Count(l => l == "[level] Track2") == 2 && guest.Output.Split('\n').Count(l => l == "[level] Track2") == 2, "both race again");

			// Job 4: each drives its car; the other's car moves under its name label; both finish.
			host.Run("axis PlayerOneAccelerate 1");
			guest.Run("axis PlayerOneAccelerate 1");
			guest.Play(host, () => Base_GameLogic_NEW.pauseReady, "the cars released");
			Vector3 ben = GameObject.Find("Car1").transform.position;
			string label = host.Screen().Split('\n').First(l => l.StartsWith("GUIText PlayerName_Ben"));
			guest.Play(host, () => Vector3.Distance(GameObject.Find("Car1").transform.position, ben) > 20f, "the guest's car moves on the host");
			Assert.NotEqual(label, host.Screen().Split('\n').First(l => l.StartsWith("GUIText PlayerName_Ben")));
			Assert.True(GameObject.Find("Car1").rigidbody.isKinematic);
			guest.ScreenWith(host, "GUIText PlayerName_Anna");

			// Job 5: both show the same results, in the order they finished, with names, cars and times.
			guest.Play(host, () => ResultRows(host.Screen()).Length == 8, "the host's results", 120);
			string[] rows = ResultRows(host.Screen());
			Assert.Equal(new[] { "\"Anna\"", "\"Ben\"" }, new[] { rows[0], rows[4] }.OrderBy(n => n));
			Assert.Equal(rows[0] == "\"Anna\"" ? "\"Car 1\"" : "\"Car 2\"", rows[1]);
			Assert.All(rows.Where((r, i) => i % 4 >= 2), t => Assert.Matches("^\"0:[1-9][0-9]\\.[0-9][0-9]\"$", t));
			string seen = guest.ScreenWith(host, rows);
			Assert.Equal(rows, ResultRows(seen));
			Assert.Contains("Button_RaceAgain", seen);
			Assert.Contains("Button_NewRace", host.Screen());
			Assert.Equal(1, P31Prefs.GetInt("Track2_mpResults"));

			// Job 6: the guest leaves its results; the host, told, goes back to the menu.
			guest.Run("send \"Race-ResultsMP(Clone)/Result-Logic\" gotoMenu");
			guest.Play(host, () => host.Log.Count(l => l == "[level] MainMenu_EZGui") == 2, "the host back in the menu");
			Assert.Equal(NetworkPeerType.Disconnected, Network.peerType);
			guest.WaitFor(host, "[level] Track_Empty");
		}
		Assert.Contains("Track2_mpResults\t1\n", File.ReadAllText(Guest.Prefs));
	}

	/// <summary>Job 6: a player who closes the lobby leaves the session; the other is told: the host
	/// drops the guest's row, the guest left by the host hears the connection is lost.</summary>
	[Fact]
	public void LeaveAndDisconnect()
	{
		Player host = Boot();
		Host(host);
		using (Guest guest = Join(host))
		{
			guest.ScreenWith(host, "Text_Name [0,1 0x0] \"Ben\"");
			guest.Run("send MenuLogic closeHostPanel", "frames 5");
			guest.Play(host, () => Lobby().players.Count == 1, "the guest leaves");
			host.Run("frames 1");
			Assert.DoesNotContain("\"Ben\"", host.Screen());
			Assert.DoesNotContain("Connection lost.", host.Screen());

			guest.Run("send MenuLogic ChooseWiFi");
			guest.Play(host, () => Lobby().players.Count == 2, "the guest joins");
			guest.ScreenWith(host, "Text_Name [0,1 0x0] \"Ben\"");
			host.Run("send MenuLogic closeHostPanel", "frames 2");
			Assert.Equal(NetworkPeerType.Disconnected, Network.peerType);
			Assert.DoesNotContain("Connection lost.", host.Screen());
			string seen = guest.ScreenWith(host, "Connection lost.");
			Assert.DoesNotContain("\"Anna\"", seen);
		}
	}
}
