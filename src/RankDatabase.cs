using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The medals needed to go up from each rank to the next; ranks past the list cost its last entry.
/// </summary>
public class RankDatabase : MonoBehaviour
{
	public struct RankResult
	{
		public int rank;
	}

	public List<int> medalsPerRank = new List<int>();

	/// <summary>
	/// The highest rank, up to maxRank, that the medals reach.
	/// </summary>
	public RankResult GetRank(int medals, int maxRank)
	{
		RankResult result = new RankResult();
		while (result.rank < maxRank && GetMedalsToReachRank(result.rank + 1) <= medals)
		{
			result.rank++;
		}
		return result;
	}

	public int GetMedalsToReachRank(int rank)
	{
		int medals = 0;
		for (int i = 0; i < rank; i++)
		{
			medals += medalsPerRank[Mathf.Min(i, medalsPerRank.Count - 1)];
		}
		return medals;
	}
}
