/*
 * Builds a fixed pool of particle objects for each EffectList entry in Awake, with each pool
 * placed under a container named after its type. EffectArray hands out pooled objects round-robin.
 * EffectSpawn moves the next pooled object to the given position and plays it. The Vector3
 * overload also stops it once its duration has elapsed. Pools never grow, so a pool of length n
 * reuses the object it handed out n calls earlier.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EffectSpawner : Singleton<EffectSpawner> {

	public Dictionary<EffectList, EffectArray> effectDic;
	public EffectData[] effects;

    void Awake () { 
		Initialize();
	}
	
	public void EffectSpawn(EffectList type, Vector2 pos) {
		// A type absent from effects throws KeyNotFoundException.
		GameObject effect=effectDic[type].GetObject();
		effect.transform.position=pos;
		effect.GetComponent<ParticleSystem>().Play();
	}

	public void EffectSpawn(EffectList type, Vector3 pos) {
		GameObject effect = effectDic[type].GetObject();
		effect.transform.position = pos;
		effect.GetComponent<ParticleSystem>().Play();
		StartCoroutine(pauseCoroutine(effect));
	}
	
	IEnumerator pauseCoroutine(GameObject go) {
		yield return new WaitForSeconds(go.GetComponent<ParticleSystem>().duration);
		go.GetComponent<ParticleSystem>().Stop();
    }
	
	void Initialize(){
		effectDic=new Dictionary<EffectList, EffectArray>();
		for(int i=0; i<effects.Length; i++){
			GameObject[] goArr=new GameObject[effects[i].length];
			GameObject container=new GameObject(effects[i].type.ToString());
			container.transform.parent=this.transform;
			for(int j=0; j<effects[i].length; j++){
				GameObject effect=Instantiate(effects[i].go) as GameObject;
				effect.name=j.ToString();
				effect.transform.parent=container.transform;
				goArr[j]=effect;
            }
			// A duplicate type in effects makes Add throw ArgumentException.
			effectDic.Add(effects[i].type, new EffectArray(goArr));
		}
	}
	
}

public class EffectArray{
	
	public GameObject[] array;
	public int index;
	
	public EffectArray(GameObject[] arr){
		this.array=arr;
		this.index=0;
    }
	
	public GameObject GetObject(){
		// Index is advanced before reading, so a pool of 3 returns elements 1, 2, 0, 1, and so on.
		index++;
		if(index==array.Length){
			index=0;
		}
		return array[index];
    }
	
	/// <summary>
	/// Reads the slot directly without moving index or checking bounds.
	/// </summary>
	public GameObject GetObject(int idx) {
		return array[idx];
    }
}
