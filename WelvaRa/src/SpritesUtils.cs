/*
 * Finds sprite objects in the scene by naming convention and switches them on or off. Display
 * images are children of the root "Sprites" whose names start with "DisplayImage <name>".
 * Colliders are children of "Sprites/Colliders" whose names start with "Collider <name>".
 * SetDisplayImageVisible activates an image with all its children, then gives the matching
 * collider the same state, so it returns true only when both are found. A failed lookup logs an
 * error and returns false or null; it does not throw.
 */
using UnityEngine;
public class SpritesUtils
{
    #region fields

    private const string SPRITE_ROOT = "Sprites";
    /// <summary>
    /// Evaluates to "Colliders"; a const may refer to one declared later.
    /// </summary>
    private const string COLLIDERS_ROOT = COLLIDER_PREFIX + "s";
    private const string COLLIDER_PREFIX = "Collider";
    private const string DISPLAYIMAGE_PREFIX = "DisplayImage";

    #endregion

    #region methods
    public static bool SetDisplayImageVisible(string name, bool visible)
    {
        GameObject image = GetDisplayImageByName(name);

        if (image != null)
        {
            image.SetActiveRecursively(visible);
            return SetEnableCollider(name, visible);
        }
        else
        {
            Debug.LogError(string.Format("Cant find display image with name: '{0}'.", name));

            return false;
        }
    }

    public static bool SetEnableCollider(string name, bool active)
    {
        GameObject collider = GetColliderByName(name);

        if (collider != null)
        {
            collider.active = active;
            return true;
        }
        else
        {
            Debug.LogError(string.Format("Cant find object with name: '{0}'.", name));

            return false;
        }
    }

    public static GameObject GetColliderByName(string name)
    {
        return FindByName(string.Format("{0}/{1}", SPRITE_ROOT, COLLIDERS_ROOT), COLLIDER_PREFIX, name);
    }

    public static GameObject GetDisplayImageByName(string name)
    {
        return FindByName(SPRITE_ROOT, DISPLAYIMAGE_PREFIX, name);
    }

    public static string GetObjectId(string objectName)
    {
        // Cuts the name at the character before the first '(' and strips "Collider ", so "Collider
        // Rock (1)" becomes "Rock"; the name must contain '(' at index 1 or later.
        return objectName.Remove(objectName.IndexOf('(') - 1).Replace("Collider ", string.Empty);
    }

    private static GameObject FindByName(string root, string prefix, string name)
    {
        GameObject rootGameObject = GameObject.Find(root);

        if (rootGameObject == null)
        {
            Debug.LogError(string.Format("Can't find root game object with name {0}", root));

            return null;
        }

        string gameObjectToFindName = string.Format("{0} {1}", prefix, name);

        if (DebugEngine.ShowCommonLogs)
        {
            Debug.Log(string.Format("Looking for game object {0} in the game object {1}", gameObjectToFindName, rootGameObject.name));
        }

        for (int i = 0; i < rootGameObject.transform.childCount; ++i)
        {
            // This is a prefix match, so "DisplayImage Door" also matches "DisplayImage Door2";
            // the first child in order wins.
            if (rootGameObject.transform.GetChild(i).name.StartsWith(gameObjectToFindName))
            {
                return rootGameObject.transform.GetChild(i).gameObject;
            }
        }

        return null;
    }

    #endregion
}
