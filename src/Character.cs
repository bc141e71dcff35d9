/*
 * Holds a character's saved progress: bought and claimed outfits, the selected and try-out outfit,
 * medals, rank, and a rank cap that grows in steps of 25 up to 75. GetRank derives Rank from
 * Medals through a RankDatabase and caches it, setting MaxRank first when it is still zero.
 * GetHighestUnlockedOutfit, GetNextOutfit and CheckForMaxedOut build on it. ApplyOutfit reconciles
 * the selection with the default outfit and any configured try-out. IsRankMaxedOutChanged fires
 * only when the maxed-out flag actually flips.
 */
using System.Collections.Generic;
using UnityEngine;

public class Character : Entity<Character, CharacterDefinition> {

    /// <summary>
    /// Absolute ceiling; the highest reachable rank is 74, because every check compares against
    /// MaxRankOverall - 1.
    /// </summary>
    public const int MaxRankOverall = 75;
    public const int MaxRankStep = 25;

    [JsonSerializable("boughtOutfits", JsonOption.Container, typeof(string))]
    public List<string> BoughtOutfits
    {
        get;
        set;
    }

    [JsonSerializable("claimedOutfits", JsonOption.Container, typeof(string))]
    public List<string> ClaimedOutfits
    {
        get;
        set;
    }

    public CharacterDefinition.Outfit CurrentOutfit
    {
        get
        {
            return Definition.GetOutfitFromID(CurrentOutfitID);
        }
    }

    [JsonSerializable("outfit")]
    public string CurrentOutfitID
    {
        get;
        set;
    }

    [JsonSerializable("tryOut")]
    public string CurrentTryOutID
    {
        get;
        set;
    }

    public bool IsRankMaxedOut
    {
        get
        {
            return isRankMaxedOut;
        }
        // Raises IsRankMaxedOutChanged only on a real change, so repeated CheckForMaxedOut calls
        // do not notify again.
        private set
        {
            if (isRankMaxedOut != value)
            {
                isRankMaxedOut = value;
                if (IsRankMaxedOutChanged != null)
                    IsRankMaxedOutChanged(this);
            }
        }
    }

    [JsonSerializable("maxRank")]
    public int MaxRank
    {
        get;
        set;
    }

    [JsonSerializable("medals")]
    public int Medals
    {
        get;
        set;
    }

    [JsonSerializable("rank")]
    public int Rank
    {
        get;
        set;
    }
    public System.Action<Character> IsRankMaxedOutChanged;

    public Character()
	{
        BoughtOutfits = new List<string>();
        ClaimedOutfits = new List<string>();
        // -1 marks Rank as not yet computed; the next GetRank call fills it.
        Rank = -1;

        JsonSerializable.CheckDeprecated(typeof(Character), new Dictionary<string, string>
        {
            { "missions", "Missions" }
        });
	}

    /// <summary> Utilise specified configuration for detecting a try out outfit. </summary>
    public void ApplyOutfit(Configuration configuration)
    {
        // Select default outfit and mark as bought.
        CharacterDefinition.Outfit defaultOutfit = Definition.FindDefaultOutfit(null);
        if (defaultOutfit != null)
        {
            // Pseudo: AddUnique
            if (BoughtOutfits.Contains(defaultOutfit.ID) == false)
            {
                BoughtOutfits.Add(defaultOutfit.ID);
            }
            // Pseudo: AddUnique
            ClaimOutfit(defaultOutfit.ID);

            if (string.IsNullOrEmpty(CurrentOutfitID))
            {
                // Select the default outfit if no outfit is currently selected
                CurrentOutfitID = defaultOutfit.ID;
            }
        }

        if (configuration != null)
        {
            // Select try out outfit if any, if any
            string tryOutOutfit = configuration.TryOutOutfits.GetOutfit(Definition.Name);
            if (tryOutOutfit != null)
            {
                // Applied only when the try-out differs from the stored one. If the player has
                // switched away from a try-out, running the same configuration again keeps their
                // choice.
                if (CurrentTryOutID != tryOutOutfit)
                {
                    CurrentOutfitID = tryOutOutfit;
                    CurrentTryOutID = tryOutOutfit;
                }
            }
            else // Else: If no current try out, reset to default!
            {
                CurrentTryOutID = null;

                // Select regular outfit if nothing else is select
                if (defaultOutfit != null && BoughtOutfits.Contains(CurrentOutfitID) == false)
                {
                    // An outfit left selected by an ended try-out is not in BoughtOutfits, so it
                    // is replaced by the default here.
                    CurrentOutfitID = defaultOutfit.ID;
                }
            }
        }

        // Apply the current selected outfit
        Definition.ApplyOutfit(CurrentOutfitID);
    }

    public void CheckForMaxedOut(RankDatabase rankDatabase)
    {
        int rank = GetRank(rankDatabase);
        IsRankMaxedOut = IsCharacterRankMaxedOut(rank);
    }

    /// <summary>
    /// Returns true only on the first claim of an ID; duplicates are never added.
    /// </summary>
    public bool ClaimOutfit(string outfitID)
    {
        if (ClaimedOutfits.Contains(outfitID) == false)
        {
            ClaimedOutfits.Add(outfitID);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Picks the outfit at or below the rank that is closest to it. For example, rank 30 with
    /// outfits at 0, 25 and 50 gives the 25 one. Ties keep the first in list order, and the result
    /// is null when every outfit needs a higher rank.
    /// </summary>
    public CharacterDefinition.Outfit GetHighestUnlockedOutfit(RankDatabase rankDatabase)
    {
        CharacterDefinition.Outfit outfit = null;
        int minimum = int.MinValue;

        int characterRank = GetRank(rankDatabase);

        // For instance: character rank is 50; highest outfit is 50
        for (int i = 0; i < Definition.Outfits.Count; i++)
        {
            int outfitDistance = Definition.Outfits[i].MinimumRank - characterRank;
            // outfit should be lower than character rank and closer
            if (outfitDistance <= 0 && outfitDistance > minimum)
            {
                outfit = Definition.Outfits[i];
                minimum = outfitDistance;
            }
        }

        return outfit;
    }

    /// <summary>
    /// Highest MinimumRank among outfits that IsUnlocked accepts, or 0 when none is unlocked.
    /// </summary>
    public int GetMaximumUnlockedOutfit(RankDatabase rankDatabase)
    {
        int outfitRank = 0;

        for (int i = 0; i < Definition.Outfits.Count; i++)
        {
            if (Definition.Outfits[i].IsUnlocked(this, rankDatabase))
            {
                outfitRank = Mathf.Max(outfitRank, Definition.Outfits[i].MinimumRank);
            }
        }

        return outfitRank;
    }

    /// <summary>
    /// Mirror of GetHighestUnlockedOutfit for outfits strictly above the rank; returns null when
    /// none is higher.
    /// </summary>
    public CharacterDefinition.Outfit GetNextOutfit(RankDatabase rankDatabase)
    {
        CharacterDefinition.Outfit outfit = null;
        int minimum = int.MaxValue;
        int characterRank = GetRank(rankDatabase);

        for (int i = 0; i < Definition.Outfits.Count; i++)
        {
            int outfitDistance = Definition.Outfits[i].MinimumRank - characterRank;
            // outfit should be higher than character rank and closer
            if (outfitDistance > 0 && outfitDistance < minimum)
            {
                outfit = Definition.Outfits[i];
                minimum = outfitDistance;
            }
        }

        return outfit;
    }
    
    public int GetRank(RankDatabase rankDatabase)
    {
        if (MaxRank == 0)
        {
            // While MaxRank is 0, the rank is looked up with 74 as the ceiling. Above 49 it is
            // clamped to 49, and Medals is reset to GetMedalsToReachRank(49). MaxRank becomes the
            // next multiple of 25 above the rank: rank 10 gives 25, rank 30 gives (1 + 1) × 25 =
            // 50, and rank 49 gives 50.
            var tempResult = rankDatabase.GetRank(Medals, 74);
            if (tempResult.rank > 49)
            {
                tempResult.rank = 49;
                Medals = rankDatabase.GetMedalsToReachRank(tempResult.rank);
            }
            MaxRank = (Mathf.FloorToInt(tempResult.rank / (float)MaxRankStep) + 1) * MaxRankStep;
        }

        if (Rank == -1)
        {
            // Computed only while Rank is -1 and capped at MaxRank - 1; after that the cached
            // value is returned without reading Medals.
            Rank = rankDatabase.GetRank(Medals, MaxRank - 1).rank;
        }
        return Rank;
    }

    public bool HasRankReachedCap()
    {
        // Reads the stored Rank, not GetRank, so it is false while Rank is still -1.
        return Rank >= MaxRankOverall - 1;
    }

    public bool IsCharacterRankMaxedOut(int rank)
    {
        // With MaxRank 50, ranks 49 and above count as maxed out.
        return rank >= MaxRank - 1;
    }

    public bool IsCharacterRankMaxedOutOverall(int rank)
    {
        return rank >= MaxRankOverall - 1;
    }

    public bool IsNewOutfitsAvailable(RankDatabase rankDatabase)
    {
        int numUnlockedOutfits = 0;
        for (int i = 0; i < Definition.Outfits.Count; i++)
        {
            if (Definition.Outfits[i].IsUnlocked(this, rankDatabase))
            {
                numUnlockedOutfits++;
            }
        }

        // Compares counts only: more unlocked outfits than claimed ones counts as something new,
        // whichever IDs were claimed.
        return numUnlockedOutfits > ClaimedOutfits.Count;
    }

    private bool isRankMaxedOut;

    public void UpgradeMaxRank(RankDatabase rankDatabase)
    {
        // Raises the cap by 25, clamped at 75 (50 becomes 75, and 75 stays 75), then re-checks the
        // flag, which can fire IsRankMaxedOutChanged.
        MaxRank += MaxRankStep;
        if (MaxRank >= MaxRankOverall)
        {
            MaxRank = MaxRankOverall;
        }
        CheckForMaxedOut(rankDatabase);
    }
}
