/*
 * A board pin that turns from blue to green the first time a ball hits it, and pays a bonus when
 * every pin is lit. Start places a GUITexture overlay at the pin's screen position.
 * OnCollisionEnter marks the pin, credits the ball, then runs CheckAllPinsHit, which compares lit
 * pins with objects tagged Colored Pin. When they match, it awards 10 points through the Manager,
 * spawns particles, a callout and a +10 label, and resets the pins to blue.
 */
using UnityEngine;

public class Pin : MonoBehaviour
{
    public AudioClip PinHitConversionAudio;
    public AudioClip PinHitNoConversionAudio;
    public bool IsHit;
    public GameObject PlusNumberPrefab;
    public GameObject SmallHitParticleSystem;
    public GameObject BigHitParticleSystem;
    public GameObject PinOverlayPrefab;
    public GameObject CalloutPrefab;

    public Texture BluePinTexture;
    public Texture GreenPinTexture;

    public MultiChannelAudioSource audioSource;

    private GameObject _pinImageOverlay;

    private void Start()
    {
        Vector3 positionOnScreen = Camera.mainCamera.WorldToScreenPoint(transform.position);
        // Screen x is shifted by the left margin and divided by the width between the margins, and
        // y by the screen height, giving viewport fractions for the overlay.
        Vector3 overlayPosition = new Vector3((positionOnScreen.x - CameraSetupMinigame.left) / ((Screen.width - 2 * CameraSetupMinigame.left)), positionOnScreen.y / Screen.height, 0f);
        _pinImageOverlay = (GameObject)Instantiate(PinOverlayPrefab, overlayPosition, Quaternion.identity);
        _pinImageOverlay.transform.parent = transform;
        _pinImageOverlay.transform.position = overlayPosition;
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (collision.collider.tag != "Ball")
            return;

        // Only the first hit converts the pin and credits the ball; later hits play the other
        // clip. Both paths still run the all-pins check.
        if (!IsHit)
        {
            if (GameContext.IsVoicesEnabled)
            {
                audioSource.Play(PinHitConversionAudio, 0.5f);
            }

            IsHit = true;

            GUITexture guiTexture = ((GUITexture)_pinImageOverlay.GetComponent(typeof(GUITexture))).guiTexture;
            guiTexture.texture = GreenPinTexture;
            Vector3 particlePosition = transform.position + new Vector3(0, 0, 0);
            Instantiate(SmallHitParticleSystem, particlePosition, Quaternion.identity);

            ((Ball)collision.collider.GetComponent(typeof(Ball))).AddHitToBall();
        }
        else
        {
            if (GameContext.IsVoicesEnabled)
            {
                audioSource.Play(PinHitNoConversionAudio, 0.5f);
            }
        }
        CheckAllPinsHit();
    }

    public void CheckAllPinsHit()
    {
        GameObject[] pins = GameObject.FindGameObjectsWithTag("Colored Pin");
        Pin[] pinArray = FindSceneObjectsOfType(typeof(Pin)) as Pin[];

        int CheckedPins = 0;

        for (int i = 0; i < pinArray.Length; ++i)
        {
            if (pinArray[i].IsHit)
            {
                CheckedPins += 1;
            }
        }

        // Lit pins are counted over every Pin component but compared with the number of objects
        // tagged Colored Pin, so the bonus fires when the two counts are equal.
        if (CheckedPins == pins.Length)
        {
            ((Manager)GameObject.Find("Manager").GetComponent(typeof(Manager))).AddPoints(10);

            Vector3 particlePosition = transform.position + new Vector3(0, 0, 0);
            Instantiate(BigHitParticleSystem, particlePosition, Quaternion.identity);

            // Callout animation
            Vector3 positionOnScreen = Camera.mainCamera.WorldToScreenPoint(transform.position);
            // The callout's 128 by 64 pixel inset is centred on the pin by stepping back half its
            // size, then clamped so it never starts off the left or bottom edge. A pin at (40,
            // 100) gives (0, 68).
            positionOnScreen.x -= 64f;
            positionOnScreen.y -= 32f;
            if (positionOnScreen.x < 0f)
            {
                positionOnScreen.x = 0f;
            }
            if (positionOnScreen.y < 0f)
            {
                positionOnScreen.y = 0f;
            }
            GameObject popupCallout = (GameObject)Instantiate(CalloutPrefab, new Vector3(0, 0, 10f), Quaternion.identity);
            ((GUITexture)popupCallout.GetComponent(typeof(GUITexture))).pixelInset = new Rect(positionOnScreen.x, positionOnScreen.y, 128f, 64f);
            ((Callout)popupCallout.GetComponent(typeof(Callout))).CalloutType = Callout.CalloutTypeEnum.AllPinsHit;

            GameObject NumberObject = (GameObject)Instantiate(PlusNumberPrefab, transform.position + new Vector3(0, -1, 2), Quaternion.identity);
            ((PlusNumber)NumberObject.GetComponent(typeof(PlusNumber))).DisplayNumber = "+10";

            for (int j = 0; j < pins.Length; ++j)
            {
                pinArray[j].ResetPin();
            }
        }
    }

    public void ResetPin()
    {
        IsHit = false;

        GUITexture guiTexture = ((GUITexture)_pinImageOverlay.GetComponent(typeof(GUITexture)));
        guiTexture.texture = BluePinTexture;
    }
}
