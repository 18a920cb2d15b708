/*
 * A hittable target drawn as a GUITexture overlay instead of its own renderer. When a Ball-tagged
 * object collides, it plays a sound and spawns particles plus a bonus callout at its screen
 * position. It also grants a wheel spin and PointsToHit points, then destroys the ball.
 */
using UnityEngine;

public class Target : MonoBehaviour
{
    public GameObject HitParticleSystem;

    public GameObject CalloutPrefab;

	public Texture TargetTexture;

	public int PointsToHit = 0;

    void Start()
    {
		Transform t = new GameObject("Target Overlay").transform;
		t.parent = this.transform;
		t.position = new Vector3(0,0,2);
		t.localScale = new Vector3(0,0,1);
		GUITexture tx = (GUITexture)t.gameObject.AddComponent(typeof(GUITexture));
		tx.texture = TargetTexture;
		
		Vector3 pos = Camera.mainCamera.WorldToScreenPoint(transform.position);
		// Uses the same screen mapping as Shooter: x across the width between the side margins, y
		// over the screen height.
		Vector3 v = new Vector3((pos.x - CameraSetupMinigame.left) / (Screen.width - 2 * CameraSetupMinigame.left), pos.y / Screen.height, 0);
		Vector2 pixelInverSize = new Vector2((1f / 16) / transform.localScale.x, (1f / 12) / transform.localScale.y);
		tx.transform.position = v;
		tx.transform.localScale = pixelInverSize;

        // Hidden so only the overlay shows; the collider stays active.
        renderer.enabled = false;
    }

    void OnCollisionEnter(Collision collision)
    {
        if (collision.collider.gameObject.tag != "Ball") return;

        if (GameContext.IsVoicesEnabled)
        {
            audio.Play();
        }
        
        Vector3 position = gameObject.transform.position;
        Instantiate(HitParticleSystem, position, Quaternion.identity);

		Vector3 worldPosition = transform.position;

		Vector3 pos = Camera.mainCamera.WorldToScreenPoint(worldPosition);
		// Shifted by half the 128 × 64 callout so it centers on the target, then clamped so it
		// never starts left of or below the screen edge.
		pos.x -= 64;
		pos.y -= 32;
		if (pos.x < 0)
			pos.x = 0;
		if (pos.y < 0)
			pos.y = 0;
		
        GameObject callout = (GameObject)Instantiate(CalloutPrefab, new Vector3(0, 0, 2), Quaternion.identity);
		((GUITexture)callout.GetComponent(typeof(GUITexture))).pixelInset = new Rect(pos.x, pos.y, 128, 64);
        ((Callout)callout.GetComponent(typeof(Callout))).CalloutType = Callout.CalloutTypeEnum.BonusSpin;
		// Looked up by name on every hit, so both objects must exist in the scene.
		WheelOfFortune wof = (WheelOfFortune)GameObject.Find("Wheel of Fortune").GetComponent(typeof(WheelOfFortune));
		wof.AddSpin();
		Manager manager = (Manager)GameObject.Find("Manager").GetComponent(typeof(Manager));
		manager.AddPoints(PointsToHit);

        // Only the ball is removed; the target stays for further hits.
        Destroy(collision.collider.gameObject);
    }
}
