// The PlayingMobile scene's creatures: their manager (no kinds to spawn yet) and the creature prefab that a
// kind is built from, a body moved by its behaviour tree through its AI motor, with its health bar and name.
using UnityEngine;

public static partial class PlayScene
{
	static partial void BuildCreatures(GameObject camera)
	{
		var mobs = new GameObject("MOBManager");
		mobs.tag = "MOBManager";
		mobs.SetActive(false);
		var manager = mobs.AddComponent<MOBManagement>();
		manager.terrainLoader = Object.FindObjectOfType<MasterDatabase>().terrain;
		// Creatures go with the chunk they stand in when it is dropped.
		manager.terrainLoader.mobManager = mobs;
		manager.player = player.transform;
		manager.mobs = new MOBManagement.MobSpec[0];
		manager.damageBarPrefab = EngineLoop.Asset(() => new GameObject("DamageBar").AddComponent<UISlicedSprite>().gameObject);
		Object.FindObjectOfType<MasterDatabase>().mobManager = manager;
		mobs.SetActive(true);
	}

	/// <summary>A creature prefab named after its kind, run by the given tree of the given library.</summary>
	public static GameObject Creature(string name, BehaviourController.LibraryType library, string tree, BehaviourController.MobType type)
	{
		return EngineLoop.Asset(() => {
			var body = new GameObject(name);
			body.tag = type.ToString();
			body.AddComponent<CharacterController>();
			body.AddComponent<AABBCharacterController>();
			var health = body.AddComponent<Health>();
			health.maxHealth = health.curHealth = 20f;
			health.allergies = new Allergy.Effect[0];
			health.barObject = MenuScene.Child(body, "Bar");
			health.barObject.AddComponent<UISlicedSprite>();
			health.NameLabel = MenuScene.Child(body, "Name").AddComponent<UILabel>();
			body.AddComponent<AICharacterMotor>().rotationSpeed = 5f;
			var behaviour = body.AddComponent<BehaviourController>();
			behaviour.libraryType = library;
			behaviour.tree = tree;
			behaviour.mobType = type;
			behaviour.animation = body.AddComponent<Animation>();
			return body;
		});
	}
}
