/*
 * Wraps game endpoints for friends, leagues, tournaments and a special event. Each public method
 * builds its request body as nested Hashtables, then passes it with a path and an auth mode to the
 * inherited StartRequest and returns that enumerator for the caller to run. Every AuthMode.User
 * call nests userId inside a "context" table, while device-mode calls mostly send only their own
 * fields. The nested Response subclasses read results from the inherited data Hashtable, unboxing
 * numbers as double before casting to int and turning list elements into objects with
 * JsonSerializer.HashtableToObject. No getter checks its field, so a missing or mistyped value
 * throws when read.
 */
using System.Collections;

public class CloudInterface : CloudInterfaceBase {
    
    // Methods
    public CloudInterface(string host, string bundleIdentifier, string bundleVersion, string sharedSecret, string deviceID, string apsEnvironment) : 
            base(host, bundleIdentifier, bundleVersion, sharedSecret, deviceID, apsEnvironment) {
    }
    
    /// <summary>
    /// The body is only {"context": {"userId": userId}}, the same shape that
    /// LeagueGetPendingResults and TournamentGetLastScores send.
    /// </summary>
    public System.Collections.IEnumerator GetFriendsAndUserSettings(string userId, CloudInterfaceBase.Response result) {
        Hashtable request = new Hashtable();
        Hashtable context = new Hashtable();
        context.Add("userId", userId);
        request.Add("context", context);
        return this.StartRequest("/game/v1/user-settings/get-friends", request, CloudInterfaceBase.AuthMode.User, result);
    }
    
    public System.Collections.IEnumerator LeagueGetPendingResults(string userId, CloudInterfaceBase.Response result) {
        Hashtable request = new Hashtable();
        Hashtable context = new Hashtable();
        context.Add("userId", userId);
        request.Add("context", context);
        return this.StartRequest("/game/v1/league/get-pending-results", request, CloudInterfaceBase.AuthMode.User, result);
    }
    
    /// <summary>
    /// The leaderboard value sits at the top level beside context. For example, leaderboard 3 and
    /// userId "u1" give {"leaderboard": 3, "context": {"userId": "u1"}}.
    /// </summary>
    public System.Collections.IEnumerator LeagueGetScores(string userId, int leaderboard, CloudInterfaceBase.Response result) {
        Hashtable request = new Hashtable();
        request.Add("leaderboard", leaderboard);
        Hashtable context = new Hashtable();
        context.Add("userId", userId);
        request.Add("context", context);
        return this.StartRequest("/game/v1/league/get", request, CloudInterfaceBase.AuthMode.User, result);
    }
    
    /// <summary>
    /// This call is not tied to any user, so it runs under device auth and sends no context, only
    /// the leaderboard and score as top-level integers.
    /// </summary>
    public System.Collections.IEnumerator LeagueGetScoresForScore(int leaderboard, int score, CloudInterfaceBase.Response result) {
        Hashtable request = new Hashtable();
        request.Add("leaderboard", leaderboard);
        request.Add("score", score);
        return this.StartRequest("/game/v1/league/get-for-score", request, CloudInterfaceBase.AuthMode.Device, result);
    }
    
    /// <summary>
    /// Selects one league by leaderboard, periodId and leagueId, all sent as top-level integers
    /// under device auth with no user context.
    /// </summary>
    public System.Collections.IEnumerator LeagueGetScoresForSpecificLeague(
            int leaderboard, int periodId, int leagueId, CloudInterfaceBase.Response result) {
        Hashtable request = new Hashtable();
        request.Add("leaderboard", leaderboard);
        request.Add("periodId", periodId);
        request.Add("leagueId", leagueId);
        return this.StartRequest(
            "/game/v1/league/get-for-specific-league", request, CloudInterfaceBase.AuthMode.Device, result);
    }
    
    /// <summary>
    /// The score fields are grouped in a nested "score" table beside context. For example:
    /// {"score": {"leaderboard": 1, "score": 1200, "videoId": 5}, "context": {"userId": "u1"}}.
    /// </summary>
    public System.Collections.IEnumerator LeagueSubmitScore(
            string userId, int leaderboard, int score, int videoId, CloudInterfaceBase.Response result) {
        Hashtable request = new Hashtable();
        Hashtable scoreData = new Hashtable();
        scoreData.Add("leaderboard", leaderboard);
        scoreData.Add("score", score);
        scoreData.Add("videoId", videoId);
        request.Add("score", scoreData);
        Hashtable context = new Hashtable();
        context.Add("userId", userId);
        request.Add("context", context);
        return this.StartRequest("/game/v1/league/submit", request, CloudInterfaceBase.AuthMode.User, result);
    }
    
    /// <summary>
    /// Sends an empty body, so the request carries nothing beyond what device auth supplies.
    /// </summary>
    public System.Collections.IEnumerator SpecialEventGetInfo(CloudInterfaceBase.Response result) {
        Hashtable request = new Hashtable();
        return this.StartRequest("/game/v1/special-event/get-info", request, CloudInterfaceBase.AuthMode.Device, result);
    }
    
    /// <summary>
    /// Unlike the other calls, userId is optional here: the request always uses device auth, and
    /// context is added only when userId is non-empty.
    /// </summary>
    public System.Collections.IEnumerator SpecialEventSubmit(
            string userId, int videoId, Hashtable data, string facebookId, 
            System.Collections.Generic.List<string> twitterIds, CloudInterfaceBase.Response result) {
        Hashtable request = new Hashtable();
        Hashtable entry = new Hashtable();
        entry.Add("videoId", videoId);
        entry.Add("data", data);
        request.Add("entry", entry);
        if (!string.IsNullOrEmpty(userId)) {
            Hashtable context = new Hashtable();
            context.Add("userId", userId);
            request["context"] = context;
        }
        // facebookId and twitterIds go into the same entry table built above, reached again
        // through request["entry"]. Each key is written only when present, so null, an empty
        // string or an empty list leaves it out.
        if (!string.IsNullOrEmpty(facebookId)) {
            ((Hashtable)request["entry"]).Add("facebookId", facebookId);
        }
        // The generic list is converted with JsonSerializer.GenericListToArrayList before it is
        // stored in entry.
        if (twitterIds != null && twitterIds.Count > 0) {
            ((Hashtable)request["entry"]).Add("twitterIds", JsonSerializer.GenericListToArrayList<string>(twitterIds));
        }
        return this.StartRequest("/game/v1/special-event/submit", request, CloudInterfaceBase.AuthMode.Device, result);
    }
    
    /// <summary>
    /// Uses a v1 path, while TournamentGetScores and TournamentSubmitScore use v2 paths. The body
    /// is only the user context.
    /// </summary>
    public System.Collections.IEnumerator TournamentGetLastScores(
            string userId, CloudInterfaceBase.Response result) {
        Hashtable request = new Hashtable();
        Hashtable context = new Hashtable();
        context.Add("userId", userId);
        request.Add("context", context);
        return this.StartRequest("/game/v1/tournament/get-last", request, CloudInterfaceBase.AuthMode.User, result);
    }
    
    public System.Collections.IEnumerator TournamentGetScores(
            string userId, int leaderboard, CloudInterfaceBase.Response result) {
        Hashtable request = new Hashtable();
        request.Add("leaderboard", leaderboard);
        Hashtable context = new Hashtable();
        context.Add("userId", userId);
        request.Add("context", context);
        return this.StartRequest("/game/v2/tournament/get", request, CloudInterfaceBase.AuthMode.User, result);
    }
    
    /// <summary>
    /// Sends the same body as LeagueSubmitScore; only the endpoint path differs.
    /// </summary>
    public System.Collections.IEnumerator TournamentSubmitScore(
            string userId, int leaderboard, int score, int videoId, CloudInterfaceBase.Response result) {
        Hashtable request = new Hashtable();
        Hashtable scoreData = new Hashtable();
        scoreData.Add("leaderboard", leaderboard);
        scoreData.Add("score", score);
        scoreData.Add("videoId", videoId);
        request.Add("score", scoreData);
        Hashtable context = new Hashtable();
        context.Add("userId", userId);
        request.Add("context", context);
        return this.StartRequest("/game/v2/tournament/submit", request, CloudInterfaceBase.AuthMode.User, result);
    }
    
    /// <summary>
    /// Friends converts every entry again on each read and returns a new list.
    /// </summary>
    public class FriendsAndUserSettingsResponse : CloudInterfaceBase.Response {
        public System.Collections.Generic.List<CloudUser> Friends { get {
            System.Collections.Generic.List<CloudUser> friends = new System.Collections.Generic.List<CloudUser>();
            // The key must exist and every element must be a Hashtable. A missing key yields a
            // null ArrayList, so foreach throws NullReferenceException; a non-table element throws
            // InvalidCastException.
            foreach (Hashtable friend in (ArrayList)this.data["friends"]) {
                friends.Add(JsonSerializer.HashtableToObject<CloudUser>(friend));
            }
            return friends;
        }  }
    }
    
    public class LeagueGetPendingResultsResponse : CloudInterfaceBase.Response {
        public int PeriodId { get {
            // The value is unboxed as double first, because unboxing a boxed double straight to
            // int throws InvalidCastException. The cast then truncates toward zero, so 41.9
            // becomes 41.
            return (int)(double)this.data["periodId"];
        }  }
        
        public System.Collections.Generic.List<CloudLeagueResult> Results { get {
            System.Collections.Generic.List<CloudLeagueResult> results = new System.Collections.Generic.List<CloudLeagueResult>();
            foreach (Hashtable result in (ArrayList)this.data["results"]) {
                results.Add(JsonSerializer.HashtableToObject<CloudLeagueResult>(result));
            }
            return results;
        }  }
    }
    
    /// <summary>
    /// Compared with TournamentGetScoresResponse, this also exposes "ends", leagueId and periodId,
    /// plus a separate Users list.
    /// </summary>
    public class LeagueGetScoresResponse : CloudInterfaceBase.Response {
        public int Leaderboard { get {
            return (int)(double)this.data["leaderboard"];
        }  }
        
        /// <summary>
        /// The "ends" key backs LeagueEndsInSeconds and goes through the same double-then-int cast
        /// as every other numeric getter.
        /// </summary>
        public int LeagueEndsInSeconds { get {
            return (int)(double)this.data["ends"];
        }  }
        
        public int LeagueId { get {
            return (int)(double)this.data["leagueId"];
        }  }
        
        public int PeriodId { get {
            return (int)(double)this.data["periodId"];
        }  }
        
        /// <summary>
        /// Scores and Users come from separate arrays and are converted independently; nothing here
        /// pairs a score with its user.
        /// </summary>
        public System.Collections.Generic.List<CloudScore> Scores { get {
            System.Collections.Generic.List<CloudScore> scores = new System.Collections.Generic.List<CloudScore>();
            foreach (Hashtable score in (ArrayList)this.data["scores"]) {
                scores.Add(JsonSerializer.HashtableToObject<CloudScore>(score));
            }
            return scores;
        }  }
        
        public System.Collections.Generic.List<CloudUser> Users { get {
            System.Collections.Generic.List<CloudUser> users = new System.Collections.Generic.List<CloudUser>();
            foreach (Hashtable user in (ArrayList)this.data["users"]) {
                users.Add(JsonSerializer.HashtableToObject<CloudUser>(user));
            }
            return users;
        }  }
    }
    
    public class LeagueSubmitScoreResponse : CloudInterfaceBase.Response {
        public int LeagueEndsInSeconds { get {
            return (int)(double)this.data["ends"];
        }  }
        
        public int LeagueId { get {
            return (int)(double)this.data["leagueId"];
        }  }
        
        public int PeriodId { get {
            return (int)(double)this.data["periodId"];
        }  }
        
        /// <summary>
        /// The "score" key holds a single table rather than a list. It is converted again with
        /// HashtableToObject on each read.
        /// </summary>
        public CloudScore Score { get {
            return JsonSerializer.HashtableToObject<CloudScore>((Hashtable)this.data["score"]);
        }  }
    }
    
    public class SpecialEventGetInfoResponse : CloudInterfaceBase.Response {
        public int EventId { get {
            return (int)(double)this.data["eventId"];
        }  }
        
        /// <summary>
        /// The "draw" and "ends" values both pass through the same double-to-int truncation.
        /// </summary>
        public int SpecialEventDrawAtTimeUtcEpochSeconds { get {
            return (int)(double)this.data["draw"];
        }  }
        
        public int SpecialEventEndsInSeconds { get {
            return (int)(double)this.data["ends"];
        }  }
    }
    
    /// <summary>
    /// Only "leaderboard" and "scores" are read here; no user list is exposed.
    /// </summary>
    public class TournamentGetScoresResponse : CloudInterfaceBase.Response {
        public int Leaderboard { get {
            return (int)(double)this.data["leaderboard"];
        }  }
        
        public System.Collections.Generic.List<CloudScore> Scores { get {
            System.Collections.Generic.List<CloudScore> scores = new System.Collections.Generic.List<CloudScore>();
            foreach (Hashtable score in (ArrayList)this.data["scores"]) {
                scores.Add(JsonSerializer.HashtableToObject<CloudScore>(score));
            }
            return scores;
        }  }
    }
    
    public class TournamentSubmitScoreResponse : CloudInterfaceBase.Response {
        /// <summary>
        /// Builds a new CloudScore from the single "score" table on every read, the same way
        /// LeagueSubmitScoreResponse does.
        /// </summary>
        public CloudScore Score { get {
            return JsonSerializer.HashtableToObject<CloudScore>((Hashtable)this.data["score"]);
        }  }
    }
}
