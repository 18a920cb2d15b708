/*
 * Reads the current scene's location XML and turns it into a display name, music, a starting
 * camera position, enter events and treasure categories. LoadLocationXml caches the XML per loaded
 * level, and the single LocationProcessor re-parses it at the start of each operation.
 * TreasureCategories reflects spawn categories only after LoadTreasureCategories has run. It
 * re-checks spawn conditions on every read.
 */
using System.Linq;
using System.Collections.Generic;
using WelvaRa.Engine.Xml.Processors;
using UnityEngine;
using WelvaRa.Engine.Xml.Entities.Locations;

public class LocationsManager : ManagerBase
{
    /// <summary>
    /// The level name the cached XML belongs to; it is compared with Application.loadedLevelName to
    /// decide whether to reload.
    /// </summary>
    private string lastLocationName = "NONE";
    /// <summary>
    /// An empty cache also forces a reload, so a location without XML is requested again on every
    /// call.
    /// </summary>
    private string locationXml = string.Empty;
    private readonly LocationProcessor locationProcessor;

    private TreasureCategory[] treasureCategories;

    /// <summary>
    /// Stays null until LoadTreasureCategories finds categories; while it is null,
    /// CheckSpawnCategoryCondition yields an empty array.
    /// </summary>
    private List<SpawnCategory> spawnCategories; 

    public LocationsManager()
    {
        locationProcessor = new LocationProcessor(statments, logger);
    }

    public string PreviousLocationId
    {
        get { return LevelLoader.PreviousLocationId; }
    }

    public string CurrentLocationId
    {
        get { return Application.loadedLevelName; }
    }

    public string CurrentLocationName
    {
        get {
            string xml = LoadLocationXml();
            if (!string.IsNullOrEmpty(xml))
            {
                locationProcessor.ParseDocument(xml);
                var location = locationProcessor.GetLocation();
                // An empty DisplayName falls back to the location's Name; with no XML at all, the
                // scene name is used.
                if (location.DisplayName != string.Empty)
                {
                    return location.DisplayName;
                }
                return location.Name;
            }
            return Application.loadedLevelName;
        }
    }

    public string CurrentMusicName
    {
        get {  
            string xml = LoadLocationXml();
            if (!string.IsNullOrEmpty(xml))
            {
                locationProcessor.ParseDocument(xml);
                return locationProcessor.GetLocation().Music;
            }
            return string.Empty;
        }
    }

    public TreasureCategory[] TreasureCategories
    {
        get
        {
            CheckSpawnCategoryCondition();
            return treasureCategories;
        }
    }

    /// <summary>
    /// Runs only when a previous location is known. Finds the first exit leading back to it and
    /// moves the camera's x to that exit's collider, clamped to the scene limits (x = left, y =
    /// right). With limits (-5, 12) and an exit at 15, the camera goes to 12. If the limits are
    /// inverted, the camera stays put.
    /// </summary>
    public void SetInitialCameraPosition()
    {
        string xml = LoadLocationXml();
        if (!string.IsNullOrEmpty(xml) && !string.IsNullOrEmpty(PreviousLocationId))
        {
            locationProcessor.ParseDocument(xml);
            var exits = locationProcessor.GetExits();
            if (exits != null && exits.Count > 0)
            {
                ExitItem exit = exits.Where(item => item.LocationName == PreviousLocationId).FirstOrDefault(); 
                
                if (exit != null)
                {
                    var go = SpritesUtils.GetColliderByName(exit.Name);
                    if (go == null)
                    {
                        return;
                    }
                    float position = go.transform.position.x;
                    var borders = Camera.mainCamera.gameObject.GetComponent<CameraBorders>().GetSceneLimits();

                    if (position <= borders.x)
                    {
                        position = borders.x;
                    }
                    if (position >= borders.y)
                    {
                        position = borders.y;
                    }

                    // The clamped value is discarded here, so the camera does not move.
                    if (borders.y < borders.x)
                    {
                        return;
                    }
                    Vector3 cameraPos = Camera.mainCamera.transform.position;
                    cameraPos.x = position;

                    Camera.mainCamera.transform.position = cameraPos;
                }

            }
        }
    }

    /// <summary>
    /// Restores only the camera's x from PlayerPrefsManager.CameraPosition, with no clamping; y and
    /// z keep their values.
    /// </summary>
    public void SetCameraPosition()
    {
        Vector3 position = Camera.mainCamera.transform.position;
        position.x = PlayerPrefsManager.CameraPosition;
        Camera.mainCamera.transform.position = position;
    }

    public void TriggerLocationEvents()
    {
        string xml = LoadLocationXml();
        if (xml != string.Empty)
        {
            locationProcessor.ParseDocument(xml);
            locationProcessor.TriggerEnterEvents();
        }
        // Quests are updated even when the location has no XML.
        GameContext.Player.Quests.UpdateQuests();
    }

    /// <summary>
    /// With empty XML, spawnCategories and treasureCategories both keep their earlier values.
    /// </summary>
    public void LoadTreasureCategories()
    {
        string xml = LoadLocationXml();
        if (xml != string.Empty)
        {
            locationProcessor.ParseDocument(xml);
            spawnCategories = locationProcessor.GetSpawnCategories();
            if (spawnCategories != null)
            {
                CheckSpawnCategoryCondition();
            }
            else
            {
                treasureCategories = new TreasureCategory[] {};
            }
        }
    }

    /// <summary>
    /// Keeps the spawn categories whose condition holds, in order, and maps each by name through
    /// the treasures catalog; spawn A (true), B (false), C (true) gives [A, C].
    /// </summary>
    private void CheckSpawnCategoryCondition()
    {
        if (spawnCategories == null)
        {
            treasureCategories = new TreasureCategory[] {};
            return;
        }
        var categories = spawnCategories.Where(c => c.CheckCondition()).ToArray();
        treasureCategories = new TreasureCategory[categories.Length];
        for (int i = 0; i < categories.Length; i++)
        {
            treasureCategories[i] = Chest.TreasuresCatalog.GetCategoryByName(categories[i].Name);
        }
    }

    /// <summary>
    /// Reloads when the scene has changed since the last load or when the cache is empty; otherwise
    /// returns the cached string.
    /// </summary>
    private string LoadLocationXml()
    {
        if (lastLocationName != Application.loadedLevelName || string.IsNullOrEmpty(locationXml))
        {
            lastLocationName = Application.loadedLevelName;
            locationXml = ResourceManager.LoadCurrentLocationXml();
        }
        return locationXml;
    }
}
