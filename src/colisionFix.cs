using UnityEngine;

/// <summary>
/// Switches the collider between two fixed shapes, depending on whether the last frame took more
/// than 0.03 s (about 33 fps).
/// </summary>
public class colisionFix : MonoBehaviour {
	private BoxCollider bxCld;

	// Use this for initialization
	void Start () {
		bxCld = GetComponent<BoxCollider>();
	}
	
	// Update is called once per frame
	void Update () {
		if(Time.deltaTime > 0.03f){
			bxCld.center = new Vector3(0,0,-0.125f);
			bxCld.size = new Vector3(0,0,0.25f);
		}else{
			bxCld.center = new Vector3(0,0,-0.25f);
			bxCld.size = Vector3.zero;
		}
	}
}
