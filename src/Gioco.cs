/*
 * Runs the play session on top of the generated labyrinth. It switches the active character and
 * camera, and draws the mission, controls and victory windows. Start calls the base generation
 * first so that Key and Hole exist before the mission text describes them.
 */
using UnityEngine;

public class Gioco : Genero {

	string[] forme = new string[]{"cubica","cilindrica","sferica"};
	string[] termo = new string[]{"freddo","tiepido","caldo","incandescente"};
	string[] odor = new string[]{"limone","violetta","foglia","arancia","rosa"};
	string[] tesla = new string[]{"privo di campo magnetico","con un debole campo magnetico","con un modesto campo magnetico","con un intenso campo magnetico"};
	
	Camera[] Camere = new Camera[4];
	public static int Current;
	
	string Mission;
	public static int win;
	bool open;
	bool comand;

	void Start () {
		start();
		Camere[0] = GameObject.Find("TrexCamera").camera;
		Camere[1] = GameObject.Find("SnakeCamera").camera;
		Camere[2] = GameObject.Find("DogCamera").camera;
		Camere[3] = GameObject.Find("SharkCamera").camera;
		
		Mission = "La tua missione consiste nel raccogliere un oggetto ";
		Mission+=descrivi(Genero.Key.idealme);
		Mission +=" e collocarlo accanto ad un oggetto ";
		Mission+=descrivi(Genero.Hole.idealme);
		Mission+=".";
		
		Refresha();
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetKeyDown(KeyCode.Z)){
			// Z cycles Current through 0 to 3 in camera order, which matches the order of
			// Character.Animals.
			Current=(Current+1)%Camere.Length;
			Refresha();			
		}
	}
	
	/// <summary>
	/// Enables only the current camera and asks every item to repaint itself for the current
	/// character's sense.
	/// </summary>
	void Refresha(){
		//camere
		for(int i=0;i<Camere.Length;i++){
			if(Current==i){
				Camere[i].enabled=true;
			}
			else{
				Camere[i].enabled=false;
			}
		}
		foreach(GameObject obj in parcoggetti){
			obj.GetComponent<Itembrain>().Fresha();
		}
	}

	void OnGUI(){
		GUI.TextArea(new Rect(20,10,100,30),Character.Animals[Current]);
		//IL TASTO
		if(GUI.Button(new Rect(100,0,100,20),"Obiettivi")){
			open=true;
		}
		if(GUI.Button(new Rect(200,0,100,20),"Comandi")){
			comand=true;
		}
		
		//LA WINDOW
		Rect finestra = new Rect(Screen.width/2-150,Screen.height/2-150,350,250);
		if(open){
		  finestra = GUI.Window(0,finestra,winmission,"- Obiettivi di missione -");
		}
		if(comand){
		  finestra = GUI.Window(0,finestra,wincomand,"- Obiettivi di missione -");
		}
		//GOTWIN
		if(win==1){
			finestra = GUI.Window(0,finestra,wingame,"- Fine missione -");
		}
	}

	public void winmission (int winid){
	    if(GUI.Button(new Rect(10,10,60,25),"Chiudi")){
			open=false;
		}
		GUI.TextArea(new Rect(10,40,330,190),Mission);
	}	
	
	public void wincomand (int winid){
	    if(GUI.Button(new Rect(10,10,60,25),"Chiudi")){
			comand=false;
		}
		string Dec = string.Empty;
		Dec+="<- : ruota sinistra\n";
		Dec+="-> : ruota destra\n";
		Dec+=" ^ : avanza\n";
		Dec+="\\/ : arretra\n";
		Dec+="Barra : raccoglie oggetto (trex)\n";
		Dec+=" Z : ruota personaggio";
		GUI.TextArea(new Rect(10,40,330,190),Dec);
	}	
	
	public void wingame (int winid){
		GUI.TextArea(new Rect(10,40,330,190),"HAI VINTO! YEEE!!!");
	}
	
	/// <summary>
	/// Builds the Italian description of a property set; smell index 5 has no entry in odor, so it
	/// is described as odourless instead.
	/// </summary>
	private string descrivi(Composto comp){
		string c = "di forma "+forme[comp.mesh]
				   +", "+termo[comp.termo];
		if(comp.smell==5){
			c+=", inodore";
		}
		else{
			c+=", che profuma di "+odor[comp.smell];
		}
		c+=", "+tesla[comp.tesla];
		return c;
	}
}
