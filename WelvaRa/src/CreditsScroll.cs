/*
 * Builds the same credits as a row of world-space prefab instances and slides the row left each
 * frame. Each instance is a CreditsGroup whose text labels hold one header or name per slot.
 * GenerateCredits fills hidden template clones from the parsed XML, then instantiates a visible
 * copy of each at step spacing. CircuralScroll recycles the end object so the row wraps, relying
 * on creditsObjects staying in left-to-right order.
 */
using UnityEngine;
using System.Collections.Generic;
using WelvaRa.Engine.Xml.Processors;
using WelvaRa.Engine.Xml.Entities.Credits;

public class CreditsScroll : MonoBehaviour {

    public GameObject item;
    public Vector3 initialPoint = new Vector3(0,0,10);
    public float step = 100;

    private List<GroupNode> credits;

    private Vector3 lastPos;

    private List<GameObject> pool;
    private List<GameObject> creditsObjects;

	// Use this for initialization
	void Start () {
        pool = new List<GameObject>();
        creditsObjects = new List<GameObject>();
	    credits = new List<GroupNode>();
        CreditsProcessor processor = new CreditsProcessor(null,null);
        string xml = ResourceManager.LoadCreditsXml();
        // Without XML no clones are made, and CircuralScroll returns early every frame.
        if (xml!=string.Empty)
        {
            processor.ParseDocument(xml);
            CreditsNode node = processor.GetGroups();
            credits = node.Groups;
        }
        GenerateCredits();
	}
	
	// Update is called once per frame
	void Update () {
	    MoveCredits();
        CircuralScroll();
	}

    void GenerateCredits()
    {
        foreach (GroupNode node in credits)
        {
            int i = 0;
            GameObject cloned = (GameObject) Instantiate(item);
            // Template clones stay inactive while they are filled, so only the later copies
            // appear.
            cloned.SetActiveRecursively(false);
            pool.Add(cloned);
            CreditsGroup obj = cloned.gameObject.GetComponent<CreditsGroup>();
            // Only the header slot gets the bold font loaded here; name slots keep the prefab's
            // font.
            KeyValuePair<TextAsset, Material> texts = ResourceManager.LoadFontData(16, "Bold","White");
            obj.labels[i].SetFont(texts.Key, texts.Value);
            obj.labels[i].Text = node.Header;
            obj.labels[i].SetCharacterSize(obj.labels[i].characterSize * GUIManager.currentAspectRatioMultipler);
            i++;
            foreach (NameNode name in node.GroupNames)
            {
                // Slot indices run 0 to 4, and reaching 5 starts a new clone whose first slot
                // holds a name. A group with seven names uses two objects: header plus four names,
                // then three names.
                if (i == 5)
                {
                    i = 0;
                    cloned = (GameObject)Instantiate(item);
                    cloned.SetActiveRecursively(false);
                    pool.Add(cloned);
                    obj = cloned.gameObject.GetComponent<CreditsGroup>();
                }
                obj.labels[i].Text = name.Name;
                obj.labels[i].SetCharacterSize(obj.labels[i].characterSize * GUIManager.currentAspectRatioMultipler);
                i++;
            }
        }
        
        for (int count = 0; count < pool.Count; count++)
        {
            // The filled clones are copied again into a row spaced step apart and shown, then the
            // clones themselves are removed.
            creditsObjects.Add((GameObject) Instantiate(pool[count], new Vector3(initialPoint.x + step * count, initialPoint.y, initialPoint.z), Quaternion.identity));
            creditsObjects[count].SetActiveRecursively(true);
        }

        foreach (GameObject credit in pool)
        {
            Destroy(credit);
        }
    }

    void MoveCredits()
    {
        foreach (GameObject creditsObject in creditsObjects)
        {
            // Each object moves in its own local space, 20 units per second.
            creditsObject.transform.Translate(-20*Time.deltaTime,0,0);
        }
    }

    void CircuralScroll()
    {
        // With no credits there is nothing to scroll.
        if (creditsObjects.Count == 0)
        {
            return;
        }
        // Once the first object sits more than step left of the screen edge, it moves one step
        // past the last object and rotates to the end of the list.
        if (Camera.mainCamera.WorldToScreenPoint(creditsObjects[0].transform.position).x + step < 0)
        {
            creditsObjects[0].transform.position = new Vector3(creditsObjects[creditsObjects.Count-1].transform.position.x + step, initialPoint.y, initialPoint.z);
            creditsObjects.Add(creditsObjects[0]);
            creditsObjects.RemoveAt(0);
        }
        else if (Camera.mainCamera.WorldToScreenPoint(creditsObjects[0].transform.position).x - step > 0 && Camera.mainCamera.WorldToScreenPoint(creditsObjects[creditsObjects.Count-1].transform.position).x - step > Screen.width)
        {
            // The opposite case fills a gap left of the first object with the last one, once that
            // one is a step past the right edge, keeping list order matching screen order.
            creditsObjects[creditsObjects.Count - 1].transform.position = new Vector3(creditsObjects[0].transform.position.x - step, initialPoint.y, initialPoint.z);
            creditsObjects.Insert(0, creditsObjects[creditsObjects.Count - 1]);
            creditsObjects.RemoveAt(creditsObjects.Count - 1);
        }
    }
}
