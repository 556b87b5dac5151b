// Stand-in for the plane title's online score server (its post_score.php, read_score.php,
// get_pos.php and get_count.php), which can't be had: a small HTTP server on 127.0.0.1 that keeps
// the scores posted to it in memory and answers the reads from them, in the forms that the main
// menu parses. The start host serves the score host of the game's link with it (WWW.Hosts), so the
// game's requests come here.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public static class ScoreServer
{
	/// <summary>One posted total: a device's best score on one board, under its latest name.</summary>
	class Entry
	{
		public string device;
		public string name;
		public int score;
		public int order;
	}

	static readonly object s_lock = new object();
	static readonly Dictionary<int, List<Entry>> s_boards = new Dictionary<int, List<Entry>>();
	static TcpListener s_listener;
	static int s_posts;

	/// <summary>Where the server listens ("127.0.0.1:port"), once started.</summary>
	public static string Address { get; private set; }

	/// <summary>Starts the server (once a process) on the port given (0: a free one) and has the
	/// engine's WWW send the requests for the host given to it.</summary>
	public static void Serve(string host, int port)
	{
		lock (s_lock)
		{
			if (s_listener == null)
			{
				s_listener = new TcpListener(IPAddress.Loopback, port);
				s_listener.Start();
				Address = "127.0.0.1:" + ((IPEndPoint)s_listener.LocalEndpoint).Port;
				Thread t = new Thread(Listen) { IsBackground = true, Name = "ScoreServer" };
				t.Start();
			}
		}
		UnityEngine.WWW.Hosts[host] = Address;
	}

	/// <summary>Forgets every posted score, as a fresh server.</summary>
	public static void Clear()
	{
		lock (s_lock) s_boards.Clear();
	}

	static void Listen()
	{
		while (true)
		{
			TcpClient client;
			try { client = s_listener.AcceptTcpClient(); }
			catch (SocketException) { return; }
			ThreadPool.QueueUserWorkItem(_ => Answer(client));
		}
	}

	static void Answer(TcpClient client)
	{
		using (client)
		{
			try
			{
				NetworkStream stream = client.GetStream();
				StreamReader reader = new StreamReader(stream, Encoding.ASCII);
				string request = reader.ReadLine() ?? "";
				string line;
				while (!string.IsNullOrEmpty(line = reader.ReadLine())) { }
				string[] parts = request.Split(' ');
				string target = parts.Length > 1 ? parts[1] : "/";
				int q = target.IndexOf('?');
				string path = q < 0 ? target : target.Substring(0, q);
				Dictionary<string, string> args = Query(q < 0 ? "" : target.Substring(q + 1));
				string body = Handle(path.Substring(path.LastIndexOf('/') + 1), args);
				byte[] data = Encoding.UTF8.GetBytes(body ?? "not found");
				string head = (body == null ? "HTTP/1.1 404 Not Found" : "HTTP/1.1 200 OK") +
					"\r\nContent-Type: text/plain\r\nContent-Length: " + data.Length + "\r\nConnection: close\r\n\r\n";
				byte[] headData = Encoding.ASCII.GetBytes(head);
				stream.Write(headData, 0, headData.Length);
				stream.Write(data, 0, data.Length);
			}
			catch (IOException) { }
		}
	}

	static Dictionary<string, string> Query(string query)
	{
		Dictionary<string, string> args = new Dictionary<string, string>();
		foreach (string pair in query.Split('&'))
		{
			int eq = pair.IndexOf('=');
			if (eq > 0) args[pair.Substring(0, eq)] = Uri.UnescapeDataString(pair.Substring(eq + 1).Replace('+', ' '));
		}
		return args;
	}

	static string Arg(Dictionary<string, string> args, string name)
	{
		string value;
		return args.TryGetValue(name, out value) ? value : "";
	}

	static int Number(Dictionary<string, string> args, string name)
	{
		int value;
		return int.TryParse(Arg(args, name), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : 0;
	}

	/// <summary>A board's entries, best first (an earlier post first among equal scores).</summary>
	static List<Entry> Ranking(int board)
	{
		List<Entry> entries;
		if (!s_boards.TryGetValue(board, out entries)) return new List<Entry>();
		return entries.OrderByDescending(e => e.score).ThenBy(e => e.order).ToList();
	}

	static string Handle(string script, Dictionary<string, string> args)
	{
		lock (s_lock)
		{
			switch (script)
			{
				case "post_score.php":
				{
					// n name, s score, d device, sid board. A device keeps its best score on a
					// board; its latest name stands for it on every board.
					int board = Number(args, "sid");
					string device = Arg(args, "d"), name = Arg(args, "n");
					List<Entry> entries;
					if (!s_boards.TryGetValue(board, out entries)) s_boards[board] = entries = new List<Entry>();
					Entry entry = entries.FirstOrDefault(e => e.device == device);
					if (entry == null) entries.Add(entry = new Entry { device = device, score = int.MinValue, order = s_posts++ });
					entry.score = Math.Max(entry.score, Number(args, "s"));
					foreach (Entry e in s_boards.Values.SelectMany(x => x).Where(x => x.device == device)) e.name = name;
					return "_player_name_" + name;
				}
				case "read_score.php":
				{
					// count rows from the index from: name?score?name?score...
					IEnumerable<Entry> rows = Ranking(Number(args, "score_id")).Skip(Number(args, "from")).Take(Number(args, "count"));
					return "_score_begin_" + string.Join("?", rows.Select(e => e.name + "?" + e.score.ToString(CultureInfo.InvariantCulture))) + "_score_end_";
				}
				case "get_pos.php":
				{
					// The index of the player's own row (by name and score), else of where that
					// score would stand.
					List<Entry> ranking = Ranking(Number(args, "score_id"));
					int score = Number(args, "score");
					int own = ranking.FindIndex(e => e.name == Arg(args, "player_name") && e.score == score);
					return (own >= 0 ? own : ranking.Count(e => e.score > score)).ToString(CultureInfo.InvariantCulture);
				}
				case "get_count.php":
					return Ranking(Number(args, "score_id")).Count.ToString(CultureInfo.InvariantCulture);
				default:
					return null;
			}
		}
	}
}
