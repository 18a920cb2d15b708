/*
 * Floating score label: spawns a Number UI child placed at this object's screen position, drifts
 * upward and destroys itself after 1.5 seconds.
 */
using UnityEngine;

public class PlusNumber : MonoBehaviour 
{
    public string DisplayNumber;

    public GameObject UINumberPrefab;

    private Number _number;

    private float _activeLifespan = 0;
    
	private void Start () 
    {
        GameObject go = (GameObject)Instantiate(UINumberPrefab, new Vector3(0, 0, 0), Quaternion.identity);
        go.transform.parent = transform;
        _number = (Number)go.GetComponent(typeof(Number));

        Vector3 pos = Camera.mainCamera.WorldToScreenPoint(transform.position);
        _number.OffsetX = pos.x * GUIManager.currentAspectRatioMultipler;  
        _number.OffsetY = pos.y / GUIManager.currentAspectRatioMultipler;
        _number.Size = Number.NumberSizeEnum.Small;
	}

    private void Update()
    {
        // Copied every frame so that a value set right after instantiation, as WheelOfFortune
        // does, still shows.
        if (_number != null)
            _number.DisplayNumber = DisplayNumber;

        _activeLifespan += Time.deltaTime;
        // Moves 0.001 units per frame, not scaled by frame time.
        transform.Translate(0, 0.001f, 0);
        if (_activeLifespan > 1.5f)
            Destroy(gameObject);
    }
}
