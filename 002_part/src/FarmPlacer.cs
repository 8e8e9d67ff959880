/*
 * Places the equipped block only on top of a Dirt block, and only where the target space is not
 * already Wheat. If the player's bounds overlap the target voxel, placement also needs the player
 * to stand at that voxel's level. In that case the cell two above the target must be non-solid in
 * the target column and in every neighboring column the player's footprint reaches into, including
 * the diagonal one. A successful placement writes the block to the world, messages the player,
 * animates the hand tool and plays a sound.
 */
using UnityEngine;
using Blocksters.MathLib;
using Blocksters.Terrain.chunk;

public class FarmPlacer : Placer {
    protected override void PlaceBlock() {
        Vector3i placePos = selected;
        IWorld world = terrain.world;
        GameObject player = GameObject.FindWithTag ("Player");
        AABBCharacterController cc = player.GetComponent<AABBCharacterController>();
        Bounds bounds = cc.GetBounds();
        Vector3 playerPos = player.transform.position;
        Vector3 bpos;
        // Overlapping the voxel at any other level than the player's feet cancels placement
        // outright.
        if (bounds.IntersectVoxel (placePos, out bpos)) {
            int yIntPos = Mathf.FloorToInt (playerPos.y);
            if (yIntPos == placePos.Y) {
                int offY = placePos.Y + 2;
                if (world [placePos.X, offY, placePos.Z].IsSolid)
                    return;
                // The second component holds the Z offset from the voxel center, not a Y offset.
                Vector2 poff = new Vector3 (playerPos.x - (placePos.X + .5f), playerPos.z - (placePos.Z + .5f));
                // A center farther than this margin from the voxel center means the player's
                // radius crosses into the next column. With an eRadius.x of 0.3 the margin is 0.2,
                // so a center 0.3 past the voxel center gives offX = 1.
                Vector2 moffs = new Vector2 (0.5f - cc.eRadius.x, 0.5f - cc.eRadius.z);
                int offX = 0, offZ = 0;
                if (poff.x > moffs.x)
                    offX = 1;
                else if (poff.x < -moffs.x)
                    offX = -1;
                if (world [placePos.X + offX, offY, placePos.Z].IsSolid)
                    return;
                if (poff.y > moffs.y)
                    offZ = 1;
                else if (poff.y < -moffs.y)
                    offZ = -1;
                if (world [placePos.X, offY, placePos.Z + offZ].IsSolid)
                    return;
                if (world [placePos.X + offX, offY, placePos.Z + offZ].IsSolid)
                    return;
            } else
                return;
        }
        BlockType baseBlock = world [placePos.X, placePos.Y - 1, placePos.Z].type;
        BlockType currentBlock = world[placePos.X, placePos.Y, placePos.Z].type;
        if (baseBlock.name == "Dirt" && currentBlock.name != "Wheat")
        {
            Block block = TakeEquippedBlock();
            world[placePos.X, placePos.Y, placePos.Z] = block;
            player.SendMessage("AddjustCurrentExperience", 1); //xp for placing a block
            player.SendMessage("PlacedBlock", placePos);
            if (handTool != null)
                handTool.BroadcastMessage("PlaceAnim", SendMessageOptions.DontRequireReceiver);
            if (!NGUITools.mute)
                NGUITools.PlaySound(placeSound);
        }
    }
}
