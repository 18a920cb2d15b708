using UnityEngine;

/// <summary>
/// Base for timed pickup spawners; subclasses supply the area collider, the key to spawn and any
/// per-object setup.
/// </summary>
public class BaseSpawner : MonoBehaviour
{
  public Spawn spawnedObject;
  public bool spawn; // Turn On/Off spawner
  public float spawnDelta = 24; // Time in seconds between previous and new spawn.
  public float spawnDispersion = 0.5f;
  public float lifeTimeDispersion = 0.5f;
  public int maxIterationsCount = 1000;
  private float lastSpawnTime;
  private float nextSpawnDelta;
  private GameObject spawnCollider;
  private Rect spawnRect;

  public void Start()
  {
    spawnCollider = GetSpawnCollider();
    InitSpawnRectangle();
    lastSpawnTime = Time.time;
		// The first spawn waits spawnDelta plus or minus spawnDispersion of it; with 24 and 0.5
		// that is anywhere from 12 to 36 seconds.
		nextSpawnDelta = spawnDelta + GetRandomDispersion(spawnDelta, spawnDispersion);
  }

  public void Update()
  {
    // The spawn flag is checked each frame, so turning it on late still fires as soon as the
    // current delay has passed.
    if (spawn && (Time.time - lastSpawnTime) > nextSpawnDelta)
    {
      Spawn(GetSpawningObjectKey(), GetRandomPosition());
    }
  }

	/// <summary>
	/// Gets the spawn collider.
	/// </summary>
	/// <returns>The spawn collider.</returns>
	protected virtual GameObject GetSpawnCollider()
	{
		return null;
	}

  /// <summary>
  /// Method spawns particular Spawn object in specific place of location.
  /// You would never call this method explicitly.
  /// </summary>
  protected virtual Spawn Spawn(string key, Vector2 position)
  {
		// The timer resets before the key and position checks, so a failed attempt still waits a
		// full new delay instead of retrying every frame.
		lastSpawnTime = Time.time;
		nextSpawnDelta = spawnDelta + GetRandomDispersion(spawnDelta, spawnDispersion);
		// An empty key means nothing to spawn, and Vector2.zero is the "no valid spot found"
		// result of GetRandomPosition, so a real spot at the origin is also skipped.
		if (string.IsNullOrEmpty(key) || position == Vector2.zero) {
			return null;
		}
    if (spawnedObject != null)
    {
      Spawn newObject = (Spawn)Instantiate(spawnedObject);
      // Keeps the prefab's own z so the pickup stays on its drawing layer.
      newObject.transform.position = new Vector3(position.x, position.y, newObject.transform.position.z);
      newObject.key = key;
      newObject.name = key;
      // Called after the key is set so subclasses can look up data by it.
      SetupSpawn(key, newObject);
      return newObject;
    }
    else
    {
      Debug.LogWarning("Treasure prefab is not set.");
    }
    return null;
  }

  protected virtual void SetupSpawn(string key, Spawn obj)
  {

  }
  /// <summary>
  /// Gets the spawning object key.
  /// </summary>
  /// <returns>The spawning object key.</returns>
  protected virtual string GetSpawningObjectKey()
  {
    return string.Empty;
  }

  /// <summary>
  /// Gets the random life time.
  /// </summary>
  /// <returns>The random life time.</returns>
  /// <param name="lifeTime">Life time.</param>
  protected float GetLifeTime(float lifeTime)
  {
    return lifeTime + GetRandomDispersion(lifeTime, lifeTimeDispersion);
  }

  /// <summary>
  /// Gets the random dispersion from time in a range of -dispersion * time, dispersion * time.
  /// </summary>
  /// <returns>The random dispersion.</returns>
  /// <param name="time">Time.</param>
  /// <param name="dispersion">Dispersion.</param>
  private static float GetRandomDispersion(float time, float dispersion)
  {
    // Symmetric range; with time 24 and dispersion 0.5 the result lies between -12 and 12.
    return Random.Range(-time * dispersion, time * dispersion);
  }

  /// <summary>
  /// Calculates random position in image space.
  /// </summary>
  /// <returns>The random position.</returns>
  private Vector2 GetRandomPosition()
  {
    if (spawnCollider != null)
    {
      float pixelAlpha = 0;
      // Picks random points in the collider's rectangle until one lands on a fully opaque pixel,
      // giving up after maxIterationsCount tries.
      for (int i = 0; i < maxIterationsCount; i++)
      {
        Vector2 position = new Vector2(Random.Range(spawnRect.xMin, spawnRect.xMax),
                  Random.Range(spawnRect.yMin, spawnRect.yMax));
        Vector2 coord = new Vector2();
        // Maps the world point to 0..1 texture coordinates; the texture must be readable for
        // GetPixelBilinear.
        coord.x = ((position.x - spawnRect.xMin) / spawnRect.width);
        coord.y = ((position.y - spawnRect.yMin) / spawnRect.height);
        pixelAlpha = ((Texture2D)spawnCollider.renderer.sharedMaterial.mainTexture).GetPixelBilinear(coord.x, coord.y).a;
        // Only exact full alpha counts; bilinear sampling at edges gives partial alpha, so border
        // points are rejected.
        if (pixelAlpha == 1f)
        {
          return position;
        }
      }
    }
    else
    {
      Debug.LogError("Can't find treasure collider object in the scene.");
    }

    return Vector2.zero;
  }

  private void InitSpawnRectangle()
  {
    if (spawnCollider != null)
    {
      Sprite sprite = spawnCollider.GetComponent<Sprite>();
      // Rectangle is centred on the collider's position and sized by its sprite width and height.
      spawnRect = new Rect(spawnCollider.transform.position.x - sprite.width / 2,
                  spawnCollider.transform.position.y - sprite.height / 2,
                  sprite.width,
                  sprite.height);
    }
  }
}
