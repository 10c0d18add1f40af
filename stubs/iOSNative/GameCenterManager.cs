// Stand-in for iOS Native's Game Center player (no Game Center here): the local player, named by env GAME_ALIAS, else the user name.
using System;

public class GK_Player
{
	readonly string mAlias;

	internal GK_Player (string alias) { mAlias = alias; }

	public string Alias { get { return mAlias; } }
}

public static class GameCenterManager
{
	public static GK_Player Player {
		get {
			string alias = Environment.GetEnvironmentVariable("GAME_ALIAS");
			return new GK_Player(string.IsNullOrEmpty(alias) ? Environment.UserName : alias);
		}
	}
}
