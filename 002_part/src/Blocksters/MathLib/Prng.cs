namespace Blocksters.MathLib
{
	/// <summary>Seeded pseudo-random numbers (xorshift64*): the same seed string gives the same sequence on every run.</summary>
	public class Prng
	{
		private ulong state;

		public Prng(string seed)
		{
			// FNV-1a over the characters; string.GetHashCode differs between runs.
			ulong h = 14695981039346656037UL;
			foreach (char c in seed ?? string.Empty) {
				h ^= c;
				h *= 1099511628211UL;
			}
			state = h == 0 ? 0x9E3779B97F4A7C15UL : h;
		}

		public Prng(long seed)
		{
			state = (ulong)seed * 0x9E3779B97F4A7C15UL + 0x632BE59BD9B4E019UL;
			if (state == 0) {
				state = 1;
			}
		}

		public ulong NextULong()
		{
			state ^= state >> 12;
			state ^= state << 25;
			state ^= state >> 27;
			return state * 2685821657736338717UL;
		}

		/// <summary>0 &lt;= result &lt; max.</summary>
		public int Next(int max)
		{
			return (int)(NextULong() % (ulong)max);
		}

		/// <summary>0 &lt;= result &lt; 1.</summary>
		public float NextFloat()
		{
			return (NextULong() >> 40) / (float)(1UL << 24);
		}
	}
}
