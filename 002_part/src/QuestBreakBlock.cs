/*
 * Quest check that completes on the first block destroyed through the Digger event. The block and
 * position passed in are not compared, so any block counts.
 */
using Blocksters.MathLib;
using Blocksters.Terrain.chunk;

using UnityEngine;

public class QuestBreakBlock : QuestOptionCheck {
    public QuestBreakBlock(QuestXml.BreakBlock breakblocksXml, Quest quest) : base(breakblocksXml, quest) {
    }

    public override void Start() {
        if(!isChecking) {
            // The isChecking guard keeps repeated Start calls from subscribing the handler twice.
            isChecking = true;
            Digger.OnDestroyBlock += OnDestroyBlock;
        }
    }

    public override void OnDestroy() {
        Digger.OnDestroyBlock -= OnDestroyBlock;
    }

    private void OnDestroyBlock(Block block, Vector3i pos) {
        isComplete = true;
        // Unsubscribes right away, so later breaks are not seen.
        OnDestroy();
        Debug.Log("QUEST BREAK BLOCK: Complete");
    }
}
