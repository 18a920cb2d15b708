using UnityEngine;
using System.Collections;

public class ParticlePrewarming : MonoBehaviour {
	
	// Total simulation time
	public float timeToSimulate = 10.0f;
	
	// Time delta
	public float time_delta = 5.0f;
	
	private float steps;
	
	void Awake () {
		
		this.steps = (timeToSimulate / time_delta);
	
	}
	
	IEnumerator Start () {
		
		// One step per frame. The float bound rounds up, so 10 / 4 = 2.5 runs 3 steps.
		for (int i = 0; i < steps; i++) {
			
			// Simulating so many seconds
			this.particleEmitter.Simulate(time_delta);
			
			yield return 0;
		
		}
	
	}
	
}
