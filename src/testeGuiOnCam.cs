using UnityEngine;

[System.Serializable]
public class testeGuiOnCam : MonoBehaviour {
	public GUIStyle guiStyle;
	
	// Use this for initialization
	public void Start () {
	}
	
	// Update is called once per frame
	public void Update () {
	}
	
	public void OnGUI() {
		// Fixed pixel rect, so it does not scale with screen size.
		GUI.Label( new Rect( 30, 40, 200, 40 ), "Qualquer texto", guiStyle );
	}
}
