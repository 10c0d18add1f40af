using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

// The two-player shot derby over the Game Center stand-in: this process's game ("Ann") in a lobby with the waiting
// room, paired with a second stand-in endpoint ("Bob") that speaks the packets' text (type number, then tab-separated
// values). The round itself (court scenes, InPlayManager) is built on other branches.
public class NetTests
{
	static Account_Manager Account { get { return Account_Manager.instance; } }

	static bool Active(string name) { return Game.Find(name) != null && Game.Find(name).activeInHierarchy; }

	static string Text(string name) { return Game.Find(name).GetComponent<UILabel>().text; }

	sealed class Peer : IDisposable
	{
		public readonly GameCenter_RTM rtm = new GameCenter_RTM();
		public readonly List<string> got = new List<string>();
		public string other;

		public Peer(string alias)
		{
			rtm.ActionMatchStarted += (isHost, o) => other = o;
			rtm.ActionDataReceived += d => got.Add(Encoding.UTF8.GetString(d));
			Environment.SetEnvironmentVariable("GAME_ALIAS", alias);
			rtm.FindMatch(2, 2);
			Environment.SetEnvironmentVariable("GAME_ALIAS", "Ann");
		}

		public void Send(string text) { rtm.SendDataToAll(Encoding.UTF8.GetBytes(text)); }

		public void Dispose() { rtm.Disconnect(); }
	}

	// Frames of the game and the peer's events, until done or 10 s of wall time.
	static void Until(Func<bool> done, Peer peer)
	{
		Stopwatch watch = Stopwatch.StartNew();
		while (!done() && watch.Elapsed < TimeSpan.FromSeconds(10)) {
			EngineHost.Frame();
			peer.rtm.Poll();
			Thread.Sleep(2);
		}
		Assert.True(done(), "timed out\n" + string.Join("\n", Game.Log.TakeLast(40)));
	}

	// The first scene, then a lobby with the shot derby panel, its in-game screen, the account panel, the waiting
	// room and the developer panel, on a free port.
	static void Lobby()
	{
		TcpListener free = new TcpListener(IPAddress.Loopback, 0);
		free.Start();
		Environment.SetEnvironmentVariable("GAME_PORT", ((IPEndPoint)free.LocalEndpoint).Port.ToString());
		free.Stop();
		Environment.SetEnvironmentVariable("GAME_ALIAS", "Ann");
		Game.Start();
		EngineHost.RegisterScene("Net_Lobby", () => {
			GameObject lobby = Scenes.Obj("Lobby");
			Scenes.Add<UI_ShotDerby>("UI_ShotDerby", lobby).root_Court = Scenes.Obj("Root_Court", lobby);
			Scenes.Add<UI_ShotDerbyIngame>("UI_ShotDerbyIngame", lobby, false);
			UI_Account account = Scenes.Add<UI_Account>("UI_Account", lobby);
			account.black_BeforeLogin = Scenes.Obj("Black_BeforeLogin", account.gameObject);
			account.label_Coin = Scenes.Label("Label_Coin", account.gameObject);
			Scenes.BuildWaitingRoom(lobby);
			Scenes.BuildTestPanel(lobby, account.gameObject);
		});
		Game.Type("wait 3");
		Application.LoadLevelAdditive("Net_Lobby");
		Game.Type("wait 1");
	}

	// As the shot derby panel's two-player button does.
	static void OpenRoom()
	{
		Game.Find("UI_WaitingRoom").SetActive(true);
	}

	[Fact]
	public void BothFindEachOtherSeeTheNamesAndTheHostsStartReachesTheOther()
	{
		Lobby();
		OpenRoom();	// first to search: Ann hosts
		using Peer bob = new Peer("Bob");
		Until(() => bob.got.Count == 1, bob);
		Assert.True(Account.bIsHost);
		Assert.Equal("Ann", bob.other);
		string[] info = bob.got[0].Split('\t');
		Assert.Equal(new[] { "1", "Ann", Account.shootDerbyCourtNum_Multi.ToString() }, info);

		bob.Send("1\tBob\t2");
		Until(() => Text("Label_Guest") == "Bob", bob);
		Game.Type("wait 3");
		Assert.Equal("Ann", Text("Label_Host"));
		Assert.True(Active("Root_Match"));

		Game.Type("click Btn_Room_Start");
		Until(() => bob.got.Count == 2, bob);
		Assert.Equal("2", bob.got[1]);
		Assert.Contains(Game.Log, l => l.Contains("'" + GameLogic_Shotderby.sceneAraay[int.Parse(info[2])] + "'") || l.Contains("load " + GameLogic_Shotderby.sceneAraay[int.Parse(info[2])]));
	}

	// The guest takes the host's court, gets no start button, and starts when the host does; the start sync arrives.
	[Fact]
	public void TheGuestLoadsTheHostsCourtOnTheHostsStart()
	{
		Lobby();
		using Peer bob = new Peer("Bob");	// first to search: Bob hosts
		OpenRoom();
		Until(() => bob.got.Count == 1 && Account.bIsGuest, bob);
		Assert.StartsWith("1\tAnn\t", bob.got[0]);

		bob.Send("1\tBob\t4");
		Until(() => Text("Label_Host") == "Bob", bob);
		Assert.Equal(4, Account.shootDerbyCourtNum_Multi);
		Assert.False(Active("Btn_Room_Start"));

		bob.Send("2");
		bob.Send("6\t0");
		Until(() => Account.isReceivedStartSync, bob);
		Assert.Contains(Game.Log, l => l.Contains("Court_Beach"));
	}

	[Fact]
	public void ASideThatQuitsShowsTheOtherTheDisconnectedPopup()
	{
		Lobby();
		OpenRoom();
		Peer bob = new Peer("Bob");
		Until(() => bob.got.Count == 1, bob);
		bob.Dispose();
		Until(() => Active("UI_EnemyDisconnectedPopUp(Clone)"), bob);
		Assert.Equal(0f, Time.timeScale);
		Assert.False(Account.bIsHost);
		Assert.Null(Account.handler);

		Game.Type("click Btn_EnemyDisconnected_Yes");
		Assert.Null(Game.Find("UI_EnemyDisconnectedPopUp(Clone)"));
		Assert.Equal(1f, Time.timeScale);
	}

	// The developer panel: its panels, the faked sign-in and network events, the test coins and deleting the save.
	[Fact]
	public void TheDeveloperPanelTogglesItsPanelsAndFakesEvents()
	{
		Lobby();
		Assert.True(Active("Test_Label"));
		Game.Type("click Btn_Test_UI_01_ON_OFF", "click Btn_Test_UI_02_ON_OFF");
		Assert.True(Active("Test_UI_01") && Active("Test_UI_02"));

		Game.Type("click Btn_Test_GameCenter_Init_Success");
		Assert.Equal(AccountType.AccountType_AppleGameCenter, Account.loginedAccountType);

		Game.Type("click Btn_Test_Google_Play_01");
		Assert.Equal(9999, Account.gameData.coin);
		Assert.Equal(string.Format("{0:n0}", 9999), Text("Label_Coin"));
		string save = Path.Combine(EngineHost.SaveFolder, "playerprefs.json");
		Assert.Contains("9999", File.ReadAllText(save));
		Game.Type("click Btn_Delete_All_PlayerPrefs");
		Assert.DoesNotContain("version_first", File.ReadAllText(save));

		OpenRoom();
		Game.Type("click Btn_Test_Net_OnMatchStart", "click Btn_Test_Net_MatchInfo");
		Assert.True(Account.bIsHost);
		Assert.Equal("Test_Enemy", Text("Label_Guest"));
		Assert.True(Active("Btn_Room_Start"));
		Game.Type("click Btn_Test_Net_SyncGameStart");
		Assert.True(Account.isReceivedStartSync);
		Game.Type("click Btn_Test_Network_Enemy_Disconnected");
		Assert.True(Active("UI_EnemyDisconnectedPopUp(Clone)"));
		Game.Type("click Btn_EnemyDisconnected_Yes");

	}
}
