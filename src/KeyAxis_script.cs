/*
 * Forwards a click on this object to the linked key's click handler.
 */
using UnityEngine;

public class KeyAxis_script : MonoBehaviour {

	public Key_script Key_obj;


	void Start () {
		
	}
	
	void Update () {
	
	}

	[System.Obsolete]
	void OnMouseDown(){
		Key_obj.OnMouseDown ();
	}


}
