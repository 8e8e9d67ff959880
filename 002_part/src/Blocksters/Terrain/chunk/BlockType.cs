using Blocksters.Terrain.renderer;

namespace Blocksters.Terrain.chunk
{
	/// <summary>The kind of a block: its id in the block table and the rules the game reads from it.</summary>
	public class BlockType
	{
		public enum Shape { Cube, Ramp, Model, Door }

		/// <summary>
		/// Digger picks its clip by this, in this order (NONE plays nothing). The footstep sounds
		/// name the same sounds with a DigSound prefix; Ice and Iron have footsteps only.
		/// </summary>
		public enum DigSound
		{
			Clay, Dirt, Glass, Grass, Normal, Plastic, Snow, Stone, Wood, Sand, NONE, Ice, Iron,
			DigSoundGrass = Grass, DigSoundDirt = Dirt, DigSoundStone = Stone, DigSoundSand = Sand, DigSoundWood = Wood,
			DigSoundSnow = Snow, DigSoundGlas = Glass, DigSoundIce = Ice, DigSoundIron = Iron
		}

		public byte id;
		public string name;
		public bool solid;
		public bool liquid;
		public bool diggable;
		public bool scoopable;
		/// <summary>Touching it tells the character (TerrainCharacterController.OnTouching).</summary>
		public bool interactive;
		public bool connectToFence;
		/// <summary>A creature spawner block: its data is the MOBTypes value.</summary>
		public bool spawner;
		public bool HasParticles;
		public int model;
		public Shape shape;
		public DigSound digSound;
		/// <summary>Dig rates per tool (bigger digs faster; 0 cannot be dug with it).</summary>
		public float strength;
		public float axestrength;
		public float shovelstrength;
		public float hammerstrength;
		/// <summary>Atlas index of its texture (8 per row).</summary>
		public int texture;
		/// <summary>True when its data is a RYB colour (see RYBUtil).</summary>
		public bool colored;

		/// <summary>The look of one face (0..5, see BlockFace); the hue is the data colour of coloured blocks.</summary>
		public Surface GetSurface(int face, byte data)
		{
			return new Surface {
				Texture = texture,
				Material = liquid ? 1 : (solid ? 0 : 2),
				Hue = colored ? RYBUtil.getColor(data) : (byte)0
			};
		}

		public override string ToString()
		{
			return name;
		}
	}
}
