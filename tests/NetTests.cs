using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

// The two-player shot derby over the Game Center stand-in, through the real scenes: this process's game is "Ann";
// the other player is a second host process ("Bob") fed commands on stdin, or, for the small cases, a bare
// stand-in endpoint that speaks the packets' text (type number, then tab-separated values).
public class NetTests
{
	static Account_Manager Account { get { return Account_Manager.instance; } }
	static GameLogic_Shotderby Logic { get { return GameLogic_Shotderby.instance; } }

	static bool Active(string name) { return Game.Find(name) != null && Game.Find(name).activeInHierarchy; }

	static string Text(string name) { return Game.Find(name).GetComponent<UILabel>().text; }

	static int WinPoints(string saveFolder)
	{
		JObject prefs = JObject.Parse(File.ReadAllText(Path.Combine(saveFolder, "playerprefs.json")));
		return (int)JObject.Parse((string)prefs["strings"]["version_first"])["shotderbyMultiWinPoint"];
	}

	interface IOther { void Step(); }

	// The second player as a host process: Host.dll beside the tests, its output kept, killed at the end.
	sealed class Host : IOther, IDisposable
	{
		public readonly string save = Directory.CreateTempSubdirectory("save").FullName;
		readonly Process process;
		readonly List<string> output = new List<string>();

		public Host(string alias, string seed)
		{
			ProcessStartInfo start = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Host.dll") + "\"") {
				RedirectStandardInput = true, RedirectStandardOutput = true, UseShellExecute = false };
			start.Environment["GAME_ALIAS"] = alias;
			start.Environment["GAME_SAVE_DIR"] = save;
			start.Environment["GAME_SEED"] = seed;
			process = Process.Start(start);
			process.OutputDataReceived += (s, e) => { if (e.Data != null) lock (output) output.Add(e.Data); };
			process.BeginOutputReadLine();
		}

		public void Type(params string[] lines)
		{
			foreach (string line in lines)
				process.StandardInput.WriteLine(line);
			process.StandardInput.Flush();
		}

		public void Step() { Type("wait 0.1", "screen"); }

		public int Count(string text) { lock (output) return output.Count(l => l.Contains(text)); }

		public string Tail() { lock (output) return string.Join("\n", output.Where(l => !l.StartsWith("button") && !l.StartsWith("sprite")).TakeLast(30)); }

		public void Dispose()
		{
			try { process.Kill(true); process.WaitForExit(5000); } catch (InvalidOperationException) { }
			process.Dispose();
		}
	}

	// The second player as a bare stand-in endpoint: searches first, so it hosts.
	sealed class Peer : IOther, IDisposable
	{
		public readonly GameCenter_RTM rtm = new GameCenter_RTM();
		public readonly List<string> got = new List<string>();

		public Peer()
		{
			rtm.ActionDataReceived += d => got.Add(Encoding.UTF8.GetString(d));
			Environment.SetEnvironmentVariable("GAME_ALIAS", "Bob");
			rtm.FindMatch(2, 2);
			Environment.SetEnvironmentVariable("GAME_ALIAS", "Ann");
		}

		public void Send(string text) { rtm.SendDataToAll(Encoding.UTF8.GetBytes(text)); }

		public void Step() { }	// its events come in the game's own frames

		public void Dispose() { rtm.Disconnect(); }
	}

	// Steps of 0.1 s on both sides until done, within 60 s of wall time.
	static void Until(Func<bool> done, IOther other)
	{
		Stopwatch watch = Stopwatch.StartNew();
		while (!done() && watch.Elapsed < TimeSpan.FromSeconds(60)) {
			Game.Type("wait 0.1");
			other.Step();
			Thread.Sleep(5);
		}
		Assert.True(done(), "timed out\n" + string.Join("\n", Game.Log.TakeLast(30)) + "\n-- other --\n" + ((other as Host)?.Tail() ?? ""));
	}

	// A free port for this test's pairing, then the title and the lobby's shot derby screen, as a new user.
	static void ShotDerbyScreen()
	{
		TcpListener free = new TcpListener(IPAddress.Loopback, 0);
		free.Start();
		Environment.SetEnvironmentVariable("GAME_PORT", ((IPEndPoint)free.LocalEndpoint).Port.ToString());
		free.Stop();
		Environment.SetEnvironmentVariable("GAME_ALIAS", "Ann");
		Game.Start();
		Game.Type("wait 4", "click Btn_Play", "wait 2", "click Btn_ShotDerby");
	}

	// Bob searches first and hosts; both see the names, Bob's Start loads his court on both, each sees the other's
	// shots and moves, and the end gives Ann the win (+10 in her save) and Bob the loss, each finishing once.
	[Fact]
	public void TwoHostsPairAndPlayARoundOnTheHostsCourt()
	{
		ShotDerbyScreen();
		using Host bob = new Host("Bob", "3");
		bob.Type("wait 4", "click Btn_Play", "wait 2", "click Btn_ShotDerby", "click Btn_MultiPlay");
		Until(() => bob.Count("searching: waiting") == 1, bob);
		Game.Type("click Btn_MultiPlay");
		Until(() => Text("Label_Guest") == "Ann" && bob.Count("Label_Guest : Ann") > 0 && bob.Count("Label_Host : Bob") > 0, bob);
		Assert.Equal("Bob", Text("Label_Host"));
		Assert.False(Active("Btn_Room_Start"));

		bob.Type("click Btn_Room_Start");
		Until(() => Logic != null && !Active("Root_Sync"), bob);
		string court = GameObject.FindWithTag("Root_Court").name;
		Until(() => bob.Count("load " + court + " (additive)") == 1, bob);

		Game.Type("key C 0.55");
		Until(() => bob.Count("Label_EnemyScore : 1150") > 0 && Logic.playerMe.currentState.stateType == PlayerState_ShotDerby.ShotDerby_Dribble, bob);
		Assert.Equal("1150", Text("Label_MyScore"));
		Assert.NotEqual(3, Logic.playerMe.curPosIndex);

		bob.Type("key C 0.55");
		Until(() => Logic.playerEnemy.curPosIndex != 1, bob);
		Assert.Equal("1150", Text("Label_EnemyScore"));
		Assert.Equal(Logic.shootPosArray[Logic.playerEnemy.curPosIndex], Logic.playerEnemy.transform.position);

		Game.Type("key C 0.55");
		Until(() => Active("Root_MultiResult") && bob.Count("Sprite_Lose") > 0, bob);
		Assert.True(Active("Sprite_Win"));
		Assert.Equal("+10", Text("Label_ChangedPoint"));
		Assert.Equal(10, WinPoints(EngineHost.SaveFolder));
		Assert.True(bob.Count("Label_ChangedPoint : +0") > 0);
		Assert.Equal(0, WinPoints(bob.save));
		Assert.Single(Game.Log, l => l.Contains("to LEADERBOARD_ID_02"));
		Assert.Equal(1, bob.Count("to LEADERBOARD_ID_02"));
	}

	// After a drawn round Ann presses Rematch first, and her start signal reaches Bob while he is still on his
	// result; Bob presses it seconds later: both rounds start.
	[Fact]
	public void ARematchPressedSecondsApartStartsBothRounds()
	{
		ShotDerbyScreen();
		using Host bob = new Host("Bob", "3");
		bob.Type("wait 4", "click Btn_Play", "wait 2", "click Btn_ShotDerby", "click Btn_MultiPlay");
		Until(() => bob.Count("searching: waiting") == 1, bob);
		Game.Type("click Btn_MultiPlay");
		Until(() => Text("Label_Host") == "Bob", bob);
		bob.Type("click Btn_Room_Start", "wait 70");
		Game.Type("wait 70");
		Until(() => Active("Root_MultiResult") && bob.Count("Sprite_Draw") > 0, bob);

		Game.Type("click Btn_Rematch", "wait 1");
		bob.Type("wait 3", "click Btn_Rematch");
		Until(() => Text("Label_Timer") != "65" && bob.Count("Label_Timer : 64") > 0, bob);
		Assert.False(Active("Root_Sync"));
	}

	// The other player leaves the waiting room: the popup pauses the game; its Yes goes back to the lobby.
	[Fact]
	public void ASideThatQuitsShowsTheOtherTheDisconnectedPopup()
	{
		ShotDerbyScreen();
		Peer bob = new Peer();
		Game.Type("click Btn_MultiPlay");
		Until(() => bob.got.Count == 1, bob);
		bob.Send("0\tBob\t4");	// the match info: host Bob, court 4
		Until(() => Text("Label_Host") == "Bob", bob);

		bob.Dispose();
		Until(() => Active("UI_EnemyDisconnectedPopUp(Clone)"), bob);
		Assert.Equal(0f, Time.timeScale);
		Assert.Null(Account.handler);

		Game.Type("click Btn_EnemyDisconnected_Yes", "wait 1");
		Assert.Null(Game.Find("UI_EnemyDisconnectedPopUp(Clone)"));
		Assert.Equal(1f, Time.timeScale);
		Assert.True(Active("Btn_ShotDerby"));
		Assert.False(Account.bIsGuest);
	}

	// Alone on the port: Back ends the search (a later searcher is not joined) and shows the shot derby screen,
	// where a single round plays alone.
	[Fact]
	public void ALoneSearchersBackEndsTheSearchAndASingleRoundPlaysAlone()
	{
		ShotDerbyScreen();
		Game.Type("click Btn_MultiPlay", "wait 2", "click Btn_Room_Back");
		Assert.False(Active("UI_WaitingRoom"));
		using Peer bob = new Peer();
		Game.Type("click Btn_SinglePlay", "wait 0.5", "key C 0.55", "wait 3");
		Assert.Equal("1150", Text("Label_Score"));
		Assert.NotEqual(0, Logic.playerMe.movePosIndex);
		Assert.DoesNotContain(Game.Log, l => l.Contains("match with"));
	}

	// The developer panel in the real lobby: its panels, the faked sign-in, the test coins and deleting the save,
	// then a round with a faked opponent: its match, start, move and shot, and its leaving.
	[Fact]
	public void TheDeveloperPanelTogglesItsPanelsAndFakesEvents()
	{
		ShotDerbyScreen();
		Assert.True(Active("Test_Label"));
		Game.Type("click Btn_Test_UI_01_ON_OFF", "click Btn_Test_UI_02_ON_OFF");
		Assert.True(Active("Test_UI_01") && Active("Test_UI_02"));

		Game.Type("click Btn_Test_GameCenter_Init_Success");
		Assert.Equal(AccountType.AccountType_AppleGameCenter, Account.loginedAccountType);
		Game.Type("click Btn_Test_Google_Play_01");
		Assert.Equal(string.Format("{0:n0}", 9999), Text("Label_Coin"));
		string save = Path.Combine(EngineHost.SaveFolder, "playerprefs.json");
		Assert.Contains("9999", File.ReadAllText(save));
		Game.Type("click Btn_Delete_All_PlayerPrefs");
		Assert.DoesNotContain("version_first", File.ReadAllText(save));

		Game.Type("click Btn_MultiPlay", "click Btn_Test_Net_OnMatchStart", "click Btn_Test_Net_MatchInfo");
		Assert.Equal("Test_Enemy", Text("Label_Guest"));
		Game.Type("click Btn_Test_Net_GameStart", "click Btn_Test_Net_SyncGameStart", "wait 1");
		Assert.False(Active("Root_Sync"));
		Game.Type("click Btn_Test_Net_Move", "wait 3", "click Btn_Test_Net_Shoot", "wait 3");
		Assert.NotEqual(1, Logic.playerEnemy.curPosIndex);
		Assert.Equal("1050", Text("Label_EnemyScore"));	// a clean shot from the second ring

		Game.Type("click Btn_Test_Network_Enemy_Disconnected");
		Assert.True(Active("UI_EnemyDisconnectedPopUp(Clone)"));
		Assert.True(Active("Sprite_Win"));
	}
}
