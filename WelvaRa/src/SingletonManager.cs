/*
 * Ensures that one instance of each shared manager exists and is registered in GameContext's
 * static slots. On Awake it checks every slot and, only where it is still null, instantiates the
 * assigned prefab and stores the component taken from the clone's root object. Slots already
 * filled, for example by an earlier scene, are left alone, so a prefab is cloned again only while
 * its slot stays null.
 */
using UnityEngine;

public class SingletonManager : MonoBehaviour
{
    public void Awake()
    {
        if (GameContext.PopupManager == null)
        {
            // Instantiate runs the clone's Awake before it returns. GetComponent yields null if
            // the prefab root lacks the component, which leaves the slot null and eligible again
            // next time.
            GameObject tmpGo = (GameObject)Instantiate(popupManager);
            GameContext.PopupManager = tmpGo.GetComponent<PopupManager>();
        }
        if (GameContext.CutScene == null)
        {
            GameObject tmpGo = (GameObject)Instantiate(cutScenePlayer);
            GameContext.CutScene = tmpGo.GetComponent<CutScene>();
        }
        if (GameContext.MessageManager == null)
        {
            GameObject tmpGo = (GameObject)Instantiate(msgManager);
            GameContext.MessageManager = tmpGo.GetComponent<MessageManager>();
        }
        if (GameContext.MiniGamesManager == null)
        {
            GameObject tmpGo = (GameObject)Instantiate(miniGamesManager);
            GameContext.MiniGamesManager = tmpGo.GetComponent<MiniGamesManager>();
        }

        if (GameContext.MusicManager == null)
        {
            GameObject tmpGo = (GameObject)Instantiate(musicManager);
            GameContext.MusicManager = tmpGo.GetComponent<MusicManager>();
        }

        if (GameContext.Saver == null)
        {
            GameObject tmpGo = (GameObject)Instantiate(saver);
            GameContext.Saver = tmpGo.GetComponent<Saver>();
        }

        if (GameContext.FadeToBlack == null)
        {
            GameObject tmpGo = (GameObject)Instantiate(fadeToBlack);
            GameContext.FadeToBlack = tmpGo.GetComponent<FadeToBlack>();
        }

		if (GameContext.StoreManager == null )
        {
			GameObject tmpGo = (GameObject)Instantiate(storeManager);
			GameContext.StoreManager = tmpGo.GetComponent<StoreManager>();
        }

        if ( GameContext.BannersManager == null )
        {
            GameObject tmpGO = (GameObject)Instantiate(bannersManager);
            GameContext.BannersManager = tmpGO.GetComponent<BannersManager>();
        }
    }

    #region Fields

    /// <summary>
    /// Prefabs assigned in the Inspector; each must carry the matching component on its root
    /// object.
    /// </summary>
    public GameObject popupManager;
    public GameObject cutScenePlayer;
    public GameObject msgManager;
    public GameObject miniGamesManager;
    public GameObject musicManager;
    public GameObject saver;
    public GameObject fadeToBlack;
    public GameObject storeManager;
    public GameObject bannersManager;
    #endregion
}
