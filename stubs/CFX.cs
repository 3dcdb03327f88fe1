// Stand-in for the Cartoon FX particle helpers (CFX_AutoDestructShuriken,
// CFX_AutoStopLoopedEffect): not the real scripts. Particles are not simulated, so a non-looping
// effect counts as alive for `lifetime` seconds (its particles' time) and a looping one until its
// loop is turned off.
using UnityEngine;

// Destroys its object once its ParticleSystem is no longer alive (checked every half second).
public class CFX_AutoDestructShuriken : MonoBehaviour
{
	public float lifetime = 1f;
	float age, nextCheck = 0.5f;

	void Update()
	{
		age += Time.deltaTime;
		if (age < nextCheck) return;
		nextCheck += 0.5f;
		ParticleSystem ps = GetComponent<ParticleSystem>();
		if (ps == null || (!ps.loop && age >= lifetime)) Destroy(gameObject);
	}
}

// Turns off the loop of its ParticleSystem after effectDuration seconds.
public class CFX_AutoStopLoopedEffect : MonoBehaviour
{
	public float effectDuration = 2.5f;
	float age;

	void Update()
	{
		age += Time.deltaTime;
		if (age < effectDuration) return;
		ParticleSystem ps = GetComponent<ParticleSystem>();
		if (ps != null) { ps.loop = false; ps.Stop(); }
		enabled = false;
	}
}
