/*
 * Defines log levels as objects ordered by their integer Value through four comparison operators,
 * so a check such as level >= Level.Warn can filter messages. The four static levels rise from
 * Debug to Error.
 */
namespace Blocksters.Logger
{
	/// <summary>A log level, ordered by value.</summary>
	public class Level
	{
		public static readonly Level Debug = new Level(30000, "DEBUG", "DEBUG");
		public static readonly Level Info = new Level(40000, "INFO", "INFO");
		public static readonly Level Warn = new Level(60000, "WARN", "WARN");
		public static readonly Level Error = new Level(70000, "ERROR", "ERROR");

		public readonly int Value;
		public readonly string Name;

		public string DisplayName { get; private set; }

		public Level(int value, string name, string displayName)
		{
			Value = value;
			Name = name;
			DisplayName = displayName;
		}

		/// <summary>
		/// These read Value directly, so a null on either side throws. == and != are not
		/// overloaded, so they compare references.
		/// </summary>
		public static bool operator >=(Level a, Level b) { return a.Value >= b.Value; }
		public static bool operator <=(Level a, Level b) { return a.Value <= b.Value; }
		public static bool operator >(Level a, Level b) { return a.Value > b.Value; }
		public static bool operator <(Level a, Level b) { return a.Value < b.Value; }

		public override string ToString()
		{
			return Name;
		}
	}
}
