/*
 * Plain holder pairing a block with the world coordinates where it was found.
 */
using Blocksters.MathLib;
using Blocksters.Terrain.chunk;

public class BlockHit
{
    public Block target;
    public Vector3i location;

    public BlockHit()
    {
    }

    public BlockHit(Block target, Vector3i location)
    {
        this.target = target;
        this.location = location;
    }
}
