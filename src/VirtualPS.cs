/*
 * Plays visual and audio effects through static calls on one scene instance, which Awake stores
 * along with cached audio sources and child particle systems. The position-based effects move
 * their emitter to the point, play its clip through OneShotAudio on the Explosions queue at volume
 * 0.5, and emit one burst.
 */
using UnityEngine;

public class VirtualPS : MonoBehaviour {

	public Transform smallExplosionT;
	AudioSource smallExplosionAudioSource;
    ParticleEmitter[] _smallExplosionPEs;
    /// <summary>
    /// Small-explosion emitters are looked up on first use and cached, unlike the others, which are
    /// fetched in Awake.
    /// </summary>
    ParticleEmitter[] smallExplosionPEs{
        get{
            if(_smallExplosionPEs == null){
                _smallExplosionPEs = smallExplosionT.GetComponentsInChildren<ParticleEmitter>();
            }
            return _smallExplosionPEs;
        }
    }

    public Transform sparksT;
    AudioSource sparksAudioSource;
    public ParticleEmitter sparksPE;

	public ParticleSystem levelUpPS;
	ParticleSystem[] levelUpPSs;

	public ParticleSystem upgradePS;
	ParticleSystem[] upgradePSs;
	
	public GameObject promoteGO;

	static VirtualPS instance;
	void Awake () {
		instance = this;
		smallExplosionAudioSource = smallExplosionT.GetComponent<AudioSource>(); 
        sparksAudioSource = sparksT.GetComponent<AudioSource>(); 
		levelUpPSs = levelUpPS.GetComponentsInChildren<ParticleSystem>();
		upgradePSs = upgradePS.GetComponentsInChildren<ParticleSystem>();
	}
	
	public static void SmallExplosion(Vector3 pos){
		instance.smallExplosionT.position = pos;
		OneShotAudio.Play(instance.smallExplosionAudioSource.clip, pos, 0.5f, OneShotAudio.AudioQueue.Explosions);
		foreach(ParticleEmitter pe in instance.smallExplosionPEs){
			// One burst of maxEmission particles per emitter, truncated to an int.
			pe.Emit((int)pe.maxEmission);
		}
	}
	
    public static void Sparks(Vector3 pos){
        instance.sparksT.position = pos;
        OneShotAudio.Play(instance.sparksAudioSource.clip, pos, 0.5f, OneShotAudio.AudioQueue.Explosions);
        instance.sparksPE.Emit((int)instance.sparksPE.maxEmission);
    }

	public static void LevelUp(){
		foreach(ParticleSystem ps in instance.levelUpPSs){
			// Emits emissionRate particles at once from the root system and each child system,
			// truncated to an int.
			ps.Emit((int)ps.emissionRate);
		}
	}
	
	public static void Upgrade(){
		foreach(ParticleSystem ps in instance.upgradePSs){
			ps.Emit((int)ps.emissionRate);
		}
	}
	
	public static void Promote(){
		// Turning the object off and on again restarts its enable-time behaviour even when it was
		// already active.
		instance.promoteGO.SetActive(false);
		instance.promoteGO.SetActive(true);
	}
}
