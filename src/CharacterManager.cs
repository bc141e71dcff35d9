/*
 * CharacterManager holds the owned Character entities, serialized under "entities".
 * CharacterRankGatePrice is a JSON record of coin and bucks prices for a character at a rank. The
 * manager's dependencies are injected through SetMissionAndGameEventManagers. That call must run
 * before entities are created or made current, since those hooks use the rank database and
 * configuration. The manager answers rank queries across characters, raises the ranked-up event,
 * and grants a character when an in-app purchase matches its partial identifier.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

[Serializable]
public class CharacterRankGatePrice
{
	[JsonSerializable("character")]
	public string Character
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

	[JsonSerializable("coinprice")]
	public int CoinPrice
	{
		get;
		set;
	}

	[JsonSerializable("bucksprice")]
	public int BucksPrice
	{
		get;
		set;
	}
}

public class CharacterManager : EntityManager<CharacterDefinition, Character>
{
	public delegate void CharacterRankedUpHandler(Character character, int currentRank);

	private ConfigurationManager configurationManager;
	private GameEventManager gameEventManager;
	private MissionDatabase missionDatabase;
	private RankDatabase rankDatabase;

	public event CharacterRankedUpHandler CharacterRankedUp;

	private void CharacterMaxedOutChanged(Character character)
	{
		if (!character.IsRankMaxedOut)
		{
		}
	}

	/// <summary>
	/// The maxed-out handler moves from the old current character to the new one, whose maxed-out
	/// state is recomputed first.
	/// </summary>
	protected override void CurrentChanged(Character current, Character old)
	{
		if (old != null)
		{
			old.IsRankMaxedOutChanged -= CharacterMaxedOutChanged;
		}
		if (current != null)
		{
			current.CheckForMaxedOut(rankDatabase);
			current.IsRankMaxedOutChanged += CharacterMaxedOutChanged;
			CharacterMaxedOutChanged(current);
		}
	}

	/// <summary>
	/// Each newly created character gets its outfit from the current configuration.
	/// </summary>
	protected override void EntityCreated(Character entity)
	{
		entity.ApplyOutfit(configurationManager.Config);
	}

	public int GetMaximumRankOfAnyCharacter(RankDatabase rankDatabase)
	{
		// Starts at 0, so with no characters the result is 0.
		int maximumRank = 0;
		for (int i = 0; i < entities.Count; i++)
		{
			maximumRank = Mathf.Max(maximumRank, entities[i].GetRank(rankDatabase));
		}
		return maximumRank;
	}

	[JsonSerializable("entities", JsonOption.Container, typeof (Character))]
	public override List<Character> Entities
	{
		get { return entities; }
		set { entities = value; }
	}

	public void InvokeCharacterRankedUp(Character character, int currentRank)
	{
		if (CharacterRankedUp != null)
		{
			CharacterRankedUp(character, currentRank);
		}
	}

	public bool IsAnyCharacterMaxedOut(RankDatabase rankDatabase)
	{
		for (int i = 0; i < entities.Count; i++)
		{
			int rank = entities[i].GetRank(rankDatabase);
			if (entities[i].IsCharacterRankMaxedOutOverall(rank))
			{
				return true;
			}
		}
		return false;
	}

	public void SetMissionAndGameEventManagers(MissionDatabase missionDatabase, GameEventManager gameEventManager,
		RankDatabase rankDatabase, ConfigurationManager configurationManager)
	{
		this.missionDatabase = missionDatabase;
		this.gameEventManager = gameEventManager;
		this.rankDatabase = rankDatabase;
		this.configurationManager = configurationManager;
	}

	/// <summary>
	/// Matches on the definition's skin type, so skins must be loaded; returns the first match, or
	/// false with rank 0 when none matches.
	/// </summary>
	public bool TryGetRankOfCharacterType(CharacterType characterType, out int rank)
	{
		rank = 0;
		for (int i = 0; i < entities.Count; i++)
		{
			if (entities[i].Definition.SkinModel.characterType == characterType)
			{
				rank = entities[i].GetRank(rankDatabase);
				return true;
			}
		}
		return false;
	}

	public bool TryHandleIAPPurchase(GameDirector director, InAppProduct product)
	{
		foreach (CharacterDefinition character in director.characterDatabase.entities)
		{
			// A matching identifier returns true even if the character is already owned, so the
			// purchase counts as handled without granting it again.
			if (character.PartialIAPIdentifier == product.TactileInfo.PartialIdentifier)
			{
				if (director.UserSettings.Characters.GetEntityFromDefinition(character) == null)
				{
					director.Analytics.LogCharacterPurchased(character.Name);
					// The new character is created, made current and saved in one step.
					director.UserSettings.Characters.Current =
						director.UserSettings.Characters.Create(character);
					director.UserSettings.Save();
				}

				return true;
			}
		}
		return false;
	}
}
