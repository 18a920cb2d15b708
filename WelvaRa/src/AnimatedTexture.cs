using UnityEngine;

/// <summary>
/// A spinning reel over one column: while it spins its renderer shows the frames in turn, and when
/// it stops it is hidden so the column's tiles show.
/// </summary>
public class AnimatedTexture : MonoBehaviour 
{
	public Texture[] frames;
	public float framesPerSecond = 20;
	
	private Renderer _renderer;
	private bool isSpinning;
	
	private void Awake () 
	{
		_renderer = renderer;
		_renderer.enabled = false;
	}
	
	public void StartSpin()
	{
		isSpinning = true;
		_renderer.enabled = true;
	}
	
	public void StopSpin()
	{
		isSpinning = false;
		_renderer.enabled = false;
	}
	
	private void Update () 
	{
		if(isSpinning)
			_renderer.material.mainTexture = frames[(int)(Time.time*framesPerSecond)%frames.Length];
	}
}
