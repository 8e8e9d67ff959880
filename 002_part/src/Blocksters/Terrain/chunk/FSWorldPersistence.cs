using System;
using System.Collections.Generic;
using System.IO;

namespace Blocksters.Terrain.chunk
{
	/// <summary>
	/// A world kept in a folder: the file "seed" (a folder without it is not a world), "mode",
	/// one file per saved value named by its key ("version", "spawn.pos", "time.dat", "Plants"…),
	/// and chunks/ with every changed chunk.
	/// </summary>
	public class FSWorldPersistence : IWorldPersistence
	{
		private readonly DirectoryInfo dir;
		private WorldMode mode;

		/// <summary>Makes a new world in dir.</summary>
		public FSWorldPersistence(DirectoryInfo dir, string seed)
		{
			this.dir = dir;
			dir.Create();
			this.seed = seed ?? string.Empty;
			File.WriteAllText(Path.Combine(dir.FullName, "seed"), this.seed);
			Mode = WorldMode.Survival;
		}

		/// <summary>Opens the world in dir, and makes its generator version the current one; throws when dir holds no world.</summary>
		public FSWorldPersistence(DirectoryInfo dir)
		{
			this.dir = dir;
			string seedFile = Path.Combine(dir.FullName, "seed");
			if (!File.Exists(seedFile)) {
				throw new IOException("Not a world: " + dir.FullName);
			}
			seed = File.ReadAllText(seedFile);
			string modeFile = Path.Combine(dir.FullName, "mode");
			WorldMode m;
			mode = File.Exists(modeFile) && Enum.TryParse(File.ReadAllText(modeFile).Trim(), out m) ? m : WorldMode.Survival;
			// Worlds saved before versions were recorded use the first generator.
			GeneratorVersion.version = Has("version") ? Load<object>("version").ToString() : "1";
		}

		public string seed { get; private set; }

		public WorldMode Mode {
			get { return mode; }
			set {
				mode = value;
				File.WriteAllText(Path.Combine(dir.FullName, "mode"), value.ToString());
			}
		}

		private string PathOf(string key)
		{
			if (key.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0 || key == "seed" || key == "mode" || key == "chunks") {
				throw new ArgumentException("Not a key: " + key);
			}
			return Path.Combine(dir.FullName, key);
		}

		public void Save(string key, object value)
		{
			string path = PathOf(key);
			string tmp = path + ".tmp";
			File.WriteAllText(tmp, ValueSerializer.Write(value));
			File.Move(tmp, path, true);
			if (key == "version") {
				GeneratorVersion.version = value.ToString();
			}
		}

		public T Load<T>(string key)
		{
			string path = PathOf(key);
			if (!File.Exists(path)) {
				throw new KeyNotFoundException("Nothing saved under " + key);
			}
			return (T)ValueSerializer.Read(File.ReadAllText(path));
		}

		public float LoadFloat(string key)
		{
			return Convert.ToSingle(Load<object>(key));
		}

		public bool Has(string key)
		{
			return File.Exists(PathOf(key));
		}

		public void Delete(string key)
		{
			File.Delete(PathOf(key));
		}

		private string ChunkPath(Chunk chunk)
		{
			return Path.Combine(dir.FullName, "chunks", chunk.Origin.X + "_" + chunk.Origin.Y + "_" + chunk.Origin.Z);
		}

		/// <summary>Four bytes a block: id, data, light R·16+G, light B·16+S.</summary>
		public void SaveChunk(Chunk chunk)
		{
			Directory.CreateDirectory(Path.Combine(dir.FullName, "chunks"));
			byte[] bytes = new byte[chunk.blocks.Length * 4];
			for (int i = 0; i < chunk.blocks.Length; i++) {
				Block b = chunk.blocks[i];
				bytes[i * 4] = b.id;
				bytes[i * 4 + 1] = b.data;
				bytes[i * 4 + 2] = (byte)((b.light.R << 4) | (b.light.G & 15));
				bytes[i * 4 + 3] = (byte)((b.light.B << 4) | (b.light.S & 15));
			}
			File.WriteAllBytes(ChunkPath(chunk), bytes);
		}

		public bool LoadChunk(Chunk chunk)
		{
			string path = ChunkPath(chunk);
			if (!File.Exists(path)) {
				return false;
			}
			byte[] bytes = File.ReadAllBytes(path);
			for (int i = 0; i < chunk.blocks.Length && i * 4 + 3 < bytes.Length; i++) {
				chunk.blocks[i] = new Block {
					id = BlockTypes.GetById(bytes[i * 4]) != null ? bytes[i * 4] : (byte)0,
					data = bytes[i * 4 + 1],
					light = new BlockLight((byte)(bytes[i * 4 + 2] >> 4), (byte)(bytes[i * 4 + 2] & 15), (byte)(bytes[i * 4 + 3] >> 4), (byte)(bytes[i * 4 + 3] & 15))
				};
			}
			return true;
		}
	}
}
