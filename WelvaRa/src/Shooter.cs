/*
 * Drives the ball launcher. Update shows the waiting ball only when balls remain and the cooldown
 * is over, and keeps a GUITexture overlay on the shooter plate. ShowCompression shortens the
 * spring and moves the plate and the ball with it. Fire spawns a ball with upward force and a
 * random spin, then restarts the cooldown.
 */
using UnityEngine;

public class Shooter : MonoBehaviour
{
    public GameObject BallPrefab;

    /// <summary>
    /// Starts at the cooldown value so the ball dummy shows from the first frame.
    /// </summary>
    private float _timeSinceLastShoot = 0.5f;
    private Renderer ballDummyR;
    private GameObject shooterPlate;
    private GameObject overlay;
    private GUITexture overlayTexture;

    private void Awake()
    {
        ballDummyR = transform.FindChild("Ball Dummy").renderer;
        shooterPlate = transform.FindChild("Shooter Plate").gameObject;
        overlay = transform.FindChild("Shooter Plate Overlay").gameObject;
        overlayTexture = (GUITexture)overlay.GetComponent(typeof(GUITexture));
        overlayTexture = overlayTexture.guiTexture;
    }

    private void Update()
    {
        _timeSinceLastShoot += Time.deltaTime;
        
        ballDummyR.enabled = false;
        if (GlobalData.BallsLeft > 0 && _timeSinceLastShoot > 0.5f)
        {
            ballDummyR.enabled = true;
        }

        Vector3 pos = Camera.mainCamera.WorldToScreenPoint(shooterPlate.transform.position);
        // Maps the plate onto 0–1 across the screen minus a left margin on each side: width 1024,
        // margin 112 and pos.x 512 give 400 / 800 = 0.5.
        Vector3 v = new Vector3((pos.x - CameraSetupMinigame.left) / (Screen.width - 2 * CameraSetupMinigame.left), pos.y / Screen.height, 0);
        Vector2 pixelInverSize = new Vector2((1f / 16) / transform.localScale.x, (1f / 48) / transform.localScale.y);
        overlayTexture.transform.position = v;
        overlayTexture.transform.localScale = pixelInverSize;

    }

    /// <summary>
    /// Compress the spring and move the shooter plate
    /// </summary>
    public void ShowCompression(int FiringSpeed)
    {
        GameObject spring = transform.FindChild("Shooter Spring").gameObject;
        float maxZ = 1 / 39.37f;
        // z runs from maxZ at FiringSpeed 0 down to maxZ / 2 at FiringSpeed 100.
        float fireness = FiringSpeed / 100f;
        float z = maxZ - (maxZ * fireness) / 2f;
        spring.transform.localScale = new Vector3(1 / 39.37f, 1 / 39.37f, z);
        // The spring's rendered height sets where the plate and ball dummy sit, so they follow the
        // compression.
        float height = spring.renderer.bounds.size.y;
        
        GameObject shooterPlate = transform.FindChild("Shooter Plate").gameObject;
        shooterPlate.transform.localPosition = new Vector3(0, -3.55f + height, 0);

        ballDummyR.transform.localPosition = new Vector3(0, -3.28f + height, 0.5f);
    }

    public void Fire(int FiringSpeed)
    {
        Vector3 position = gameObject.transform.position + new Vector3(0, 1, 0);
        GameObject g = (GameObject)Instantiate(BallPrefab, position, Quaternion.identity);
        
        // Reseeded from the current millisecond, so the seed lies between 0 and 999.
        Random.seed = System.DateTime.Now.Millisecond;

        // FiringSpeed 50 gives a force of 4500. The torque uses Random.Range's integer form, 1 to
        // 19, times 20, giving 20 to 380.
        int force = 2500 + FiringSpeed * 40;
        float torque = Random.Range(1, 20) * 20;
        g.rigidbody.AddForce(new Vector3(0, force, 0));
        g.rigidbody.AddTorque(0, 0, torque, ForceMode.Acceleration);

        // Hides the ball dummy for the next half second.
        _timeSinceLastShoot = 0;
    }
}
