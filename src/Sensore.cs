using UnityEngine;

public class Sensore : MonoBehaviour {

	public GameObject collidora;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnTriggerEnter(Collider collision){
		if(collision.gameObject.name != "Item"){return;}
		// This keeps only the latest item entered. Any item leaving clears it, even if another is
		// still inside.
		collidora = collision.gameObject;
	}
	
	void OnTriggerStay(Collider collision){
		
	}
	
	void OnTriggerExit(Collider collision){
		if(collision.gameObject.name != "Item"){return;}
		collidora = null;
	}
}
