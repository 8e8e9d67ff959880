using UnityEngine;
using Blocksters.Terrain.chunk;

/// <summary>
/// Activates gameObject if player is touching lava, acid or cactus
/// </summary>
public class IfTouch : MonoBehaviour 
{
	public TerrainCharacterController 	controller;
	public TerrainNavigator 	motor = null;
	public GameObject 		fire;
	public GameObject 		bubbles;
    public GameObject 		poison;

	float delta;
	float delta2;

	// Use this for initialization
	void Start () 
	{
        controller.OnTouching += OnFire;
        motor.EnterBlock += HeadEnterBlock;
	}
	

	// Update is called once per frame
	void Update () 
	{
        delta -= Time.deltaTime;
        if (delta <= 0) { delta = 0; }
        fire.SetActive(delta > 0);

		delta2 -= Time.deltaTime;
        if (delta2 <= 0) { delta2 = 0; }
        poison.SetActive(delta2 > 0);
	}

    void OnFire(Block block)
    {
        if (block.type == BlockTypes.Acid || block.type == BlockTypes.Lava)
        {
            delta = 5;
        }
		if (block.type == BlockTypes.Cactus)
        {
            delta2 = 5;
        }
	}

    void HeadEnterBlock(Block block)
    {
        bubbles.SetActive(block.type == BlockTypes.Water);
    }
}
