/*
 * Stops the particle emitter after lifeTime seconds, then destroys the object once its particles
 * die out; subclasses override PerformAction.
 */
using UnityEngine;

public class Spawn : MonoBehaviour {
	public string key;
	public ParticleEmitter sparklesEmiter;
	public float lifeTime = 5f;
	
	// Use this for initialization
	public void Start () {
        // The string must match the method name exactly, or nothing is called.
        Invoke("DestrySpawn", lifeTime);
	}

    protected void DestrySpawn()
    {

        sparklesEmiter.emit = false;
        // Delaying by maxEnergy lets the particles already emitted finish their lifetime before
        // removal.
        Destroy(gameObject, sparklesEmiter.maxEnergy);
		
    }
    
    public virtual void PerformAction() {
    }

}
