// Stand-in for the game's web service, which is not rebuilt: an HTTP listener on 127.0.0.1 that
// checks each request's signature and answers the client's paths from what it has been sent.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;

public class GameService : IDisposable
{
	private readonly HttpListener listener = new HttpListener();
	private readonly byte[] secret;
	private readonly Dictionary<string, List<JsonObject>> scores = new Dictionary<string, List<JsonObject>>();
	private readonly List<int> leaderboards = new List<int>();
	private readonly List<string> users = new List<string>();
	private readonly Dictionary<string, int> lastTournament = new Dictionary<string, int>();

	/// <summary>
	/// Starts listening on a free port of 127.0.0.1; requests must be signed with the secret.
	/// </summary>
	public GameService(string sharedSecret)
	{
		secret = Encoding.UTF8.GetBytes(sharedSecret);
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		Url = string.Format("http://127.0.0.1:{0}", ((IPEndPoint)probe.LocalEndpoint).Port);
		probe.Stop();
		listener.Prefixes.Add(Url + "/");
		listener.Start();
		Thread thread = new Thread(Serve);
		thread.IsBackground = true;
		thread.Start();
	}

	public string Url { get; private set; }

	public void Dispose()
	{
		listener.Close();
	}

	private void Serve()
	{
		while (true)
		{
			HttpListenerContext context;
			try
			{
				context = listener.GetContext();
			}
			catch (Exception)
			{
				return;
			}
			byte[] body;
			using (MemoryStream stream = new MemoryStream())
			{
				context.Request.InputStream.CopyTo(stream);
				body = stream.ToArray();
			}
			JsonObject answer = new JsonObject();
			if (context.Request.Headers["X-Signature"] != Sign(body))
			{
				context.Response.StatusCode = 401;
				answer.Add("error", "wrong signature");
			}
			else
			{
				answer = Answer(context.Request.Url.AbsolutePath, JsonNode.Parse(body).AsObject());
			}
			byte[] text = Encoding.UTF8.GetBytes(answer.ToJsonString());
			context.Response.OutputStream.Write(text, 0, text.Length);
			context.Response.Close();
		}
	}

	/// <summary>
	/// The HMAC-SHA256 of the body with the secret, in lower-case hex.
	/// </summary>
	private string Sign(byte[] body)
	{
		using (HMACSHA256 hmac = new HMACSHA256(secret))
		{
			return BitConverter.ToString(hmac.ComputeHash(body)).Replace("-", "").ToLowerInvariant();
		}
	}

	private JsonObject Answer(string path, JsonObject request)
	{
		string user = request["context"] == null ? null : (string)request["context"]["userId"];
		if (user != null && !users.Contains(user))
		{
			users.Add(user);
		}
		DateTime now = DateTime.UtcNow;
		JsonObject score = request["score"] as JsonObject;
		int leaderboard = score != null ? (int)score["leaderboard"] : (request["leaderboard"] == null ? 0 : (int)request["leaderboard"]);
		JsonObject answer = new JsonObject();
		switch (path)
		{
		case "/game/v1/user-settings/get-friends":
			JsonArray friends = new JsonArray();
			foreach (string friend in users)
			{
				if (friend != user)
				{
					friends.Add(User(friend));
				}
			}
			answer.Add("friends", friends);
			break;
		case "/game/v1/league/get-pending-results":
			JsonArray results = new JsonArray();
			foreach (int board in leaderboards)
			{
				if (Scores("league", board).Exists(delegate(JsonObject s) { return (string)s["userId"] == user; }))
				{
					JsonObject result = new JsonObject();
					result.Add("leaderboard", board);
					result.Add("leagueId", LeagueId(board));
					result.Add("periodId", PeriodId(now));
					results.Add(result);
				}
			}
			answer.Add("periodId", PeriodId(now));
			answer.Add("results", results);
			break;
		case "/game/v1/league/get":
		case "/game/v1/league/get-for-score":
			answer = League(leaderboard, LeagueId(leaderboard), PeriodId(now), now, true);
			break;
		case "/game/v1/league/get-for-specific-league":
			answer = League(leaderboard, (int)request["leagueId"], (int)request["periodId"], now, true);
			break;
		case "/game/v1/league/submit":
			JsonObject entry = Submit("league", user, score);
			answer = League(leaderboard, LeagueId(leaderboard), PeriodId(now), now, false);
			answer.Add("score", entry);
			break;
		case "/game/v1/special-event/get-info":
			answer.Add("eventId", (int)(now - DateTime.UnixEpoch).TotalDays);
			answer.Add("draw", (long)(now.Date.AddDays(1) - DateTime.UnixEpoch).TotalSeconds);
			answer.Add("ends", (int)(now.Date.AddDays(1) - now).TotalSeconds);
			break;
		case "/game/v1/special-event/submit":
			answer.Add("eventId", (int)(now - DateTime.UnixEpoch).TotalDays);
			break;
		case "/game/v1/tournament/get-last":
			answer = Tournament(lastTournament.ContainsKey(user) ? lastTournament[user] : 0);
			break;
		case "/game/v2/tournament/get":
			answer = Tournament(leaderboard);
			break;
		case "/game/v2/tournament/submit":
			lastTournament[user] = leaderboard;
			answer.Add("score", Submit("tournament", user, score));
			break;
		}
		return answer;
	}

	/// <summary>
	/// Keeps each user's best score on a leaderboard, best first.
	/// </summary>
	private JsonObject Submit(string kind, string user, JsonObject score)
	{
		int leaderboard = (int)score["leaderboard"];
		if (kind == "league" && !leaderboards.Contains(leaderboard))
		{
			leaderboards.Add(leaderboard);
		}
		List<JsonObject> list = Scores(kind, leaderboard);
		JsonObject entry = list.Find(delegate(JsonObject s) { return (string)s["userId"] == user; });
		if (entry == null)
		{
			entry = new JsonObject();
			entry.Add("userId", user);
			entry.Add("leaderboard", leaderboard);
			entry.Add("score", 0);
			list.Add(entry);
		}
		if ((int)score["score"] > (int)entry["score"])
		{
			entry["score"] = (int)score["score"];
			entry["videoId"] = (int)score["videoId"];
		}
		list.Sort(delegate(JsonObject a, JsonObject b) { return (int)b["score"] - (int)a["score"]; });
		return (JsonObject)entry.DeepClone();
	}

	private List<JsonObject> Scores(string kind, int leaderboard)
	{
		string key = kind + leaderboard;
		if (!scores.ContainsKey(key))
		{
			scores[key] = new List<JsonObject>();
		}
		return scores[key];
	}

	private static JsonObject User(string id)
	{
		JsonObject user = new JsonObject();
		user.Add("_id", id);
		return user;
	}

	/// <summary>
	/// One league per leaderboard, numbered in the order the leaderboards were first played.
	/// </summary>
	private int LeagueId(int leaderboard)
	{
		return leaderboards.IndexOf(leaderboard) + 1;
	}

	/// <summary>
	/// Leagues run for a week: the period is the week's number since 1970.
	/// </summary>
	private static int PeriodId(DateTime now)
	{
		return (int)((now - DateTime.UnixEpoch).TotalDays / 7);
	}

	/// <summary>
	/// A league's period; only this week's scores are held, so another period or league has none.
	/// </summary>
	private JsonObject League(int leaderboard, int leagueId, int periodId, DateTime now, bool withScores)
	{
		JsonObject league = new JsonObject();
		league.Add("leaderboard", leaderboard);
		league.Add("leagueId", leagueId);
		league.Add("periodId", periodId);
		league.Add("ends", (int)(DateTime.UnixEpoch.AddDays((periodId + 1) * 7) - now).TotalSeconds);
		if (withScores)
		{
			bool held = leagueId == LeagueId(leaderboard) && periodId == PeriodId(now);
			JsonArray list = new JsonArray();
			JsonArray players = new JsonArray();
			foreach (JsonObject s in held ? Scores("league", leaderboard) : new List<JsonObject>())
			{
				list.Add(s.DeepClone());
				players.Add(User((string)s["userId"]));
			}
			league.Add("scores", list);
			league.Add("users", players);
		}
		return league;
	}

	private JsonObject Tournament(int leaderboard)
	{
		JsonObject tournament = new JsonObject();
		tournament.Add("leaderboard", leaderboard);
		JsonArray list = new JsonArray();
		foreach (JsonObject s in Scores("tournament", leaderboard))
		{
			list.Add(s.DeepClone());
		}
		tournament.Add("scores", list);
		return tournament;
	}
}
