/*
 * Moves the character the player is controlling and lets the Trex pick up and drop items. Each
 * character reads input only while its name matches Animals at Gioco.Current. At start the Trex
 * finds its Frame and Prensile children and uses the Sensore on Prensile to know which item is
 * within reach.
 */
using UnityEngine;

public class Character : MonoBehaviour {
		
	//variabili di stato
	public static string[] Animals = new string[4];
	private string nome;
	private GameObject Frame;
	private GameObject Prensile;
	private GameObject Attracco;
	private Sensore sensor;
	// Use this for initialization
	void Start () {
		Animals = "Trex Snake Dog Shark".Split(' ');
		nome = gameObject.name;
		if(nome=="Trex"){
			foreach(Transform child in gameObject.transform){
				if(child.gameObject.name=="Frame"){
					Frame=child.gameObject;
				}
				if(child.gameObject.name=="Prensile"){
					Prensile=child.gameObject;
				}
			}
			sensor=Prensile.GetComponent<Sensore>();
		}
	}
	
	// Update is called once per frame
	private float rotation;
	private float avanzo;
	void Update () {
		if(Animals[Gioco.Current]!=nome){return;}
		rotation = Input.GetAxis ("Horizontal") * 2;
		avanzo = Input.GetAxis ("Vertical") * 0.3f;
		gameObject.transform.Rotate(0,rotation,0);
		gameObject.transform.Translate(0,0,-avanzo);
		if(nome != "Trex"){return;}
		// Space is a toggle: it parents the item in reach under Frame so that it moves with the
		// Trex, or it releases the item already held.
		if(Input.GetKeyDown(KeyCode.Space)){
			if(Attracco==null&&sensor.collidora!=null){
				Attracco=sensor.collidora;
				Attracco.transform.parent=Frame.transform;
			}
			else if(Attracco!=null){
				Attracco.transform.parent=null;
				Attracco=null;
			}
		}
	}
}
