/*
 * Treasure pickup that records its key in the player's treasures, then destroys itself.
 */
using UnityEngine;

class TreasureSpawn : Spawn
{
  public override void PerformAction()
  {
    GameContext.Player.Treasures.AddTreasure(key);
    DestroyImmediate(gameObject);
  }
}
