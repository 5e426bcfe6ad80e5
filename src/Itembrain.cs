using UnityEngine;

public class Itembrain : MonoBehaviour {

	//blocchi proprietà
	GameObject Magfield;
	GameObject Heat;
	
	//materiale invisibile
	public static Material Realcolor;
	public static Material Invisibile;
	public Genero.Composto idealme;
	
	// Use this for initialization
	void Start () {
	
	}
	public void Coscienza(){
		foreach(Transform child in gameObject.transform){
			if(child.gameObject.name=="Magfield"){
				Magfield = child.gameObject;
			}
			if(child.gameObject.name=="Heat"){
				Heat = child.gameObject;
			}
			// This gives the field shell a random orientation.
			Magfield.transform.Rotate(Random.value*360,Random.value*360,Random.value*360);
		}
	}
	//rende trasparenti tutte le particolarità
	
	public void Invisibila(){
		GetComponent<ParticleRenderer>().material = Invisibile;
		Magfield.GetComponent<MeshRenderer>().material = Invisibile;
		Heat.GetComponent<MeshRenderer>().material = Invisibile;
		gameObject.GetComponent<MeshRenderer>().material = Invisibile;
	}
	
	public void Fresha(){
		// It hides everything, then reveals the one property for the current character: 0 shape
		// colour, 1 heat, 2 smell, 3 magnetic field.
		Invisibila();
		if(Gioco.Current==0){
			Revisibilia();
		}
		if(Gioco.Current==1){
			Retemperatura();
		}
		if(Gioco.Current==2){
			Reparticella();
		}
		if(Gioco.Current==3){
			Remagnetizza();
		}
	}
	
	public void Reparticella(){
		GetComponent<ParticleRenderer>().material = Genero.Smell[idealme.smell];	
	}
	
	public void Revisibilia(){
		GetComponent<MeshRenderer>().material = Realcolor;	
	}
	
	public void Remagnetizza(){
		Magfield.GetComponent<MeshRenderer>().material = Genero.Tesla[idealme.tesla];
	}
	
	public void Retemperatura(){
		Heat.GetComponent<MeshRenderer>().material =  Genero.Termo[idealme.termo];
	}
	
	public bool sonochiave(){
		return Genero.Key == this;
	}
	
	public bool sonoporta(){
		return Genero.Hole == this;
	}
	
	void OnTriggerEnter(Collider collision){
		//se non sei chiave non fare nulla
		if(Genero.Key!=this){return;}
		//se il collidente non è un oggetto non fare nulla
		if(collision.gameObject.name != "Item"){return;}
		//se il collidente è la porta
		if(Genero.Hole == collision.gameObject.GetComponent<Itembrain>()){
			Gioco.win=1;
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
