/*
 * Sets the target frame rate at start, and each frame records the frame time, its lowest and
 * highest values so far, and the FPS it implies. When check is ticked it logs, once, which of the
 * eight neighbours of cell x, y match that cell's colour, using the same +2 row offset and lane
 * bounds as _MTileBuilder.
 */
using UnityEngine;

public class tileChecker : MonoBehaviour {
	public Texture2D tiles;
	public int x,y;
	public bool check;
	public int targetFps = 60;
	public float FPS;
	
	/// <summary>
	/// minDeltaTime starts at 10 seconds so the first real frame replaces it; maxDeltaTime starts
	/// at 0.
	/// </summary>
	public float deltaTime, minDeltaTime = 10, maxDeltaTime;

	// Use this for initialization
	void Start () {
		Application.targetFrameRate = targetFps;
	}
	
	// Update is called once per frame
	void Update () {
		deltaTime = Time.deltaTime;
		if(maxDeltaTime < Time.deltaTime){
			maxDeltaTime = Time.deltaTime;
		}
		if(minDeltaTime > Time.deltaTime){
			minDeltaTime = Time.deltaTime;
		}
		// A 0.02 s frame gives 50 FPS.
		FPS = (1 / Time.deltaTime);
		if(check){
			Color myColor = tiles.GetPixel(x,y+2);
			bool[] tile = new bool[8];
			
			if(myColor == tiles.GetPixel(x-1,y+3) && x > 0){                    
				tile[0] = true;
			}

			if(myColor == tiles.GetPixel(x,y+3)){
				tile[1] = true;
			}

			if(myColor == tiles.GetPixel(x+1,y+3) && x < 4){
				tile[2] = true;
			}

			if(myColor == tiles.GetPixel(x-1,y+2) && x > 0){
				tile[3] = true;
			}

			if(myColor == tiles.GetPixel(x+1,y+2) && x < 4){
				tile[4] = true;
			}

			if(myColor == tiles.GetPixel(x-1,y+1) && x > 0){
				tile[5] = true;
			}

			if(myColor == tiles.GetPixel(x,y+1)){
				tile[6] = true;
			}

			if(myColor == tiles.GetPixel(x+1,y+1) && x < 4){
				tile[7] = true;
			}

			Debug.Log(" 1 Is: " + tile[0] + " 2 Is: " + tile[1] + " 3 Is: " + tile[2] + " 4 Is: " + tile[3] + " 5 Is: " + tile[4] + " 6 Is: " + tile[5] + " 7 Is: " + tile[6] + " 8 Is: " + tile[7]);

			check = false;
		}
	}
}
