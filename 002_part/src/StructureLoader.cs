/*
 * Maps each biome to the prefab structures that may be placed in it, ready for a terrain generator
 * to use. The inspector holds, for every biome, a list of structure assets, each with a layer and
 * a probability. On the first read of index, every asset is parsed into a CompressedStructure and
 * added to a StructureIndex together with its biome, layer and probability. The index is then kept
 * and returned on every later read.
 */
using Blocksters.Terrain;
using Blocksters.Terrain.chunk;
using Blocksters.Terrain.generator;

using System.Collections.Generic;
using System.IO;

using UnityEngine;

public class StructureLoader : MonoBehaviour
{    
    [System.Serializable]
    public class StructurePlacement
    {
        public TextAsset structure;

        /// <summary>
        /// The inspector shows a popup limited to the layers 0, 1, 2 and 3.
        /// </summary>
        [PopupAttribute(0,1,2,3)]
        public byte layer;
        public byte Probability;
    }

    [System.Serializable]
    public class StructureSpec
    {
        public Biome biome;
        public StructurePlacement[] Placement;
    }

    public StructureSpec[] Structures;
    private StructureIndex _index;

    /// <summary>
    /// Parses an asset only once: the same TextAsset listed under several biomes or layers gets the
    /// same CompressedStructure from the cache.
    /// </summary>
    private CompressedStructure Load(Dictionary<TextAsset, CompressedStructure> loadedStructures, TextAsset asset)
    {
        CompressedStructure str;
        if (loadedStructures.TryGetValue(asset, out str))
        {
            return str;
        }

        using (MemoryStream s = new MemoryStream(asset.bytes))
        using (BinaryReader input = new BinaryReader(s))
        {
            str = new CompressedStructure(input);
            loadedStructures.Add(asset, str);
            return str;
        }
    }

    private StructureIndex LoadStructures()
    {		
        StructureIndex idx = new StructureIndex();
        Dictionary<TextAsset, CompressedStructure> loadedStructures = new Dictionary<TextAsset, CompressedStructure>();
        foreach(var item in Structures)
        {
            Biome m = item.biome;            
            foreach(var structure in item.Placement)
            {
                CompressedStructure loadedStructure = Load(loadedStructures, structure.structure);
                idx.Add(m, structure.layer, structure.Probability, loadedStructure);
            }
        }
        return idx;
    }

    /// <summary>
    /// Built on the first read and then cached, so changes to Structures made after that first read
    /// are not picked up.
    /// </summary>
    public StructureIndex index
    {
        get
        {
            if (_index == null)
            {
                _index = LoadStructures();
            }
            return _index;
        }
    }
}
