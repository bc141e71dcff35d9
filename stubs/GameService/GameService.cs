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
	private int eventEntries;
	private int scoreIds;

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
			int status = 200;
			JsonObject answer;
			string signature = Convert.ToHexString(HMACSHA256.HashData(secret, body)).ToLowerInvariant();
			if (context.Request.Headers["X-Signature"] != signature)
			{
				status = 401;
				answer = new JsonObject { ["error"] = "wrong signature" };
			}
			else
			{
				answer = Answer(context.Request.Url.AbsolutePath, JsonNode.Parse(body).AsObject());
				if (answer == null)
				{
					status = 404;
					answer = new JsonObject { ["error"] = "unknown path" };
				}
			}
			byte[] text = Encoding.UTF8.GetBytes(answer.ToJsonString());
			context.Response.StatusCode = status;
			context.Response.OutputStream.Write(text, 0, text.Length);
			context.Response.Close();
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
		switch (path)
		{
		case "/game/v1/user-settings/get-friends":
			JsonArray friends = new JsonArray();
			foreach (string friend in users)
			{
				if (friend != user)
				{
					friends.Add(new JsonObject { ["_id"] = friend });
				}
			}
			return new JsonObject { ["friends"] = friends };
		case "/game/v1/league/get-pending-results":
			JsonArray results = new JsonArray();
			foreach (int board in leaderboards)
			{
				List<JsonObject> list = Scores("league", board);
				for (int i = 0; i < list.Count; i++)
				{
					if ((string)list[i]["userId"] == user)
					{
						results.Add(new JsonObject { ["leaderboard"] = board, ["leagueId"] = LeagueId(board), ["periodId"] = PeriodId(now), ["score"] = list[i]["score"].DeepClone(), ["rank"] = i + 1 });
					}
				}
			}
			return new JsonObject { ["periodId"] = PeriodId(now), ["results"] = results };
		case "/game/v1/league/get":
		case "/game/v1/league/get-for-score":
			return League(leaderboard, LeagueId(leaderboard), PeriodId(now), now, true);
		case "/game/v1/league/get-for-specific-league":
			return League(leaderboard, (int)request["leagueId"], (int)request["periodId"], now, true);
		case "/game/v1/league/submit":
			JsonObject entry = Submit("league", user, score);
			JsonObject league = League(leaderboard, LeagueId(leaderboard), PeriodId(now), now, false);
			league["score"] = entry;
			return league;
		case "/game/v1/special-event/get-info":
			return new JsonObject { ["eventId"] = (int)(now - DateTime.UnixEpoch).TotalDays, ["draw"] = (long)(now.Date.AddDays(1) - DateTime.UnixEpoch).TotalSeconds, ["ends"] = (int)(now.Date.AddDays(1) - now).TotalSeconds };
		case "/game/v1/special-event/submit":
			eventEntries++;
			return new JsonObject { ["eventId"] = (int)(now - DateTime.UnixEpoch).TotalDays, ["entries"] = eventEntries, ["entry"] = request["entry"].DeepClone() };
		case "/game/v1/tournament/get-last":
			return Tournament(lastTournament.ContainsKey(user) ? lastTournament[user] : 0);
		case "/game/v2/tournament/get":
			return Tournament(leaderboard);
		case "/game/v2/tournament/submit":
			lastTournament[user] = leaderboard;
			return new JsonObject { ["score"] = Submit("tournament", user, score) };
		}
		return null;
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
			entry = new JsonObject { ["_id"] = "score" + (++scoreIds), ["userId"] = user, ["leaderboard"] = leaderboard, ["score"] = 0 };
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

	private JsonArray Copy(List<JsonObject> list)
	{
		JsonArray array = new JsonArray();
		foreach (JsonObject item in list)
		{
			array.Add(item.DeepClone());
		}
		return array;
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
		JsonObject league = new JsonObject { ["leaderboard"] = leaderboard, ["leagueId"] = leagueId, ["periodId"] = periodId };
		league["ends"] = (int)(DateTime.UnixEpoch.AddDays((periodId + 1) * 7) - now).TotalSeconds;
		if (withScores)
		{
			bool held = leagueId == LeagueId(leaderboard) && periodId == PeriodId(now);
			List<JsonObject> list = held ? Scores("league", leaderboard) : new List<JsonObject>();
			JsonArray players = new JsonArray();
			foreach (JsonObject s in list)
			{
				players.Add(new JsonObject { ["_id"] = s["userId"].DeepClone() });
			}
			league["scores"] = Copy(list);
			league["users"] = players;
		}
		return league;
	}

	private JsonObject Tournament(int leaderboard)
	{
		return new JsonObject { ["leaderboard"] = leaderboard, ["scores"] = Copy(Scores("tournament", leaderboard)) };
	}
}
