/*
 * Holds the character definitions, builds each character's skin model from Resources and computes
 * powerup values. LoadSkins instantiates an inactive skin per character and stores it on the
 * definition along with its outfit skin prefab. It also maps each definition to its skin in Skins.
 * Powerup values come from the configuration's powerup durations when they provide one, otherwise
 * from the serialized per-level tables. An active boost ability in the game adds the configured
 * extra amount. OnInitialize stores the configuration manager these lookups read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CharacterDatabase : EntityDatabase<CharacterDefinition>
{
	[Serializable]
	public class PowerupValue
	{
		public string openGraphObjectIdDev;
		public string openGraphObjectIdProd;
		public List<float> valuePerLevel = new List<float>();

		public string GetOpenGraphObjectId()
		{
			return openGraphObjectIdProd;
		}

		/// <summary>
		/// Levels past the end of the table use the last value: with three entries, level 5 reads
		/// index 2.
		/// </summary>
		public float GetValue(int level)
		{
			return valuePerLevel[Mathf.Min(level, valuePerLevel.Count - 1)];
		}
	}

	public List<PowerupValue> powerupValues;
	public Dictionary<CharacterDefinition, GamePlayerSkin> Skins { get; set; }

	private ConfigurationManager configurationManager;

	/// <summary>
	/// Owned characters keep their outfit; only characters without a player entity are reset to
	/// their default.
	/// </summary>
	public void ApplyDefaultOutfitsForNonPurchasedCharacters(CharacterManager characterManager, Configuration configuration)
	{
		for(int i=0; i < entities.Count; i++)
		{
			if(characterManager.GetEntityFromDefinition(entities[i]) == null)
			{
				entities[i].ApplyDefaultOutfit(configuration);
			}
		}
	}

	public GamePlayerSkin CreateSkin(CharacterDefinition character)
	{
		// Low-performance devices load a variant from the NoMorph folder: skin name X becomes
		// "NoMorph/XNoMorph".
		string skinName = SystemInfoHelper.IsLowPerformanceDevice()?	"NoMorph/"+character.SkinName+"NoMorph": character.SkinName;

		Debug.Log("character.SkinName============" + skinName);

		GameObject skin = (GameObject) Instantiate(Resources.Load<GameObject>(skinName));
		// The instance starts inactive and unparented with an identity transform; callers place
		// and activate it.
		skin.SetActive(false);
		skin.transform.parent = null;
		skin.transform.localPosition = Vector3.zero;
		skin.transform.localRotation = Quaternion.identity;
		skin.transform.localScale = Vector3.one;
		return skin.GetComponent<GamePlayerSkin>();
	}

	/// <summary>
	/// Returns the first definition whose skin has that type, so LoadSkins must have set SkinModel
	/// first.
	/// </summary>
	public CharacterDefinition GetCharacterFromType(CharacterType characterType)
	{
		for(int i=0; i < entities.Count; i++)
		{
			if(entities[i].SkinModel.characterType == characterType)
				return entities[i];
		}
		return null;
	}

	public CharacterDefinition GetDefinitionFromName(string name)
	{
		for(int i=0; i < entities.Count; i++)
		{
			if(entities[i].Name == name)
				return entities[i];
		}
		return null;
	}

	public float GetPowerupValue(PowerupType powerup, Game game)
	{
		float baseValue = GetPowerupValueInternal(powerup, game);
		// Extra value applies only while the matching boost ability is active; without a
		// configuration or its powerup durations it is 0.
		float additionalValue = (configurationManager != null && configurationManager.Config.PowerupDurations != null) ? (configurationManager.Config.PowerupDurations.GetAdditionalPowerupValue(powerup)) : 0f;
		// Each of these five powerups is paired with its own boost ability; every other powerup
		// type gets only the base value.
		switch(powerup)
		{
		case PowerupType.Magnet: baseValue += game.IsSpecialAbilityActive(SpecialAbility.BoostMagnet) ? additionalValue : 0; return baseValue;
		case PowerupType.Cloud: baseValue += game.IsSpecialAbilityActive(SpecialAbility.BoostCloud) ? additionalValue : 0; return baseValue;
		case PowerupType.Score2x: baseValue += game.IsSpecialAbilityActive(SpecialAbility.BoostScore2x) ? additionalValue : 0; return baseValue;
		case PowerupType.Rocket: baseValue += game.IsSpecialAbilityActive(SpecialAbility.BoostRocket) ? additionalValue : 0; return baseValue;
		case PowerupType.Shield: baseValue += game.IsSpecialAbilityActive(SpecialAbility.BoostShield) ? additionalValue : 0; return baseValue;
		default: return baseValue;
		}
	}

	private float GetPowerupValueInternal(PowerupType powerup, Game game)
	{
		// Stored levels are shifted down by one and clamped at 0: stored levels 0 and 1 both read
		// index 0, and level 3 reads index 2.
		int level = Mathf.Max(game.Director.UserSettings.Powerups.GetPowerupLevel(powerup) - 1, 0);
		float value;
		if(configurationManager != null && configurationManager.Config.PowerupDurations != null &&
			configurationManager.Config.PowerupDurations.GetPowerupValue(powerup, level, out value))
		{
			return value;
		}
		// The fallback table is indexed by the powerup enum's numeric value, so powerupValues must
		// be ordered to match it.
		return powerupValues[(int) powerup].GetValue(level);
	}

	public GameObject LoadOutfitSkin(CharacterDefinition character)
	{
		return Resources.Load<GameObject>("OutfitSkins/" + character.SkinName + "Outfit");
	}

	public void LoadSkins()
	{
		Skins = new Dictionary<CharacterDefinition, GamePlayerSkin>();
		foreach(CharacterDefinition character in entities)
		{
			// Each skin load is timed under a label that includes the character name.
			using (new BasicProfilerTimer("Load skin : " + character.Name))
			{
				GamePlayerSkin skin = CreateSkin( character);
				character.SkinModel = skin;
				character.OutfitSkin = LoadOutfitSkin(character);
				// Adding the same definition twice throws, as Dictionary.Add does for duplicate
				// keys.
				Skins.Add(character, skin);
			}
		}
	}

	protected override void OnInitialize(ConfigurationManager configurationManager)
	{
		this.configurationManager = configurationManager;
	}
}
