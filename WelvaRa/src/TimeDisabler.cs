/*
 * Counts down from timer each time the object is enabled. Child particle emission stops for the
 * last two seconds, and then the whole object is deactivated. With timer 10, emission stops after
 * 8 seconds.
 */
using UnityEngine;

public class TimeDisabler : MonoBehaviour {
    public float timer = 10f;
	private float _timer;
	
	void OnEnable() {
		GameContext.InterfaceSoundManager.PlaySound("Honeymaking Machine");
		_timer = timer;
	}
	
    void Update() {
		_timer -= Time.deltaTime;
		if (_timer <= 2 && _timer > 0)  {
			foreach( ParticleEmitter em in gameObject.GetComponentsInChildren<ParticleEmitter>()) {
				em.emit = false;
			}
		}
        if (_timer <= 0) {
			foreach( ParticleEmitter em in gameObject.GetComponentsInChildren<ParticleEmitter>()) {
				// Emission is switched back on before deactivation so the emitters run again on
				// the next enable.
				em.emit = true;
			}
            gameObject.SetActiveRecursively(false);
			_timer = timer;
        }    
    }
}
