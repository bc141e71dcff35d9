/*
 * Runs the cloud interface's league, tournament and special-event calls against a local
 * GameService built with a shared secret, and checks the JSON serializer. Each call is a routine
 * that Scene.RunUntilDone drives to its end, and it fills the response object passed in. The
 * service is disposed after every test.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Xunit;

public class CloudTests : IDisposable
{
	private readonly GameService service = new GameService("secret");
	private readonly CloudInterface cloud;

	public CloudTests()
	{
		Scene.Build();
		// The client gets the same shared secret as the service; only the wrong-secret test builds
		// one with another value.
		cloud = Scene.Cloud(service, "secret");
	}

	public void Dispose()
	{
		service.Dispose();
	}

	[Fact]
	public void LeagueScoresAreSubmittedAndReadBack()
	{
		CloudInterface.LeagueSubmitScoreResponse submitted = new CloudInterface.LeagueSubmitScoreResponse();
		// The first score creates league 1. The second user's higher score is reported back, and
		// the read-back below lists both users in that league.
		Scene.RunUntilDone(cloud.LeagueSubmitScore("ann", 3, 1200, 7, submitted));
		Assert.Equal(1, submitted.LeagueId);
		Scene.RunUntilDone(cloud.LeagueSubmitScore("bob", 3, 1500, 8, submitted));
		Assert.Equal(1500, submitted.Score.Score);

		CloudInterface.LeagueGetScoresResponse league = new CloudInterface.LeagueGetScoresResponse();
		Scene.RunUntilDone(cloud.LeagueGetScoresForSpecificLeague(3, submitted.PeriodId, submitted.LeagueId, league));
		// Scores come back highest first with users in the same order, so ann, with 1200, is
		// second.
		Assert.Equal(3, league.Leaderboard);
		Assert.Equal(new int[] { 1500, 1200 }, league.Scores.ConvertAll(s => s.Score));
		Assert.Equal("ann", league.Users[1].CloudId);
		// Asking for the previous period gives no scores but echoes the period that was asked for.
		Scene.RunUntilDone(cloud.LeagueGetScoresForSpecificLeague(3, submitted.PeriodId - 1, submitted.LeagueId, league));
		Assert.Equal(submitted.PeriodId - 1, league.PeriodId);
		Assert.Empty(league.Scores);

		CloudInterface.LeagueGetPendingResultsResponse pending = new CloudInterface.LeagueGetPendingResultsResponse();
		// ann's pending results point at the league just used, and bob's friend list holds ann.
		Scene.RunUntilDone(cloud.LeagueGetPendingResults("ann", pending));
		Assert.Equal(submitted.LeagueId, pending.Results[0].LeagueId);

		CloudInterface.FriendsAndUserSettingsResponse friends = new CloudInterface.FriendsAndUserSettingsResponse();
		Scene.RunUntilDone(cloud.GetFriendsAndUserSettings("bob", friends));
		Assert.Equal("ann", friends.Friends[0].CloudId);
	}

	[Fact]
	public void TournamentScoresAreSubmittedAndReadBack()
	{
		CloudInterface.TournamentSubmitScoreResponse submitted = new CloudInterface.TournamentSubmitScoreResponse();
		Scene.RunUntilDone(cloud.TournamentSubmitScore("ann", 9, 800, 3, submitted));
		Assert.Equal(800, submitted.Score.Score);
		CloudInterface.TournamentGetScoresResponse last = new CloudInterface.TournamentGetScoresResponse();
		Scene.RunUntilDone(cloud.TournamentGetLastScores("ann", last));
		Assert.Equal(9, last.Leaderboard);
		Assert.Equal("ann", last.Scores[0].UserId);
	}

	[Theory]
	[InlineData("ann", "fb-ann", "tw-ann")]
	[InlineData(null, null, null)]
	public void SpecialEventEntriesGoOutWithOrWithoutTheIds(string userId, string facebookId, string twitterId)
	{
		// The event info is fetched first, so the submit can be compared with the current event's
		// id. The null case sends no user or account ids and still gets the same reply.
		CloudInterface.SpecialEventGetInfoResponse info = new CloudInterface.SpecialEventGetInfoResponse();
		Scene.RunUntilDone(cloud.SpecialEventGetInfo(info));

		List<string> twitterIds = twitterId == null ? null : new List<string> { twitterId };
		CloudInterfaceBase.Response response = new CloudInterfaceBase.Response();
		Scene.RunUntilDone(cloud.SpecialEventSubmit(userId, 11, new Hashtable(), facebookId, twitterIds, response));
		// JSON numbers are parsed as double, hence the cast before comparing with EventId.
		Assert.Equal(info.EventId, (double)response.data["eventId"]);
	}

	[Fact]
	public void WrongSharedSecretIsReportedOnTheResponse()
	{
		CloudInterface.SpecialEventGetInfoResponse info = new CloudInterface.SpecialEventGetInfoResponse();
		// With a mismatched secret the call still completes, but the response has no data.
		Scene.RunUntilDone(Scene.Cloud(service, "wrong").SpecialEventGetInfo(info));
		Assert.Null(info.data);
	}

	private class Names
	{
		/// <summary>
		/// Maps the JSON key "names" to this list and gives string as its element type.
		/// </summary>
		[JsonSerializable("names", JsonOption.Container, typeof(string))]
		public List<string> List { get; set; }
	}

	[Fact]
	public void JsonNumbersParseAsDoubleAndContainersIntoTheirElementType()
	{
		// A bare 3 parses as double, and the "names" array becomes a List<string> through the
		// attribute on Names.
		Hashtable table = (Hashtable)JsonSerializer.Deserialize("{\"n\": 3, \"names\": [\"a\", \"b\"]}");
		Assert.IsType<double>(table["n"]);
		Assert.Equal(new List<string> { "a", "b" }, JsonSerializer.HashtableToObject<Names>(table).List);
	}
}
