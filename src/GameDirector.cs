/*
 * Awake builds everything in dependency order. The configuration comes first, because the user
 * settings, the databases and the purchase manager all read it. The databases come next, and the
 * loaded entities are then pointed back at their definitions. The Game and the menu come last, so
 * they see complete user settings.
 */
using UnityEngine;

/// <summary>
/// Sits on the scene's root object and brings the game up: configuration, user settings,
/// databases, managers and the Game.
/// </summary>
public class GameDirector : MonoBehaviour
{
	/// <summary>
	/// The animation set the skins show in the menu.
	/// </summary>
	public const string MenuAnimationSet = "Skateboard";

	public CharacterDatabase characterDatabase;
	public BoardDatabase boardDatabase;
	public RankDatabase rankDatabase;
	public MissionDatabase missionDatabase;
	public GameCamera gameCamera;
	public GameMenu gameMenu;

	public ConfigurationManager ConfigurationManager { get; private set; }
	public UserSettings UserSettings { get; private set; }
	public GameEventManager GameEventManager { get; private set; }
	public AnalyticsManager Analytics { get; private set; }
	public InAppPurchaseManager InAppPurchaseManager { get; private set; }
	public SoundManager Sounds { get; private set; }
	public Game Game { get; private set; }

	private void Awake()
	{
		ConfigurationManager = new ConfigurationManager();
		Sounds = GetComponent<SoundManager>();
		GameEventManager = new GameEventManager();
		Analytics = new AnalyticsManager();
		UserSettings = UserSettings.Load();
		UserSettings.Tokens.Definitions = ConfigurationManager.Config.Tokens;
		// Must come after the configuration, because the constructor reads its in-app products and
		// matches them against the store's product ids.
		InAppPurchaseManager = new InAppPurchaseManager(this, Store.Instance);

		characterDatabase.Initialize(ConfigurationManager);
		characterDatabase.LoadSkins();
		foreach (CharacterDefinition character in characterDatabase.entities)
		{
			character.SkinModel.LoadAnimations(MenuAnimationSet);
		}
		boardDatabase.Initialize(ConfigurationManager);

		CharacterManager characters = UserSettings.Characters;
		characters.SetMissionAndGameEventManagers(missionDatabase, GameEventManager, rankDatabase, ConfigurationManager);
		// This has to wait until the database entities exist, because loaded characters carry only
		// definition ids; it also restores Current from the saved id.
		characters.FindDefinitions(characterDatabase.entities);
		UserSettings.Boards.FindDefinitions(boardDatabase.entities);
		foreach (Character character in characters.Entities)
		{
			character.ApplyOutfit(ConfigurationManager.Config);
		}
		characterDatabase.ApplyDefaultOutfitsForNonPurchasedCharacters(characters, ConfigurationManager.Config);

		// Made last; gameMenu.Initialize then hands this Game to every IGameView under the menu.
		Game = new Game(this, gameCamera, gameMenu);
		gameMenu.Initialize(Game);
	}
}
