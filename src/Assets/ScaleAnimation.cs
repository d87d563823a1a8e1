/*
 * Starts an endless ping-pong punch of the object's x and y scale by 0.9 over 2 seconds.
 */
using UnityEngine;

public class ScaleAnimation : MonoBehaviour {

	public ScaleAnimation () {
       
	}


	void  Start () {
		iTween.PunchScale (gameObject, iTween.Hash("x",0.9,"time",2,"y",0.9,"looptype","pingpong"));
	}
 	
	void  Update () {
	
	}
}
