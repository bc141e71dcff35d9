/*
 * Serializable definition of a playable character and its outfits. Prices and token IDs are read
 * from the configuration, and unlock rules depend on rank and try-out offers. OnInitialize gives
 * each outfit a back-reference to its character, which Outfit.Price needs to reach the
 * configuration. A configured try-out outfit is equippable and unlocked regardless of rank or
 * purchase, and also becomes the character's default outfit. Outfit lookups by ID fall back to the
 * default outfit, which is otherwise the one with the lowest minimum rank.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[Serializable]
public class CharacterDefinition : EntityDefinition<CharacterDefinition>, ITokenizable
{
	[Serializable]
	public class Outfit
	{
		[NonSerialized] public CharacterDefinition definition;
		public string ID;
		public string Name;
		public string Visual;
		public int OriginalCoinPrice;
		public int OriginalBucksPrice;
		public string PartialIAPIdentifier;
		public int MinimumRank;
		private Texture2D previewTexture;
		
		public bool IsFree
		{
			get
			{
				return Price.CoinPrice == 0 && Price.BucksPrice == 0 &&
					string.IsNullOrEmpty(PartialIAPIdentifier);
			}
		}

		/// <summary>
		/// A missing price entry yields a new PriceDefinition, so IsFree then depends on its
		/// default values and the IAP identifier.
		/// </summary>
		public PriceDefinition Price
		{
			get
			{
				PriceDefinition price = PriceDefinitionExtensions.GetPrice(definition.ConfigurationManager.Config.OutfitPrices, ID);
				return (price != null) ? price : new PriceDefinition();
			}
		}

		/// <summary>
		/// Checks in order: a try-out outfit is always equippable; otherwise it must be unlocked by
		/// rank and then be either free or already bought.
		/// </summary>
		public bool CanBeEquipped(Character character, RankDatabase rankDatabase, Configuration configuration)
		{
			if (CanTryOut(character.Definition, configuration))
				return true;

			if (!IsUnlocked(character, rankDatabase, configuration))
				return false;

			return IsFree || character.BoughtOutfits.Contains(ID);
		}

		public bool CanTryOut(CharacterDefinition characterDefinition, Configuration configuration)
		{
			return configuration != null && configuration.TryOutOutfits.GetOutfit(characterDefinition.Name) == ID;
		}

		/// <summary>
		/// The thumbnail is loaded on first request and cached until UnloadPreviewTexture releases
		/// it.
		/// </summary>
		public Texture2D GetPreviewTexture()
		{
			if (previewTexture == null)
				previewTexture = Resources.Load<Texture2D>("Outfits/" + Visual + "_thumb");

			return previewTexture;
		}

		public bool IsClaimed(Character character)
		{
			return character.ClaimedOutfits.Contains(ID);
		}

		public bool IsUnlocked(Character character, RankDatabase rankDatabase, Configuration configuration = null)
		{
			// MinimumRank is compared after subtracting one: with MinimumRank 3, a rank of 2 or
			// more unlocks the outfit.
			return CanTryOut(character.Definition, configuration) || (character.GetRank(rankDatabase) >= (MinimumRank-1));
		}

		public void UnloadPreviewTexture()
		{
			if (previewTexture != null)
			{
				Resources.UnloadAsset(previewTexture);
				previewTexture = null;
			}
		}
	}

	public string Name;

	public int OriginalCoinPrice;

	public int OriginalBucksPrice;

	public string PartialIAPIdentifier;

	public string SkinName;
	public SpecialAbility Ability;

	public List<Outfit> Outfits;
	public string openGraphObjectIdDev;
	public string openGraphObjectIdProd;
	public GameObject OutfitSkin
	{
		get;
		set;
	}
	public string Motto;
	public string MottoLocalized
	{
		// The localization key is the upper-cased name plus "_MOTTO"; the serialized Motto field
		// is not read here.
		get { return Language.Get(Name.ToUpper() + "_MOTTO"); }
	}

	public GamePlayerSkin SkinModel
	{
		get;
		set;
	}
	public PriceDefinition Price
	{
		get
		{
			PriceDefinition price = PriceDefinitionExtensions.GetPrice(ConfigurationManager.Config.CharacterPrices, Name);
			return (price != null) ? price : new PriceDefinition();
		}
	}
	public string tokenID;
	/// <summary>
	/// A price entry in the configuration overrides the serialized tokenID; the field is returned
	/// when there is no configuration, no price list or no matching entry.
	/// </summary>
	public string TokenID
	{
		get
		{
			if (ConfigurationManager != null && ConfigurationManager.Config.CharacterPrices != null)
			{
				PriceDefinition price = PriceDefinitionExtensions.GetPrice(ConfigurationManager.Config.CharacterPrices, Name);
				if (price != null)
					return price.TokenID;
			}
			return tokenID;
		}
		set
		{
			tokenID = value;
		}
	}
	/// <summary>
	/// Expiry is never possible as written, so HasExpired returns false for any configuration.
	/// </summary>
	public bool CanExpire(Configuration configuration)
	{
		return false;
	}

	/// <summary>
	/// Time from now until the configured expire day in local time; negative once that moment has
	/// passed.
	/// </summary>
	public System.TimeSpan GetTimeToExpire(Configuration configuration)
	{
		System.DateTime local = DateHelper.GetLocalTimeFromDayID(configuration.TheoExpireDay);
		System.DateTime b = System.DateTime.Now;
		return local - b;
	}

	public bool HasExpired(Configuration configuration)
	{
		if (!CanExpire(configuration))
			return false;
		return DateHelper.GetDayID() >= configuration.TheoExpireDay;
	}

	public void ApplyDefaultOutfit(Configuration configuration)
	{
		ApplyOutfit(FindDefaultOutfit(configuration).ID);
	}

	public void ApplyOutfit(string id)
	{
		SkinModel.ApplyOutfit(GetOutfitFromID(id));
	}

	public Outfit FindDefaultOutfit(Configuration configuration)
	{
		// A try-out outfit for this character wins if its ID matches one of the outfits; otherwise
		// the lowest-rank scan below decides.
		if (configuration != null)
		{
			string outfitOnTryOut = configuration.TryOutOutfits.GetOutfit(Name);
			if (outfitOnTryOut != null)
			{
				for (int k = 0; k < Outfits.Count; k++)
				{
					if (Outfits[k].ID == outfitOnTryOut)
					{
						return Outfits[k];
					}
				}
			}
		}

		int num = int.MaxValue;
		Outfit outfit = null;
		// Strict less-than keeps the earliest outfit on ties, so ranks 2, 1, 1 pick the second
		// outfit; an empty list yields null.
		for (int i = 0; i < Outfits.Count; i++)
		{
			if (Outfits[i].MinimumRank < num)
			{
				num = Outfits[i].MinimumRank;
				outfit = Outfits[i];
			}
		}
		return outfit;
	}

	public string GetOpenGraphObjectId()
	{
		return openGraphObjectIdProd;
	}

	public Outfit GetOutfitFromID(string id)
	{
		for (int i = 0; i < Outfits.Count; i++)
		{
			if (Outfits[i].ID == id)
			{
				return Outfits[i];
			}
		}
		// Unknown IDs fall back to the lowest-rank outfit, ignoring any try-out because no
		// configuration is passed.
		return FindDefaultOutfit(null);
	}

	protected override void OnInitialize()
	{
		for (int i = 0; i < Outfits.Count; i++)
		{
			Outfits[i].definition = this;
		}
	}
}
