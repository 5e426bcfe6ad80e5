/*
 * Shows the setup menu, where the player edits the grid width, height and item count as text, then
 * loads the game level.
 */
using UnityEngine;

public class Startup : MonoBehaviour {

	/// <summary>
	/// Kept as strings from the text fields; Genero parses them and raises each to at least 2.
	/// </summary>
	public static string Ws = "6";
	public static string Hs = "3";
	public static string Num = "8";
	bool open;
	// Use this for initialization
	void Start () {
		DontDestroyOnLoad(gameObject);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnGUI(){
		Ws = GUI.TextField(new Rect(10,140,20,20),Ws);
		Hs = GUI.TextField(new Rect(10,170,20,20),Hs);
		
		GUI.TextArea(new Rect(40,140,100,20),"Larghezza");
		GUI.TextArea(new Rect(40,170,100,20),"Altezza");
		
		Num = GUI.TextField(new Rect(10,200,20,20),Num);
		GUI.TextArea(new Rect(40,200,100,20),"N Oggetti");
		
		if(GUI.Button(new Rect(150,170,100,20),"Inzia")){
			go();
		}
		
	}
	
	public void go(){
		Application.LoadLevel(1);
	}
}
