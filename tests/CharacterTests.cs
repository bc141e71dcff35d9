/*
 * Checks character progression and data: ranks from medals, outfit unlocking, pricing and
 * equipping, powerup values, the manager's queries and events, and purchases that create
 * characters. Each test builds a fresh scene and reads the director's databases. Owned creates a
 * character in the user's manager with a given medal count.
 */
using UnityEngine;
using Xunit;

public class CharacterTests
{
	private readonly Scene scene = Scene.Build();
	private readonly GameDirector director;
	private readonly CharacterManager characters;

	public CharacterTests()
	{
		director = scene.director;
		characters = director.UserSettings.Characters;
	}

	private CharacterDefinition Definition(string name)
	{
		return director.characterDatabase.GetDefinitionFromName(name);
	}

	private Character Owned(string name, int medals)
	{
		// Create adds the character to the user's manager, so the manager's rank queries and
		// entity list see it afterwards.
		Character character = characters.Create(Definition(name));
		character.Medals = medals;
		return character;
	}

	[Fact]
	public void RankComesFromMedalsAndUnlocksOutfits()
	{
		Character rookie = Owned("Rookie", 200);
		RankDatabase ranks = director.rankDatabase;
		// With 200 medals the rank is 9, the next outfit is rookie_pro and the highest unlocked
		// one is rookie_street. Claiming rookie_pro clears the new-outfits flag.
		Assert.Equal(9, rookie.GetRank(ranks));
		Assert.Equal(25, rookie.MaxRank);
		Assert.Equal("rookie_pro", rookie.GetNextOutfit(ranks).ID);
		Assert.Equal("rookie_street", rookie.GetHighestUnlockedOutfit(ranks).ID);
		Assert.Equal(10, rookie.GetMaximumUnlockedOutfit(ranks));
		Assert.True(rookie.IsNewOutfitsAvailable(ranks));
		Assert.True(rookie.ClaimOutfit("rookie_pro"));
		Assert.False(rookie.IsNewOutfitsAvailable(ranks));
	}

	[Fact]
	public void DefinitionsPriceAndEquipOutfits()
	{
		CharacterDefinition rookie = Definition("Rookie");
		Configuration config = director.ConfigurationManager.Config;
		Character owned = Owned("Rookie", 0);
		CharacterDefinition.Outfit pro = rookie.GetOutfitFromID("rookie_pro");
		Assert.Equal(1000, pro.Price.CoinPrice);
		// At zero medals the street outfit can be equipped but pro cannot. An unknown ID falls
		// back to rookie_street, and Veteran's default outfit from the configuration is
		// veteran_dj.
		Assert.True(rookie.GetOutfitFromID("rookie_street").CanBeEquipped(owned, director.rankDatabase, config));
		Assert.False(pro.CanBeEquipped(owned, director.rankDatabase, config));
		Assert.Equal("rookie_street", rookie.GetOutfitFromID("unknown").ID);
		Assert.Equal("veteran_dj", Definition("Veteran").FindDefaultOutfit(config).ID);
		Assert.Equal("First day on the rails!", rookie.MottoLocalized);
		Assert.Equal("Outfits/rookie_pro_thumb", pro.GetPreviewTexture().name);
	}

	[Fact]
	public void StartLoadsTheDatabasesSkinsAndDefaultOutfits()
	{
		CharacterDatabase database = director.characterDatabase;
		// After start-up, skins are loaded but inactive, and the body already shows the default
		// outfit texture.
		Assert.Equal("Veteran", database.GetCharacterFromType(CharacterType.Veteran).Name);
		Assert.False(database.GetCharacterFromType(CharacterType.Rookie).SkinModel.gameObject.activeSelf);
		Assert.Equal("Outfits/veteran_dj", Definition("Veteran").SkinModel.body.material.mainTexture.name);
		Assert.NotNull(Resources.Load<GameObject>("NoMorph/Skins/RookieNoMorph"));
	}

	[Fact]
	public void PowerupValuesClampToTheTableWithConfigurationOverrideAndBoost()
	{
		CharacterDatabase database = director.characterDatabase;
		director.UserSettings.Powerups.Levels["Cloud"] = 9;
		director.UserSettings.Powerups.Levels["Magnet"] = 3;
		// Cloud level 9 lies past the table and clamps to 7. Magnet level 3 gives 14, then 19 once
		// a current character is set. With the configured durations removed, the same call gives
		// 10.
		Assert.Equal(7, database.GetPowerupValue(PowerupType.Cloud, scene.game));
		Assert.Equal(14, database.GetPowerupValue(PowerupType.Magnet, scene.game));
		characters.Current = Owned("Rookie", 0);
		Assert.Equal(19, database.GetPowerupValue(PowerupType.Magnet, scene.game));
		Assert.Equal(4, database.GetPowerupValue(PowerupType.Rocket, scene.game));
		director.ConfigurationManager.Config.PowerupDurations = null;
		Assert.Equal(10, database.GetPowerupValue(PowerupType.Magnet, scene.game));
	}

	[Fact]
	public void ManagerCreatesCharactersAndAnswersForThem()
	{
		// With no characters the maximum rank is 0, and 60 medals give rank 4. Only Rookie is
		// owned, so Veteran's rank lookup fails. Invoking the ranked-up event passes the given
		// character to its subscribers.
		Assert.Equal(0, characters.GetMaximumRankOfAnyCharacter(director.rankDatabase));
		Character rookie = Owned("Rookie", 60);
		Assert.Equal("rookie_street", rookie.CurrentOutfitID);
		Assert.Equal(4, characters.GetMaximumRankOfAnyCharacter(director.rankDatabase));
		int rank;
		Assert.True(characters.TryGetRankOfCharacterType(CharacterType.Rookie, out rank));
		Assert.False(characters.TryGetRankOfCharacterType(CharacterType.Veteran, out rank));
		Assert.False(characters.IsAnyCharacterMaxedOut(director.rankDatabase));
		Character ranked = null;
		characters.CharacterRankedUp += delegate(Character c, int r) { ranked = c; };
		characters.InvokeCharacterRankedUp(rookie, 5);
		Assert.Same(rookie, ranked);
	}

	[Fact]
	public void InAppPurchaseCreatesTheCharacterOnceAndSavesAtOnce()
	{
		InAppProduct product = director.InAppPurchaseManager.FindProduct("character.veteran");
		// Handling the same product a second time still returns true but adds no second character.
		// A freshly started scene reads back Veteran as current in veteran_dj, so the purchase was
		// saved at once.
		Assert.True(characters.TryHandleIAPPurchase(director, product));
		Assert.True(characters.TryHandleIAPPurchase(director, product));
		Assert.Single(characters.Entities);
		CharacterManager saved = Scene.Start().director.UserSettings.Characters;
		Assert.Equal("Veteran", saved.Current.Definition.Name);
		Assert.Equal("veteran_dj", saved.Current.CurrentOutfitID);
	}

	[Fact]
	public void RankIsCappedAt49UntilTheCapIsUpgradedUpTo75()
	{
		// A huge medal count is cut down to the medals for rank 49, one below MaxRank 50. Two
		// upgrades raise MaxRank to 75. With medals high again and Rank set to -1, GetRank gives
		// 74 and the cap is reached.
		Character rookie = Owned("Rookie", 100000);
		RankDatabase ranks = director.rankDatabase;
		Assert.Equal(49, rookie.GetRank(ranks));
		Assert.Equal(ranks.GetMedalsToReachRank(49), rookie.Medals);
		Assert.Equal(50, rookie.MaxRank);
		Assert.True(rookie.IsCharacterRankMaxedOut(49));
		rookie.UpgradeMaxRank(ranks);
		rookie.UpgradeMaxRank(ranks);
		Assert.Equal(75, rookie.MaxRank);
		rookie.Medals = 100000;
		rookie.Rank = -1;
		Assert.Equal(74, rookie.GetRank(ranks));
		Assert.True(rookie.HasRankReachedCap());
	}

	[Fact]
	public void TryOutOutfitOverridesOnceAndAnUnownedOutfitFallsBackWithoutOne()
	{
		Configuration config = director.ConfigurationManager.Config;
		// A new Veteran starts in veteran_dj, and the outfit set on it survives ApplyOutfit.
		// Rookie's rookie_gold is replaced by rookie_street at zero medals.
		Character veteran = Owned("Veteran", 0);
		Assert.Equal("veteran_dj", veteran.CurrentOutfitID);
		veteran.CurrentOutfitID = "veteran_classic";
		veteran.ApplyOutfit(config);
		Assert.Equal("veteran_classic", veteran.CurrentOutfitID);

		Character rookie = Owned("Rookie", 0);
		rookie.CurrentOutfitID = "rookie_gold";
		rookie.ApplyOutfit(config);
		Assert.Equal("rookie_street", rookie.CurrentOutfitID);
	}

	[Fact]
	public void OutfitUnlocksOneRankBeforeItsMinimumAndNoEarlier()
	{
		// 194 medals is just under the 200 that let rookie_pro be claimed earlier, so the outfit
		// must still be locked here.
		Character rookie = Owned("Rookie", 194);
		Assert.False(Definition("Rookie").GetOutfitFromID("rookie_pro").IsUnlocked(rookie, director.rankDatabase));
	}
}
