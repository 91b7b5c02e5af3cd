/*
 * Plays the Animator's idle state at a hand-set normalized time that starts at start, rises a
 * quarter per second and drops back by end-start once past end; ticking console logs the values
 * once.
 */
using UnityEngine;

public class portal : MonoBehaviour {
    private Animator ctr;
    private float state;
    private float speed = 1f/4;
    public float start, end;
    public bool console;
    
    // Use this for initialization
    void Start () {
        ctr = GetComponent<Animator>();
        state = start;
    }
	
	// Update is called once per frame
	void Update () {
        state += Time.deltaTime*speed;
        ctr.Play("idle",0,state);
        
        if(state > end){
            state-= (end-start);
        }

        if(console == true){
            console = false;
            Debug.Log("speed:"+speed+", state:"+state);
        }
    }
}
