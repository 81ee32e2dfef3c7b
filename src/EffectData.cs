using UnityEngine;

/// <summary>
/// One EffectSpawner pool: the effect kind, its prefab and how many copies to keep.
/// </summary>
[System.Serializable]
public class EffectData
{
	public EffectList type;
	public GameObject go;
	public int length;
}
