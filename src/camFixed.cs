using UnityEngine;

[System.Serializable]
public class camFixed : MonoBehaviour {
	
	public Vector3 transformCam ;
	
	// Use this for initialization
	public void Start () {
		
		// Stores the starting position once; Update then pins the main camera there every frame.
		transformCam = transform.position;
	
	}
	
	// Update is called once per frame
	public void Update () {
		// Overrides any other movement of the main camera each frame, whichever object this is on.
		Camera.main.transform.position = transformCam;
	
	}
	
	
}
