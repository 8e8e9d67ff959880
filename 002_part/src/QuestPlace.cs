/*
 * Quest check that counts placements of one block type and data value. Start restores the saved
 * count and listens to the world's block-placed event only while the goal is unmet. Each equal
 * block placed increments the count, saves it and posts progress. Activate unsubscribes, and
 * Verify passes at the goal or when ignore is set.
 */
using Blocksters.MathLib;
using Blocksters.Terrain.chunk;

using UnityEngine;

public class QuestPlace : QuestOptionCheck {
    protected Block block;
    protected int count;
    protected int placed;

    public QuestPlace(QuestXml.Place placeXml, Quest quest) : base(placeXml, quest) {
        block = new Block(BlockTypes.GetByName(placeXml.item), (byte)placeXml.data);
        count = placeXml.count;
    }

        /// <summary>
        /// Read from the quest manager's terrain on every use, so Start and Activate reach whatever
        /// world is current.
        /// </summary>
        protected IWorld World {
        get {
            return QuestManager.instance.terrain.world;
        }
    }

    public static string GetDesc(Block block, int placed, int count) {
        return T.Quests(placed < count ? "Place {0}: [FF0000]{1}/{2}[-]" : "Place {0}: [00FF00]{1}/{2}[-]",
                        T.ItemNames(block.type.name),
                        placed,
                        count);
    }

    public static string PrefsKey(string title, string step, Block block) {
        // The key includes both block id and data, so variants of one type keep separate counts.
        return "Quest: " + title + " " + step + " placed " + block.id + " " + block.data;
    }

    public override void Start() {
        placed = CharPrefs.Current().GetInt(PrefsKey(quest.title, quest.StepID, block), 0);

        IWorld world = World;
        world.BlockPlacedEvent -= OnBlockPlaced;
        if(placed < count) {
            world.BlockPlacedEvent += OnBlockPlaced;
        }
    }

    public override bool Verify() {
        return ignore || !(placed < count);
    }

    public override void Activate() {
        World.BlockPlacedEvent -= OnBlockPlaced;
    }

    public void OnBlockPlaced(Vector3i coord, Block block) {
        // Placements past the goal are ignored, so the saved count stops at count.
        if(placed < count && this.block == block) {
            placed++;
            CharPrefs.Current().SetInt(PrefsKey(quest.title, quest.StepID, this.block), placed);
            Notify.Notification(GetDesc(this.block, placed, count), Color.white, 2f);
        }
    }
}
