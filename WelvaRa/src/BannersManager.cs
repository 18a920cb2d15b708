using UnityEngine;

/// <summary>
/// Stands for the ad banners, which are not rebuilt here: SingletonManager creates it once and it
/// is kept across scene loads; nothing calls a member.
/// </summary>
public class BannersManager : MonoBehaviour
{
	public void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}
}
