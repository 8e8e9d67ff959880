// The PlayingMobile scene: what Unity would load from the scene file, at its plainest, for the jobs that run in it.
using UnityEngine;

public static partial class PlayScene
{
	public static void Build()
	{
		var camera = new GameObject("Main Camera");
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();

		BuildWorld(camera);
		BuildHud(camera);
		BuildPlayer(camera);
		BuildCreatures(camera);
		BuildCrafting(camera);
		BuildQuests(camera);
		BuildAchievements(camera);
		BuildSettings(camera);
		BuildStore(camera);
		BuildMedia(camera);
		BuildEnvironment(camera);
		BuildBlocks(camera);
		BuildCombat(camera);
		BuildQuestTargets(camera);
		if (player != null) player.SetActive(true);
	}

	/// <summary>The player, built asleep until the scene is complete.</summary>
	static GameObject player;

	/// <summary>The terrain and the player (PlayWorld.cs), once their scripts are in the build.</summary>
	static partial void BuildWorld(GameObject camera);

	/// <summary>The in-game hub, the player's inventory, tools and looks (PlayHud.cs).</summary>
	static partial void BuildHud(GameObject camera);

	/// <summary>The creatures: their manager and kinds, the pets, mounts, vehicles and elevators (PlayCreatures.cs).</summary>
	static partial void BuildCreatures(GameObject camera);

	/// <summary>The quest manager, its windows, the villager who gives the quests and the crafting grid (PlayQuests.cs).</summary>
	static partial void BuildQuests(GameObject camera);

	/// <summary>Placing, liquids, special tools, plants, beds and using blocks (PlayBlocks.cs).</summary>
	static partial void BuildBlocks(GameObject camera);
	/// <summary>The achievement manager, its window and the HUD's achievements button (PlayAchievements.cs).</summary>
	static partial void BuildAchievements(GameObject camera);

	/// <summary>The settings window, the controls, the pause menu, the notices and the HUD (PlaySettings.cs).</summary>
	static partial void BuildSettings(GameObject camera);
	/// <summary>The diamonds, daily rewards, fortune wheel, stores, packs, experiments, coupons and ad gates (PlayStore.cs).</summary>
	static partial void BuildStore(GameObject camera);

	/// <summary>The photo button and the picture window (PlayMedia.cs).</summary>
	static partial void BuildMedia(GameObject camera);

	/// <summary>The crafting grids, furnace, cauldron, anvil and colouring block, the recipe and creative books (PlayCrafting.cs).</summary>
	static partial void BuildCrafting(GameObject camera);

	/// <summary>The sky and its day and night, the weather, the music and the texture packs (PlayEnvironment.cs).</summary>
	static partial void BuildEnvironment(GameObject camera);
	/// <summary>The player's attributes, health, experience and skills, and the camera's feedback (PlayPlayer.cs).</summary>
	static partial void BuildPlayer(GameObject camera);

	/// <summary>The weapons and tools in hand: swords, bow, gun, staffs, radar, candle, submarine, ticket (PlayCombat.cs).</summary>
	static partial void BuildCombat(GameObject camera);

	/// <summary>What quest files name: buttons, windows and objects that get messages (PlayQuestTargets.cs).</summary>
	static partial void BuildQuestTargets(GameObject camera);
}
