// Stand-in for iOS Native's Game Center real-time match (no Game Center here); a plain stand-in, not the plug-in.
// It pairs two host processes on this machine over TCP on 127.0.0.1, port from env GAME_PORT (default 47801): the
// first to search listens and waits, the second connects. Each side first sends its alias
// (GameCenterManager.Player.Alias); after that it carries the game's own packets (bytes) both ways, and the other
// side's leaving is reported as a disconnect. The socket threads only queue what they get: a hidden object's Update
// raises the events on the main thread, as the plug-in's own message receiver does.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Collections.Generic;
using UnityEngine;

public class GameCenter_RTM
{
	public const int DefaultPort = 47801;

	static GameCenter_RTM instance;

	public static GameCenter_RTM Instance {
		get {
			if (instance == null) instance = new GameCenter_RTM();
			return instance;
		}
	}

	static readonly List<GameCenter_RTM> live = new List<GameCenter_RTM>();
	static GameObject receiver;

	public GameCenter_RTM ()
	{
		live.Add(this);
		if (receiver == null) {
			receiver = new GameObject("GameCenter_RTM");
			UnityEngine.Object.DontDestroyOnLoad(receiver);
			receiver.AddComponent<Receiver>();
		}
	}

	class Receiver : MonoBehaviour
	{
		void Update ()
		{
			foreach (GameCenter_RTM match in live.ToArray()) match.Poll();
		}
	}

	// The match is made: whether this side searched first (the host), and the other player's alias.
	public event Action<bool, string> ActionMatchStarted;
	// A packet from the other player.
	public event Action<byte[]> ActionDataReceived;
	// The other player left (its alias).
	public event Action<string> ActionPlayerDisconnected;

	readonly object gate = new object();
	readonly ConcurrentQueue<Queued> inbox = new ConcurrentQueue<Queued>();
	int session;
	TcpListener listener;
	TcpClient client;
	NetworkStream stream;

	struct Queued
	{
		public int session;
		public Action action;
	}

	static int Port ()
	{
		int port;
		return int.TryParse(Environment.GetEnvironmentVariable("GAME_PORT"), out port) ? port : DefaultPort;
	}

	// Starts a search, unless one is on or a match is made.
	public void FindMatch (int minPlayers, int maxPlayers)
	{
		lock (gate) {
			if (listener != null || client != null) return;
			int id = ++session;
			int port = Port();
			string alias = GameCenterManager.Player.Alias;
			TcpListener l = new TcpListener(IPAddress.Loopback, port);
			try {
				l.Start(1);
			} catch (SocketException) {
				l = null;
			}
			if (l != null) {
				listener = l;
				EngineHost.Emit("[gamecenter] searching: waiting for a player on 127.0.0.1:" + port);
				new Thread(() => Wait(id, l, alias)) { IsBackground = true }.Start();
			} else {
				EngineHost.Emit("[gamecenter] searching: joining the player on 127.0.0.1:" + port);
				TcpClient c = client = new TcpClient();
				new Thread(() => Join(id, c, port, alias)) { IsBackground = true }.Start();
			}
		}
	}

	void Wait (int id, TcpListener l, string alias)
	{
		TcpClient c;
		try {
			c = l.AcceptTcpClient();
		} catch (Exception) {
			return;	// the search was ended
		}
		lock (gate) {
			l.Stop();
			if (id != session) { c.Close(); return; }
			listener = null;
			client = c;
		}
		Run(id, c, alias, true);
	}

	void Join (int id, TcpClient c, int port, string alias)
	{
		try {
			c.Connect(IPAddress.Loopback, port);
		} catch (Exception ex) {
			Queue(id, () => {
				EngineHost.Emit("[gamecenter] search failed: " + ex.Message);
				Drop(id);
			});
			return;
		}
		Run(id, c, alias, false);
	}

	// Aliases first, then the packets until either side leaves.
	void Run (int id, TcpClient c, string alias, bool isHost)
	{
		string other = null;
		try {
			NetworkStream s = c.GetStream();
			Write(s, Encoding.UTF8.GetBytes(alias));
			other = Encoding.UTF8.GetString(Read(s));
			lock (gate) {
				if (id != session) return;
				stream = s;
			}
			Queue(id, () => {
				EngineHost.Emit("[gamecenter] match with " + other + (isHost ? " (this side hosts)" : " (this side joins)"));
				if (ActionMatchStarted != null) ActionMatchStarted(isHost, other);
			});
			while (true) {
				byte[] data = Read(s);
				Queue(id, () => { if (ActionDataReceived != null) ActionDataReceived(data); });
			}
		} catch (Exception) {
			Queue(id, () => {
				EngineHost.Emit("[gamecenter] " + (other ?? "the other player") + " disconnected");
				Drop(id);
				if (other != null && ActionPlayerDisconnected != null) ActionPlayerDisconnected(other);
			});
		}
	}

	void Queue (int id, Action action)
	{
		inbox.Enqueue(new Queued { session = id, action = action });
	}

	static void Write (NetworkStream s, byte[] data)
	{
		byte[] frame = new byte[4 + data.Length];
		BitConverter.GetBytes(IPAddress.HostToNetworkOrder(data.Length)).CopyTo(frame, 0);
		data.CopyTo(frame, 4);
		s.Write(frame, 0, frame.Length);
	}

	static byte[] Read (NetworkStream s)
	{
		byte[] head = Fill(s, 4);
		return Fill(s, IPAddress.NetworkToHostOrder(BitConverter.ToInt32(head, 0)));
	}

	static byte[] Fill (NetworkStream s, int n)
	{
		byte[] buf = new byte[n];
		for (int at = 0; at < n; ) {
			int got = s.Read(buf, at, n - at);
			if (got <= 0) throw new EndOfStreamException();
			at += got;
		}
		return buf;
	}

	// To the other player; nothing without a match.
	public void SendDataToAll (byte[] data)
	{
		lock (gate) {
			if (stream == null) return;
			try {
				Write(stream, data);
			} catch (Exception) {
				// the reader reports the disconnect
			}
		}
	}

	// Raises what the socket threads queued, on the calling thread.
	void Poll ()
	{
		Queued item;
		while (inbox.TryDequeue(out item))
			if (item.session == session) item.action();
	}

	// Leaves the match or ends the search; the other side sees a disconnect.
	public void Disconnect ()
	{
		lock (gate) {
			session++;
			Close();
		}
	}

	void Drop (int id)
	{
		lock (gate) {
			if (id == session) Close();
		}
	}

	void Close ()
	{
		if (listener != null) listener.Stop();
		if (client != null) client.Close();
		listener = null;
		client = null;
		stream = null;
	}
}
