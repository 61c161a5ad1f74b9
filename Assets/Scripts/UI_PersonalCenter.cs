using UnityEngine;

/// <summary>
/// Empty component; Start contains no code.
/// </summary>
public class UI_PersonalCenter : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}


}
