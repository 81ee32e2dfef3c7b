using UnityEngine;

/// <summary>
/// Holds no state or logic; Start does nothing.
/// </summary>
public class DoorKeeper : Singleton<DoorKeeper> {

	// Use this for initialization
	void Start () {
		
	}
	
}
