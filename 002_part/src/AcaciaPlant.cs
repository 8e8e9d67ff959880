/*
 * Grows an acacia tree one horizontal layer at a time by writing block placements into a
 * caller-supplied dictionary keyed by world position. Init picks the growth interval and builds
 * the bark, leaf and bird-spawner blocks once; Grow then takes a step number that sets both the
 * layer height and which fixed pattern to write. Steps 0 to 4 lay bark that climbs and spreads out
 * into four branches, step 5 adds the last bark tips and caps them with leaves, and steps 6 to 8
 * lay three canopy layers that get smaller as they rise. Step 8 also places a bird spawner and
 * calls Stop. The nested AcaciaData class holds the position and turns it back into a plant
 * through Create.
 */
using System.Collections.Generic;
using Blocksters.MathLib;
using Blocksters.Terrain.chunk;

/// <summary>
/// A plant is built from an AcaciaData, either one passed in directly or one made from a bare
/// position. All layout offsets in Grow are relative to that data's position.
/// </summary>
public class AcaciaPlant : GrowingPlant {
  /// <summary>
  /// Block objects are built once in Init and the same instances are written into every delta entry
  /// that uses them.
  /// </summary>
  Block bark;
  Block leaves;
  Block birdSpawner;

  /// <summary>
  /// The same data object is passed to the base constructor, so this field and the base class refer
  /// to one instance when the first constructor is used.
  /// </summary>
  protected AcaciaData data;

  /// <summary>
  /// Used by AcaciaData.Create, so a plant made from existing data grows around that data's stored
  /// position.
  /// </summary>
  public AcaciaPlant(AcaciaData data) : base(data)
  {
    this.data = data;
  }

  /// <summary>
  /// Builds fresh AcaciaData for the position and then reads it back from the base member ro. The
  /// as cast yields null if ro holds anything other than an AcaciaData, and Grow reads
  /// data.position on every call.
  /// </summary>
  public AcaciaPlant(Vector3i position) : base(new AcaciaData(position))
  {
    data = ro as AcaciaData;
  }

  /// <summary>
  /// Grow reads bark, leaves and birdSpawner on every step, so they must be assigned here before
  /// any growth step writes into delta. Left unassigned, the fields would still hold null and null
  /// values would go into the dictionary.
  /// </summary>
  protected override void Init()
  {
    // The growth interval for acacias is fixed at 25, in whatever unit the base class counts
    // growEvery in.
    growEvery = 25;

    // Each getter falls back to a BlockTypes.None block if its constructor throws, so these fields
    // are set to a Block either way.
    bark = GetBarkBlock();
    leaves = GetLeavesBlock();
    birdSpawner = GetBirdSpawner();
  }

  /// <summary>
  /// Writes the blocks for one growth step into delta and returns nothing; the caller owns the
  /// dictionary and applies it. Writing with the indexer means a position already in delta is
  /// overwritten rather than raising a duplicate-key error, so the last write to a cell wins. Step
  /// values outside 0 to 8 match no case and leave delta unchanged.
  /// </summary>
  protected override void Grow(int step, Dictionary<Vector3i, Block> delta)
  {
    int x = data.position.X;
    // The layer height rises by one per step, so step n always writes at base height plus n. For a
    // plant at (10, 64, 10), step 0 writes at y 64 and step 8 at y 72.
    int y = data.position.Y + step;
    int z = data.position.Z;

    // Each case is a hand-laid pattern of offsets from (x, z) on the current layer. The shape of
    // the tree lives entirely in these offsets, so changing one cell means editing the matching
    // line here.
    switch(step) {
      // Step 0 places the single trunk block at the base position. No later step places bark at
      // the centre column, so the trunk is one block tall.
      case 0:
        delta[new Vector3i(x, y, z)] = bark;
        break;
      // Step 1 starts three branches, one cell out along +x, +z and -z. Traced from (10, 64, 10),
      // that is bark at (11, 65, 10), (10, 65, 11) and (10, 65, 9).
      case 1:
        delta[new Vector3i(x + 1, y, z)] = bark;
        delta[new Vector3i(x, y, z + 1)] = bark;
        delta[new Vector3i(x, y, z - 1)] = bark;
        break;
      // Each branch moves at most one cell outward per layer: +x goes to 2 and +z to 2, while the
      // -z branch stays at -1 for this layer, so that branch rises straight up for one step.
      case 2:
        delta[new Vector3i(x + 2, y, z)] = bark;
        delta[new Vector3i(x, y, z + 2)] = bark;
        delta[new Vector3i(x, y, z - 1)] = bark;
        break;
      // Step 3 adds a fourth branch that starts diagonally at (x-1, z-1) and then moves along -x,
      // reaching x-3 by step 5 while keeping z-1.
      case 3:
        delta[new Vector3i(x + 3, y, z)] = bark;
        delta[new Vector3i(x, y, z + 3)] = bark;
        delta[new Vector3i(x, y, z - 2)] = bark;
        delta[new Vector3i(x - 1, y, z - 1)] = bark;
        break;
      // The +x branch stays at x+3 for this layer, so it also rises straight up once, while +z and
      // -z move on to 4 and -3.
      case 4:
        delta[new Vector3i(x + 3, y, z)] = bark;
        delta[new Vector3i(x, y, z + 4)] = bark;
        delta[new Vector3i(x, y, z - 3)] = bark;
        delta[new Vector3i(x - 2, y, z - 1)] = bark;
        break;
      // Step 5 writes the last bark tips: x+4, z+4, z-4 and (x-3, z-1). Leaves are then placed
      // around each tip on the same layer.
      case 5:
        delta[new Vector3i(x + 4, y, z)] = bark;
        delta[new Vector3i(x, y, z + 4)] = bark;
        delta[new Vector3i(x, y, z - 4)] = bark;
        delta[new Vector3i(x - 3, y, z - 1)] = bark;

        // One leaf just past each of the three straight branch tips, continuing the line the
        // branch was on.
        delta[new Vector3i(x + 5, y, z)] = leaves;
        delta[new Vector3i(x, y, z + 5)] = leaves;
        delta[new Vector3i(x, y, z - 5)] = leaves;

        // Two leaves on either side of each straight branch tip, across the branch's direction.
        // For the +x tip at x+4 they go at z+1 and z-1.
        delta[new Vector3i(x + 4, y, z + 1)] = leaves;
        delta[new Vector3i(x + 4, y, z - 1)] = leaves;

        delta[new Vector3i(x - 1, y, z + 4)] = leaves;
        delta[new Vector3i(x + 1, y, z + 4)] = leaves;

        delta[new Vector3i(x - 1, y, z - 4)] = leaves;
        delta[new Vector3i(x + 1, y, z - 4)] = leaves;

        // The diagonal branch, which ends at (x-3, z-1), gets one leaf past its tip at x-4.
        delta[new Vector3i(x - 4, y, z - 1)] = leaves;

        // These two flank the diagonal branch tip along z. The explicit z - 0 still means the base
        // z row.
        delta[new Vector3i(x - 3, y, z - 2)] = leaves;
        delta[new Vector3i(x - 3, y, z - 0)] = leaves;

        break;
      // Step 6 is the widest canopy layer, one cell above the branch tips. Along the centre column
      // it spans z-7 to z+8, and along the base z row it spans x-6 to x+7; the rows get shorter
      // toward the edges, which rounds off the outline.
      case 6:
        delta[new Vector3i(x + 0, y, z + 0)] = leaves; // Center

        // The layer is laid out as the centre column along z first, then rows of cells that share
        // a z offset, grouped by quadrant.
        delta[new Vector3i(x + 0, y, z - 1)] = leaves;
        delta[new Vector3i(x + 0, y, z - 2)] = leaves;
        delta[new Vector3i(x + 0, y, z - 3)] = leaves;
        delta[new Vector3i(x + 0, y, z - 4)] = leaves;
        delta[new Vector3i(x + 0, y, z - 5)] = leaves;
        delta[new Vector3i(x + 0, y, z - 6)] = leaves;
        delta[new Vector3i(x + 0, y, z - 7)] = leaves;

        delta[new Vector3i(x + 0, y, z + 1)] = leaves;
        delta[new Vector3i(x + 0, y, z + 2)] = leaves;
        delta[new Vector3i(x + 0, y, z + 3)] = leaves;
        delta[new Vector3i(x + 0, y, z + 4)] = leaves;
        delta[new Vector3i(x + 0, y, z + 5)] = leaves;
        delta[new Vector3i(x + 0, y, z + 6)] = leaves;
        delta[new Vector3i(x + 0, y, z + 7)] = leaves;
        delta[new Vector3i(x + 0, y, z + 8)] = leaves;

        // +x side for z from 0 to +7. Row lengths shrink as z grows, from 7 cells at z 0 and +1
        // down to 2 cells at z+7.
        delta[new Vector3i(x + 1, y, z + 0)] = leaves;
        delta[new Vector3i(x + 2, y, z + 0)] = leaves;
        delta[new Vector3i(x + 3, y, z + 0)] = leaves;
        delta[new Vector3i(x + 4, y, z + 0)] = leaves;
        delta[new Vector3i(x + 5, y, z + 0)] = leaves;
        delta[new Vector3i(x + 6, y, z + 0)] = leaves;
        delta[new Vector3i(x + 7, y, z + 0)] = leaves;

        delta[new Vector3i(x + 1, y, z + 1)] = leaves;
        delta[new Vector3i(x + 2, y, z + 1)] = leaves;
        delta[new Vector3i(x + 3, y, z + 1)] = leaves;
        delta[new Vector3i(x + 4, y, z + 1)] = leaves;
        delta[new Vector3i(x + 5, y, z + 1)] = leaves;
        delta[new Vector3i(x + 6, y, z + 1)] = leaves;
        delta[new Vector3i(x + 7, y, z + 1)] = leaves;

        delta[new Vector3i(x + 1, y, z + 2)] = leaves;
        delta[new Vector3i(x + 2, y, z + 2)] = leaves;
        delta[new Vector3i(x + 3, y, z + 2)] = leaves;
        delta[new Vector3i(x + 4, y, z + 2)] = leaves;
        delta[new Vector3i(x + 5, y, z + 2)] = leaves;
        delta[new Vector3i(x + 6, y, z + 2)] = leaves;

        delta[new Vector3i(x + 1, y, z + 3)] = leaves;
        delta[new Vector3i(x + 2, y, z + 3)] = leaves;
        delta[new Vector3i(x + 3, y, z + 3)] = leaves;
        delta[new Vector3i(x + 4, y, z + 3)] = leaves;
        delta[new Vector3i(x + 5, y, z + 3)] = leaves;
        delta[new Vector3i(x + 6, y, z + 3)] = leaves;

        delta[new Vector3i(x + 1, y, z + 4)] = leaves;
        delta[new Vector3i(x + 2, y, z + 4)] = leaves;
        delta[new Vector3i(x + 3, y, z + 4)] = leaves;
        delta[new Vector3i(x + 4, y, z + 4)] = leaves;
        delta[new Vector3i(x + 5, y, z + 4)] = leaves;
        delta[new Vector3i(x + 6, y, z + 4)] = leaves;

        delta[new Vector3i(x + 1, y, z + 5)] = leaves;
        delta[new Vector3i(x + 2, y, z + 5)] = leaves;
        delta[new Vector3i(x + 3, y, z + 5)] = leaves;
        delta[new Vector3i(x + 4, y, z + 5)] = leaves;
        delta[new Vector3i(x + 5, y, z + 5)] = leaves;

        delta[new Vector3i(x + 1, y, z + 6)] = leaves;
        delta[new Vector3i(x + 2, y, z + 6)] = leaves;
        delta[new Vector3i(x + 3, y, z + 6)] = leaves;
        delta[new Vector3i(x + 4, y, z + 6)] = leaves;

        delta[new Vector3i(x + 1, y, z + 7)] = leaves;
        delta[new Vector3i(x + 2, y, z + 7)] = leaves;

        // -x side for z from 0 to +7. Row lengths go 6, 5, 6, 5, 6, 5, 4, 2, so the -x edge is
        // ragged rather than a smooth curve.
        delta[new Vector3i(x - 1, y, z + 0)] = leaves;
        delta[new Vector3i(x - 2, y, z + 0)] = leaves;
        delta[new Vector3i(x - 3, y, z + 0)] = leaves;
        delta[new Vector3i(x - 4, y, z + 0)] = leaves;
        delta[new Vector3i(x - 5, y, z + 0)] = leaves;
        delta[new Vector3i(x - 6, y, z + 0)] = leaves;

        delta[new Vector3i(x - 1, y, z + 1)] = leaves;
        delta[new Vector3i(x - 2, y, z + 1)] = leaves;
        delta[new Vector3i(x - 3, y, z + 1)] = leaves;
        delta[new Vector3i(x - 4, y, z + 1)] = leaves;
        delta[new Vector3i(x - 5, y, z + 1)] = leaves;

        delta[new Vector3i(x - 1, y, z + 2)] = leaves;
        delta[new Vector3i(x - 2, y, z + 2)] = leaves;
        delta[new Vector3i(x - 3, y, z + 2)] = leaves;
        delta[new Vector3i(x - 4, y, z + 2)] = leaves;
        delta[new Vector3i(x - 5, y, z + 2)] = leaves;
        delta[new Vector3i(x - 6, y, z + 2)] = leaves;

        delta[new Vector3i(x - 1, y, z + 3)] = leaves;
        delta[new Vector3i(x - 2, y, z + 3)] = leaves;
        delta[new Vector3i(x - 3, y, z + 3)] = leaves;
        delta[new Vector3i(x - 4, y, z + 3)] = leaves;
        delta[new Vector3i(x - 5, y, z + 3)] = leaves;

        delta[new Vector3i(x - 1, y, z + 4)] = leaves;
        delta[new Vector3i(x - 2, y, z + 4)] = leaves;
        delta[new Vector3i(x - 3, y, z + 4)] = leaves;
        delta[new Vector3i(x - 4, y, z + 4)] = leaves;
        delta[new Vector3i(x - 5, y, z + 4)] = leaves;
        delta[new Vector3i(x - 6, y, z + 4)] = leaves;

        delta[new Vector3i(x - 1, y, z + 5)] = leaves;
        delta[new Vector3i(x - 2, y, z + 5)] = leaves;
        delta[new Vector3i(x - 3, y, z + 5)] = leaves;
        delta[new Vector3i(x - 4, y, z + 5)] = leaves;
        delta[new Vector3i(x - 5, y, z + 5)] = leaves;

        delta[new Vector3i(x - 1, y, z + 6)] = leaves;
        delta[new Vector3i(x - 2, y, z + 6)] = leaves;
        delta[new Vector3i(x - 3, y, z + 6)] = leaves;
        delta[new Vector3i(x - 4, y, z + 6)] = leaves;

        delta[new Vector3i(x - 1, y, z + 7)] = leaves;
        delta[new Vector3i(x - 2, y, z + 7)] = leaves;

        // +x side for z from -1 to -7, with rows 7, 6, 6, 6, 5, 4, 2 cells long.
        delta[new Vector3i(x + 1, y, z - 1)] = leaves;
        delta[new Vector3i(x + 2, y, z - 1)] = leaves;
        delta[new Vector3i(x + 3, y, z - 1)] = leaves;
        delta[new Vector3i(x + 4, y, z - 1)] = leaves;
        delta[new Vector3i(x + 5, y, z - 1)] = leaves;
        delta[new Vector3i(x + 6, y, z - 1)] = leaves;
        delta[new Vector3i(x + 7, y, z - 1)] = leaves;

        delta[new Vector3i(x + 1, y, z - 2)] = leaves;
        delta[new Vector3i(x + 2, y, z - 2)] = leaves;
        delta[new Vector3i(x + 3, y, z - 2)] = leaves;
        delta[new Vector3i(x + 4, y, z - 2)] = leaves;
        delta[new Vector3i(x + 5, y, z - 2)] = leaves;
        delta[new Vector3i(x + 6, y, z - 2)] = leaves;

        delta[new Vector3i(x + 1, y, z - 3)] = leaves;
        delta[new Vector3i(x + 2, y, z - 3)] = leaves;
        delta[new Vector3i(x + 3, y, z - 3)] = leaves;
        delta[new Vector3i(x + 4, y, z - 3)] = leaves;
        delta[new Vector3i(x + 5, y, z - 3)] = leaves;
        delta[new Vector3i(x + 6, y, z - 3)] = leaves;

        delta[new Vector3i(x + 1, y, z - 4)] = leaves;
        delta[new Vector3i(x + 2, y, z - 4)] = leaves;
        delta[new Vector3i(x + 3, y, z - 4)] = leaves;
        delta[new Vector3i(x + 4, y, z - 4)] = leaves;
        delta[new Vector3i(x + 5, y, z - 4)] = leaves;
        delta[new Vector3i(x + 6, y, z - 4)] = leaves;

        delta[new Vector3i(x + 1, y, z - 5)] = leaves;
        delta[new Vector3i(x + 2, y, z - 5)] = leaves;
        delta[new Vector3i(x + 3, y, z - 5)] = leaves;
        delta[new Vector3i(x + 4, y, z - 5)] = leaves;
        delta[new Vector3i(x + 5, y, z - 5)] = leaves;

        delta[new Vector3i(x + 1, y, z - 6)] = leaves;
        delta[new Vector3i(x + 2, y, z - 6)] = leaves;
        delta[new Vector3i(x + 3, y, z - 6)] = leaves;
        delta[new Vector3i(x + 4, y, z - 6)] = leaves;

        delta[new Vector3i(x + 1, y, z - 7)] = leaves;
        delta[new Vector3i(x + 2, y, z - 7)] = leaves;

        // -x side for z from -1 to -7. Rows run 5, 4, 5, 6, 5, 4, 2 cells, so this quadrant sits a
        // little inside the others near the centre.
        delta[new Vector3i(x - 1, y, z - 1)] = leaves;
        delta[new Vector3i(x - 2, y, z - 1)] = leaves;
        delta[new Vector3i(x - 3, y, z - 1)] = leaves;
        delta[new Vector3i(x - 4, y, z - 1)] = leaves;
        delta[new Vector3i(x - 5, y, z - 1)] = leaves;

        delta[new Vector3i(x - 1, y, z - 2)] = leaves;
        delta[new Vector3i(x - 2, y, z - 2)] = leaves;
        delta[new Vector3i(x - 3, y, z - 2)] = leaves;
        delta[new Vector3i(x - 4, y, z - 2)] = leaves;

        delta[new Vector3i(x - 1, y, z - 3)] = leaves;
        delta[new Vector3i(x - 2, y, z - 3)] = leaves;
        delta[new Vector3i(x - 3, y, z - 3)] = leaves;
        delta[new Vector3i(x - 4, y, z - 3)] = leaves;
        delta[new Vector3i(x - 5, y, z - 3)] = leaves;

        delta[new Vector3i(x - 1, y, z - 4)] = leaves;
        delta[new Vector3i(x - 2, y, z - 4)] = leaves;
        delta[new Vector3i(x - 3, y, z - 4)] = leaves;
        delta[new Vector3i(x - 4, y, z - 4)] = leaves;
        delta[new Vector3i(x - 5, y, z - 4)] = leaves;
        delta[new Vector3i(x - 6, y, z - 4)] = leaves;

        delta[new Vector3i(x - 1, y, z - 5)] = leaves;
        delta[new Vector3i(x - 2, y, z - 5)] = leaves;
        delta[new Vector3i(x - 3, y, z - 5)] = leaves;
        delta[new Vector3i(x - 4, y, z - 5)] = leaves;
        delta[new Vector3i(x - 5, y, z - 5)] = leaves;

        delta[new Vector3i(x - 1, y, z - 6)] = leaves;
        delta[new Vector3i(x - 2, y, z - 6)] = leaves;
        delta[new Vector3i(x - 3, y, z - 6)] = leaves;
        delta[new Vector3i(x - 4, y, z - 6)] = leaves;

        delta[new Vector3i(x - 1, y, z - 7)] = leaves;
        delta[new Vector3i(x - 2, y, z - 7)] = leaves;
        break;
      // Step 7 is a smaller canopy layer on top of step 6. Its centre column spans z-6 to z+5 and
      // its base z row spans x-4 to x+5, so the top layer is narrower than the one below.
      case 7:
        delta[new Vector3i(x + 0, y, z + 0)] = leaves; // Center

        delta[new Vector3i(x + 0, y, z - 1)] = leaves;
        delta[new Vector3i(x + 0, y, z - 2)] = leaves;
        delta[new Vector3i(x + 0, y, z - 3)] = leaves;
        delta[new Vector3i(x + 0, y, z - 4)] = leaves;
        delta[new Vector3i(x + 0, y, z - 5)] = leaves;

        delta[new Vector3i(x + 0, y, z + 1)] = leaves;
        delta[new Vector3i(x + 0, y, z + 2)] = leaves;
        delta[new Vector3i(x + 0, y, z + 3)] = leaves;
        delta[new Vector3i(x + 0, y, z + 4)] = leaves;
        delta[new Vector3i(x + 0, y, z + 5)] = leaves;

        delta[new Vector3i(x + 1, y, z + 0)] = leaves;
        delta[new Vector3i(x + 2, y, z + 0)] = leaves;
        delta[new Vector3i(x + 3, y, z + 0)] = leaves;
        delta[new Vector3i(x + 4, y, z + 0)] = leaves;
        delta[new Vector3i(x + 5, y, z + 0)] = leaves;

        delta[new Vector3i(x + 1, y, z + 1)] = leaves;
        delta[new Vector3i(x + 2, y, z + 1)] = leaves;
        delta[new Vector3i(x + 3, y, z + 1)] = leaves;
        delta[new Vector3i(x + 4, y, z + 1)] = leaves;
        delta[new Vector3i(x + 5, y, z + 1)] = leaves;

        delta[new Vector3i(x + 1, y, z + 2)] = leaves;
        delta[new Vector3i(x + 2, y, z + 2)] = leaves;
        delta[new Vector3i(x + 3, y, z + 2)] = leaves;
        delta[new Vector3i(x + 4, y, z + 2)] = leaves;

        delta[new Vector3i(x + 1, y, z + 3)] = leaves;
        delta[new Vector3i(x + 2, y, z + 3)] = leaves;
        delta[new Vector3i(x + 3, y, z + 3)] = leaves;
        delta[new Vector3i(x + 4, y, z + 3)] = leaves;

        delta[new Vector3i(x + 1, y, z + 4)] = leaves;
        delta[new Vector3i(x + 2, y, z + 4)] = leaves;
        delta[new Vector3i(x + 3, y, z + 4)] = leaves;
        delta[new Vector3i(x + 4, y, z + 4)] = leaves;

        delta[new Vector3i(x + 1, y, z + 5)] = leaves;
        delta[new Vector3i(x + 2, y, z + 5)] = leaves;
        delta[new Vector3i(x + 3, y, z + 5)] = leaves;

        delta[new Vector3i(x + 1, y, z + 6)] = leaves;
        delta[new Vector3i(x + 2, y, z + 6)] = leaves;

        delta[new Vector3i(x - 1, y, z + 0)] = leaves;
        delta[new Vector3i(x - 2, y, z + 0)] = leaves;
        delta[new Vector3i(x - 3, y, z + 0)] = leaves;
        delta[new Vector3i(x - 4, y, z + 0)] = leaves;

        delta[new Vector3i(x - 1, y, z + 1)] = leaves;
        delta[new Vector3i(x - 2, y, z + 1)] = leaves;
        delta[new Vector3i(x - 3, y, z + 1)] = leaves;

        delta[new Vector3i(x - 1, y, z + 2)] = leaves;
        delta[new Vector3i(x - 2, y, z + 2)] = leaves;
        delta[new Vector3i(x - 3, y, z + 2)] = leaves;
        delta[new Vector3i(x - 4, y, z + 2)] = leaves;

        delta[new Vector3i(x - 1, y, z + 3)] = leaves;
        delta[new Vector3i(x - 2, y, z + 3)] = leaves;
        delta[new Vector3i(x - 3, y, z + 3)] = leaves;

        delta[new Vector3i(x - 1, y, z + 4)] = leaves;
        delta[new Vector3i(x - 2, y, z + 4)] = leaves;
        delta[new Vector3i(x - 3, y, z + 4)] = leaves;
        delta[new Vector3i(x - 4, y, z + 4)] = leaves;

        delta[new Vector3i(x - 1, y, z + 5)] = leaves;
        delta[new Vector3i(x - 2, y, z + 5)] = leaves;
        delta[new Vector3i(x - 3, y, z + 5)] = leaves;

        delta[new Vector3i(x - 1, y, z + 6)] = leaves;
        delta[new Vector3i(x - 2, y, z + 6)] = leaves;

        delta[new Vector3i(x + 1, y, z - 1)] = leaves;
        delta[new Vector3i(x + 2, y, z - 1)] = leaves;
        delta[new Vector3i(x + 3, y, z - 1)] = leaves;
        delta[new Vector3i(x + 4, y, z - 1)] = leaves;
        delta[new Vector3i(x + 5, y, z - 1)] = leaves;

        delta[new Vector3i(x + 1, y, z - 2)] = leaves;
        delta[new Vector3i(x + 2, y, z - 2)] = leaves;
        delta[new Vector3i(x + 3, y, z - 2)] = leaves;
        delta[new Vector3i(x + 4, y, z - 2)] = leaves;

        delta[new Vector3i(x + 1, y, z - 3)] = leaves;
        delta[new Vector3i(x + 2, y, z - 3)] = leaves;
        delta[new Vector3i(x + 3, y, z - 3)] = leaves;
        delta[new Vector3i(x + 4, y, z - 3)] = leaves;

        delta[new Vector3i(x + 1, y, z - 4)] = leaves;
        delta[new Vector3i(x + 2, y, z - 4)] = leaves;
        delta[new Vector3i(x + 3, y, z - 4)] = leaves;
        delta[new Vector3i(x + 4, y, z - 4)] = leaves;

        delta[new Vector3i(x + 1, y, z - 5)] = leaves;
        delta[new Vector3i(x + 2, y, z - 5)] = leaves;
        delta[new Vector3i(x + 3, y, z - 5)] = leaves;

        delta[new Vector3i(x - 1, y, z - 1)] = leaves;
        delta[new Vector3i(x - 2, y, z - 1)] = leaves;
        delta[new Vector3i(x - 3, y, z - 1)] = leaves;

        delta[new Vector3i(x - 1, y, z - 2)] = leaves;
        delta[new Vector3i(x - 2, y, z - 2)] = leaves;

        delta[new Vector3i(x - 1, y, z - 3)] = leaves;
        delta[new Vector3i(x - 2, y, z - 3)] = leaves;
        delta[new Vector3i(x - 3, y, z - 3)] = leaves;

        delta[new Vector3i(x - 1, y, z - 4)] = leaves;
        delta[new Vector3i(x - 2, y, z - 4)] = leaves;
        delta[new Vector3i(x - 3, y, z - 4)] = leaves;
        delta[new Vector3i(x - 4, y, z - 4)] = leaves;

        delta[new Vector3i(x - 1, y, z - 5)] = leaves;
        delta[new Vector3i(x - 2, y, z - 5)] = leaves;
        delta[new Vector3i(x - 3, y, z - 5)] = leaves;

        // These two cells in the z-6 row are written after the -z quadrant rows instead of with
        // the centre column. With indexer writes the order makes no difference, since no other
        // line in this step uses these positions.
        delta[new Vector3i(x + 0, y, z - 6)] = leaves;

        delta[new Vector3i(x - 1, y, z - 6)] = leaves;
        break;
      // Step 8 is the smallest and last canopy layer, about x-2 to x+3 and z-4 to z+4. It is also
      // the only step that places anything other than bark or leaves.
      case 8:
        delta[new Vector3i(x + 0, y, z + 0)] = leaves; // Center

        delta[new Vector3i(x + 0, y, z - 1)] = leaves;
        delta[new Vector3i(x + 0, y, z - 2)] = leaves;
        delta[new Vector3i(x + 0, y, z - 3)] = leaves;

        delta[new Vector3i(x + 0, y, z + 1)] = leaves;
        delta[new Vector3i(x + 0, y, z + 2)] = leaves;
        delta[new Vector3i(x + 0, y, z + 3)] = leaves;

        delta[new Vector3i(x + 1, y, z + 0)] = leaves;
        delta[new Vector3i(x + 2, y, z + 0)] = leaves;
        delta[new Vector3i(x + 3, y, z + 0)] = leaves;

        delta[new Vector3i(x + 1, y, z + 1)] = leaves;
        delta[new Vector3i(x + 2, y, z + 1)] = leaves;
        delta[new Vector3i(x + 3, y, z + 1)] = leaves;

        delta[new Vector3i(x + 1, y, z + 2)] = leaves;
        delta[new Vector3i(x + 2, y, z + 2)] = leaves;

        delta[new Vector3i(x + 1, y, z + 3)] = leaves;
        delta[new Vector3i(x + 2, y, z + 3)] = leaves;

        delta[new Vector3i(x + 1, y, z + 4)] = leaves;

        delta[new Vector3i(x - 1, y, z + 0)] = leaves;
        delta[new Vector3i(x - 2, y, z + 0)] = leaves;

        delta[new Vector3i(x - 1, y, z + 1)] = leaves;
        delta[new Vector3i(x - 2, y, z + 1)] = leaves;

        delta[new Vector3i(x - 1, y, z + 2)] = leaves;
        delta[new Vector3i(x - 2, y, z + 2)] = leaves;

        delta[new Vector3i(x - 1, y, z + 3)] = leaves;

        // The bird spawner takes the place of a leaf at the (x-1, z+4) corner of the top layer.
        // Traced from (10, 64, 10), it lands at (9, 72, 14).
        delta[new Vector3i(x - 1, y, z + 4)] = birdSpawner;

        delta[new Vector3i(x + 1, y, z - 1)] = leaves;
        delta[new Vector3i(x + 2, y, z - 1)] = leaves;
        delta[new Vector3i(x + 3, y, z - 1)] = leaves;

        delta[new Vector3i(x + 1, y, z - 2)] = leaves;
        delta[new Vector3i(x + 2, y, z - 2)] = leaves;

        delta[new Vector3i(x + 1, y, z - 3)] = leaves;
        delta[new Vector3i(x + 2, y, z - 3)] = leaves;

        delta[new Vector3i(x + 1, y, z - 4)] = leaves;

        delta[new Vector3i(x - 1, y, z - 1)] = leaves;

        delta[new Vector3i(x - 1, y, z - 2)] = leaves;
        delta[new Vector3i(x - 2, y, z - 2)] = leaves;

        delta[new Vector3i(x - 1, y, z - 3)] = leaves;

        delta[new Vector3i(x - 1, y, z - 4)] = leaves;
        delta[new Vector3i(x - 2, y, z - 4)] = leaves;
        // Stop runs after all of step 8's blocks are in delta, so the final layer is still fully
        // written. Later calls with a step above 8 would match no case and write nothing.
        Stop();
        break;
    }
  }

  /// <summary>
  /// Each Get method wraps the Block constructor in a catch-all. If it throws for any reason, the
  /// tree still gets a Block, of type None, in every cell that would have held that block.
  /// </summary>
  protected Block GetBarkBlock()
  {
    // Bark is the block for the trunk and all branch cells from step 0 to step 5.
    try {
      return new Block(BlockTypes.Bark);
    } catch {
      // The fallback None block is still written into delta at every bark position. A failed
      // lookup therefore changes what is placed, but the growth steps still run.
      return new Block(BlockTypes.None);
    }
  }

  /// <summary>
  /// The leaves block uses BlockTypes.BaobabLeaves. It is the same block for the step 5 caps and
  /// all three canopy layers.
  /// </summary>
  protected Block GetLeavesBlock()
  {
    try {
      return new Block(BlockTypes.BaobabLeaves);
    } catch {
      return new Block(BlockTypes.None);
    }
  }

  /// <summary>
  /// The spawner block is built from both a block type and a mob type, HUMMINGBIRD. It is placed
  /// only once, at step 8.
  /// </summary>
  protected Block GetBirdSpawner()
  {
    try {
      // If this constructor throws, the catch below returns a plain None block. That None block
      // then takes the spawner's cell in step 8.
      return new Block(BlockTypes.DesertBirdSpawner, MOBTypes.HUMMINGBIRD);
    } catch {
      return new Block(BlockTypes.None);
    }
  }

  /// <summary>
  /// Marked serializable so the plant's position can be stored. Create rebuilds a live AcaciaPlant
  /// from stored data.
  /// </summary>
  [System.Serializable]
  public class AcaciaData : PlantData
  {
    /// <summary>
    /// Holds no state beyond what PlantData keeps for the position. This class mainly exists to say
    /// which plant type Create builds.
    /// </summary>
    public AcaciaData(Vector3i position) : base(position)
    {
    }

    /// <summary>
    /// Passes this same object to the data-taking constructor. The rebuilt plant therefore reads
    /// its position from this instance.
    /// </summary>
    public override GrowingPlant Create()
    {
      return new AcaciaPlant(this);
    }
  }

}
