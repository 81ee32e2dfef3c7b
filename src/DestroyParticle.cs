/*
 * Removes a particle effect object once destoryTime seconds have passed: looping is turned off on
 * its ParticleSystem and each child's, and after the longest of their durations the GameObject is
 * destroyed.
 */
using UnityEngine;
using System.Collections;

public class DestroyParticle : MonoBehaviour {
	
	public float destoryTime;
	
	ParticleSystem particleSystem;
	ParticleSystem[] particleChilds;
	
	float destoryTimer;
	
	float duration;
	
	
	// Use this for initialization
	void Start () {
		particleSystem = GetComponent<ParticleSystem>();
		// Also returns the root's own ParticleSystem, so the root is compared again in the loop.
		particleChilds = GetComponentsInChildren<ParticleSystem>();
		
		if(particleSystem.duration > duration) {
			duration = particleSystem.duration;
		}
		
		foreach(ParticleSystem childSys in particleChilds) {
			if(childSys.duration > duration) {
				duration = childSys.duration;
			}
		}
		
		destoryTimer = 0f;
	}
	
	// Update is called once per frame
	void Update () {
		destoryTimer += Time.deltaTime;
		if(destoryTimer > destoryTime) {
			StartCoroutine(DestroyThis());
		}
	}
	
	IEnumerator DestroyThis() {
		particleSystem.loop = false;
		
		foreach(ParticleSystem sys in particleChilds) {
			sys.loop = false;
		}
		
		yield return new WaitForSeconds(duration);
		
		Destroy(gameObject);
	}
}
