/*
 * A MonoBehaviour that survives scene loads and exposes a purchase event plus a natively linked
 * function; its enable and disable hooks are empty.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class StoreManager : MonoBehaviour {
    public delegate void FullGamePurchasedEventHandler();
    public event FullGamePurchasedEventHandler Purchased;

    [DllImport("__Internal")]
    private static extern void _showReachabilityAllert();

    public void Awake()
    {
        GameObject.DontDestroyOnLoad( this.gameObject );
    }

    private void OnEnable()
    {
    }

    private void OnDisable()
    {
    }
}
