namespace Blocksters.Terrain.chunk
{
	/// <summary>The input slot a creature's own moves go through in CharacterMotor.SetInputMoveDirection (its INPUT_AI).</summary>
	public static class AIMoveType
	{
		public const int WalkTowardsForward = 3;
	}
}
