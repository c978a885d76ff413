using UnityEngine;

/// <summary>
/// Component with empty Start and Update; it carries no behaviour.
/// </summary>
public class UIPopBaseWindowTest : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
