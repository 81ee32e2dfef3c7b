/*
 * Empty MonoBehaviour; its Start and Update bodies do nothing.
 */
using UnityEngine;

public class EffectObject : MonoBehaviour {

    void Start () {
		
	}
	
	void Update () {
		
	}

}
