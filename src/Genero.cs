/*
 * Builds a random grid labyrinth and fills it with items and the four characters. Start reads the
 * grid size and item count from Startup when the Startupper object exists. It then calls
 * Makelabyrinth, which sets the wall arrays and marks the largest connected region in pongo. Next
 * it loads the material tables and draws property combinations for the items. Items and characters
 * are placed in random cells of that region. The static tables, Key and Hole are shared with
 * Itembrain and Gioco.
 */
using UnityEngine;
using System.Collections.Generic;

public class Genero : MonoBehaviour {

	protected int W = 6;
	protected int H = 3;
	protected int N = 8;
	
	/// <summary>
	/// One item's property set; mesh, termo, smell and tesla index Shapes, Termo, Smell and Tesla
	/// respectively.
	/// </summary>
	public struct Composto{
		public int mesh;
		public int termo;
		public int smell;
		public int tesla;
		
		public Composto(int a, int b, int c, int d){
			mesh = a;
			termo = b;
			smell = c;
			tesla = d;
		}
	}

	public static Mesh[] Shapes = new Mesh[3];
	public static Material[] Termo = new Material[4];
	public static Material[] Smell = new Material[6];
	public static Material[] Tesla = new Material[4];
	List<Composto> composti = new List<Composto>();
	List<Composto> scelti = new List<Composto>();
	
	int[,] gradiente;
	/// <summary>
	/// paratieH[i,j] is the wall on the low-z edge of cell (i,j), sized H+1 so that row H holds the
	/// far border; paratieV works the same way along x with W+1 columns.
	/// </summary>
	bool[,] paratieH;
	bool[,] paratieV;
	protected List<GameObject> parcoggetti = new List<GameObject>();
	protected GameObject Pavimento; 
	protected Material Pavimate; 
	protected List<GameObject> Muri = new List<GameObject>();
	protected Material Muromate; 
	

	public static Itembrain Key;
	public static Itembrain Hole;
	/// <summary>
	/// raggiungo holds each cell's region label, where 0 means not yet visited; pongo marks the
	/// cells where items and characters may be placed.
	/// </summary>
	int[,] raggiungo;
	bool[,] pongo;
	/// <summary>
	/// Side length of one grid cell in world units.
	/// </summary>
	float sc = 10;
	public int index = 1;
	
	public void start(){
		Start();
	}
	// Use this for initialization
	void Start () {
		//definito grid
		GameObject starter = GameObject.Find("Startupper");
		if(starter!=null){

			// TryParse writes 0 on failure, and the clamps below then raise that to 2.
			int.TryParse(Startup.Ws, out W);
			int.TryParse(Startup.Hs, out H);
			int.TryParse(Startup.Num, out N);
			
			Destroy(starter);
			
			if(W<2){W=2;}
			if(H<2){H=2;}
			if(N<2){N=2;}
			
		}
		Makelabyrinth();
		string[] nomi;
		//carica modificatori
		nomi = "Freddo Tiepido Caldo Incandescente".Split(' ');
		for(int i=0;i<nomi.Length;i++){
			Termo[i] = Resources.Load("Termo/"+ nomi[i]) as Material;
		}
		nomi = "Limone Violetta Foglia Arancia Rosa Inodore".Split(' ');
		for(int i=0;i<nomi.Length;i++){
			Smell[i] = Resources.Load("Smell/"+ nomi[i]) as Material;
		}
		nomi = "0 33 67 100".Split(' ');
		for(int i=0;i<nomi.Length;i++){
			Tesla[i] = Resources.Load("Tesla/"+ nomi[i]) as Material;
		}
		//trucco strano
		GameObject primitiva =GameObject.CreatePrimitive(PrimitiveType.Cube);
		Shapes[0]=primitiva.GetComponent<MeshFilter>().mesh;
		Destroy(primitiva);
		primitiva =GameObject.CreatePrimitive(PrimitiveType.Cylinder);
		Shapes[1]=primitiva.GetComponent<MeshFilter>().mesh;
		Destroy(primitiva);
		primitiva =GameObject.CreatePrimitive(PrimitiveType.Sphere);
		Shapes[2]=primitiva.GetComponent<MeshFilter>().mesh;
		Destroy(primitiva);
		
		//crea lista di elementi
		for(int k=0;k<Shapes.Length;k++){
			//metodo strano bruto
			for(int i=0;i<Termo.Length;i++){
				for(int j=0;j<Smell.Length;j++){
					for(int l =0;l<Tesla.Length;l++){
						composti.Add(new Composto(k,i,j,l));
					}
				}
			}
		}
		//estrai N oggetti per scegliere
		for(int i=0;i<N;i++){
			// A repeated draw is skipped rather than redrawn, so scelti can end up with fewer than
			// N entries.
			int V = Mathf.FloorToInt(Random.value*composti.Count);
			if(!scelti.Contains(composti[V])){
				scelti.Add(composti[V]);
			}
		}
		//crea all object composto
		Itembrain.Invisibile = Resources.Load("Invisibilo") as Material;
		Itembrain.Realcolor = Resources.Load("Blando") as Material;
		
		GameObject oggetto = (GameObject)Resources.Load("Item");
		
		foreach(Composto comp in scelti){
			GameObject Instance = Instantiate(oggetto) as GameObject;
			Instance.name="Item";
			
			Itembrain brainy = Instance.GetComponent<Itembrain>();
			brainy.idealme = comp;
			brainy.Coscienza();
					
			// Random cells are retried until one lies in the largest connected region.
			int I = Mathf.FloorToInt(Random.value * W);
			int J = Mathf.FloorToInt(Random.value * H);
			while(!pongo[I,J]){
				I = Mathf.FloorToInt(Random.value * W);
				J = Mathf.FloorToInt(Random.value * H);
			}
			// Centre of cell (I,J) plus jitter of up to 0.4 cell each way; with sc = 10 and I = 2,
			// x falls between 21 and 29.
			Instance.transform.position = new Vector3((I+0.5F)*sc+(Random.value-0.5F)*sc*0.8F,1, (J+0.5F)*sc+(Random.value-0.5F)*sc*0.8F);
			Instance.GetComponent<MeshFilter>().mesh=Shapes[comp.mesh];
			parcoggetti.Add(Instance);
		}
		// The first two created items become the object to fetch (Key) and the object to bring it
		// to (Hole).
		Key = parcoggetti[0].GetComponent<Itembrain>();
		Hole = parcoggetti[1].GetComponent<Itembrain>();

		//crea i robot
		foreach(string animal in "Trex Snake Dog Shark".Split(' ')){
			GameObject Instance = Instantiate(Resources.Load(animal)as GameObject) as GameObject;
			Instance.name= animal;
			
			int I = Mathf.FloorToInt(Random.value * W);
			int J = Mathf.FloorToInt(Random.value * H);
			while(!pongo[I,J]){
				I = Mathf.FloorToInt(Random.value * W);
				J = Mathf.FloorToInt(Random.value * H);
			}
			Instance.transform.position = new Vector3((I+0.5F)*sc+(Random.value-0.5F)*sc*0.8F,0, (J+0.5F)*sc+(Random.value-0.5F)*sc*0.8F);
		}
		
		//colora i muri
		Pavimate = Resources.Load("Pavimento") as Material;
		Muromate = Resources.Load("Muri") as Material;
		foreach(GameObject mur in Muri){
			mur.GetComponent<MeshRenderer>().material =  Muromate;
		}
		Pavimento.GetComponent<MeshRenderer>().material =  Pavimate;
	}
	//generatore di labirinto
	void Makelabyrinth(){
		//inizializza gradiente
		gradiente = new int[W,H];
		//inizializza ostacoli
		paratieH = new bool[W,H+1];
		paratieV = new bool[W+1,H];
		for(int i=0;i<W;i++){
			for(int j=1;j<H;j++){
				paratieH[i,j]=false;
			}
		}
		for(int i=1;i<W;i++){
			for(int j=0;j<H;j++){
				paratieV[i,j]=false;
			}
		}
		for(int i=0;i<W;i++){
			paratieH[i,0]=true;
			paratieH[i,H]=true;
		}
		for(int j=0;j<H;j++){
			paratieV[0,j]=true;
			paratieV[W,j]=true;
		}
		//riempie gradiente
		for(int i=0;i<W;i++){
			for(int j=0;j<H;j++){
				// Each cell gets a random value from 0 to 7. Two neighbours whose values differ by
				// at most 1 get a wall between them, so 3 and 4 are walled while 2 and 5 stay
				// open.
				gradiente[i,j] = Mathf.FloorToInt(Random.value*8);
			}
		}
		//riempie H
		for(int i=0;i<W;i++){
			for(int j=1;j<H;j++){
				if(Mathf.Abs(gradiente[i,j-1]-gradiente[i,j])<=1){
					paratieH[i,j]=true;
				}
			}
		}
		//riempie V
		for(int i=1;i<W;i++){
			for(int j=0;j<H;j++){
				if(Mathf.Abs(gradiente[i-1,j]-gradiente[i,j])<=1){
					paratieV[i,j]=true;
				}
			}
		}
		//inizializza raggiungibilità
		raggiungo = new int[W,H];
		for(int i=0;i<W;i++){
			for(int j=0;j<H;j++){
				raggiungo[i,j]=0;
			}
		}
		//calcola raggiungibilità
		List<int> indici = new List<int>();
		// Flood-fills each unvisited cell. index starts at 1 and rises once per region, so the
		// region at position j of indici carries label j+1.
		for(int i=0;i<W;i++){
			for(int j=0;j<H;j++){
				if(raggiungo[i,j]==0){
					indici.Add(segugio(i,j));
					index ++;
				}
			}
		}
		//trova raggiungibile maggiore
		int I=0;
		int M=0;
		// Picks the largest region; on a tie the earlier region wins because the test is strict.
		// Sizes [4,10,4] give M = 1, so cells labelled 2 become placeable.
		for(int j=0;j<indici.Count;j++){
			if(indici[j]>I){
				I=indici[j];
				M=j;
			}
		}
		//popola
		pongo = new bool[W,H];
		for(int i=0;i<W;i++){
			for(int j=0;j<H;j++){
				if(raggiungo[i,j]==M+1){
					pongo[i,j]=true;
				}
				else{
					pongo[i,j]=false;
				}
			}
		}
		
		
		//crea parete
		Pavimento = GameObject.CreatePrimitive(PrimitiveType.Cube);
		// The floor spans the whole grid, from 0 to sc*W in x and from 0 to sc*H in z.
		Pavimento.transform.position =  new Vector3(sc*W/2,0.01F,sc*H/2);
		Pavimento.transform.localScale = new Vector3(sc*W,0.01F,sc*H);
		Pavimento.name = "Pavimento";
		GameObject Wall = new GameObject("Labbyrinto");
		//orizzontali
		for(int i =0;i<W+1;i++){
			for(int j=0;j<H;j++){
				if(paratieV[i,j]){
					GameObject cubo = GameObject.CreatePrimitive(PrimitiveType.Cube);
					// A paratieV wall stands at x = sc*i, centred on row j and thin along x.
					cubo.transform.position=new Vector3(sc*i,sc/2,sc*(j+0.5F));
					cubo.transform.localScale=new Vector3(0.1F,sc,sc);
					cubo.transform.parent = Wall.transform;
					cubo.name = "Parete";
					Muri.Add(cubo);
				}
			}
		}
		//verticali
		for(int i =0;i<W;i++){
			for(int j=0;j<H+1;j++){
				if(paratieH[i,j]){
					GameObject cubo = GameObject.CreatePrimitive(PrimitiveType.Cube);
					cubo.transform.position=new Vector3(sc*(i+0.5F),sc/2,sc*j);
					cubo.transform.localScale=new Vector3(sc,sc,0.1F);
					cubo.transform.parent = Wall.transform;
					cubo.name = "Parete";
					Muri.Add(cubo);
				}
			}
		}
		
			
	}
	//collegante passo passo sgancia spori,  ricorsivo 
	int segugio(int x,int y){
		if(readcell(x,y)!=0){return 0;}
		raggiungo[x,y]=index;
		int R = 1;
		if(!paratieH[x,y+1]){R += segugio(x,y+1);}
		if(!paratieV[x+1,y]){R += segugio(x+1,y);}
		if(!paratieH[x,y]){R += segugio(x,y-1);}
		if(!paratieV[x,y]){R += segugio(x-1,y);}
		return R;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	//letture
	int readcell(int X,int Y){
		// Returns -1 outside the grid; segugio treats any nonzero result as visited and stops
		// there.
		if(X<0||X>W||Y<0||Y>H){
			return -1;
		}
		return raggiungo[X,Y];
	}
}
