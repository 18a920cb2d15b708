/*
 * Supplies honeystone keys to the base spawner as a quality word, a space and a honeystone name.
 * It returns an empty key unless the player has the "Has Pet Bear" flag, and the base spawner then
 * skips spawning. Quality comes from chances that depend on the player's honeystone skill. Spawn
 * positions are bounded by a collider found at a fixed scene path.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class HoneystoneSpawner : BaseSpawner
{
	/// <summary>
	/// Gets the spawning object key.
	/// </summary>
	/// <returns>The spawning object key.</returns>
	protected override string GetSpawningObjectKey()
	{
		string honeystoneQuality;
		if (GameContext.Player.GetUserFlag("Has Pet Bear"))
		{
			
		int honeystonesSkill = GameContext.Player.PlayerHoneystonesSkill;

		// The float draw is split into consecutive bands: cracked first, then regular, then
		// sparkling above 1 minus the sparkling chance.
		float chance = Random.Range(0, 1f);
		if (chance <= GetCrackedHoneystoneChance(honeystonesSkill)) {
			honeystoneQuality = "Cracked";
		} else if (chance <= GetCrackedHoneystoneChance(honeystonesSkill) + GetRegularHoneystoneChance(honeystonesSkill)) {
				honeystoneQuality = "Regular";
		} else {
				honeystoneQuality = "Sparkling";
		}
		
		// Only honeystones whose required count is at most the skill are eligible; the integer
		// Random.Range below picks an index in [0, Count).
		List<Honeystone> fillingHoneystones = GameContext.Player.Honeystones.HoneystonesList.Values.Where(h => h.RequiresCount <= honeystonesSkill).ToList<Honeystone>();
		Honeystone honeystone = fillingHoneystones[Random.Range(0, fillingHoneystones.Count)];
		
		if (honeystone == null) {
			return string.Empty;
		}
	
		lastHoneystone = honeystone.Name;
		return honeystoneQuality + " " + honeystone.Name;
		}
		return string.Empty;
	
	}

	/// <summary>
	/// Gets the spawn collider.
	/// </summary>
	/// <returns>The spawn collider.</returns>
	protected override GameObject GetSpawnCollider()
	{
		return GameObject.Find(colliderPath);
	}

	/// <summary>
	/// At skill 0 the chances are cracked 0.5, regular 0.5 and sparkling 0. At skill 10 they are
	/// cracked 1/3 ≈ 0.333, sparkling 0.6 − 1/3.667 ≈ 0.327 and regular ≈ 0.34.
	/// </summary>
	private float GetCrackedHoneystoneChance(int n)
	{
		return 1 / (a1 * n + 2);
	}

	private float GetRegularHoneystoneChance(int n)
	{
		return 1 - GetCrackedHoneystoneChance(n) - GetSparklingHoneystoneChance(n);
	}

	private float GetSparklingHoneystoneChance(int n)
	{
		return p3max - 1 / (a3 * n + 1.666666667f);
	}

	private string lastHoneystone;
	private const string colliderPath = "Sprites/Colliders/Honeystones";
	private const float a1 = 0.1f;
	private const float a3 = 0.2f;
	private const float p1max = 0.5f;
	private const float p3max = 0.6f;
}
