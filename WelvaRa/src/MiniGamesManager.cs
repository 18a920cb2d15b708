/*
 * Keeps one persistent object that opens small in-scene challenges (puzzle, memory, tiles and
 * fiver), loads separate minigame scenes, and remembers each challenge's progress between
 * openings. PlayChallenge instantiates the prefab for a name and places it in front of the camera.
 * It then hands over the win and lose statements and any saved state. CloseChallenge reads the
 * state back into the matching slot and destroys the object. The two switches share one mapping
 * from names to slots, and Init must have run first so the slot arrays exist. After each scene
 * load, a pending money result is shown as a message.
 */
using UnityEngine;

public class MiniGamesManager : MonoBehaviour {
	#region Public fields. 
	//array of puzzle challeges		
	public GameObject[] puzzleChallenge;
	//memory challege		
	public GameObject memoryChallenge;
	//array of tiles challeges		
	public GameObject[] tilesChallenge;
	//array of fiver challeges		
	public GameObject[] fiverChallenge;
	
	//array of memory states
	[HideInInspector]
	public int[] memoryState;
	//array of tiles states
	[HideInInspector]
	public Vector4[][,] tilesState;
	//array of fiver states
	[HideInInspector]
	public bool[][,] fiverState;
	//array of puzzle states
	[HideInInspector]
	public System.Collections.Generic.List<PuzzleTileState>[] puzzleState;

	//is respawned challenge or minigame now
	public bool isChallengeOpened = false;
	/// <summary>
	/// isMiniGameOpened is set by OpenGame and isChallengeOpened by PlayChallenge; neither flag is
	/// cleared anywhere in this class.
	/// </summary>
	public bool isMiniGameOpened = false;
		
	//win action in challenge or minigame 
	public string winStatement;
	//lose action in challenge or minigame
	public string loseStatement;	
	//random bool parameter in challenge or minigame
	public bool boolParam;
	//random int parameter in challenge or minigame
	public int intParam;
	//info about money after close
	public bool ShowChallengeInfo = false;
	//win money 
	public int InfoWin = 0;
	//lose money 
	public int InfoLost = 0;
	#endregion
	
	#region Private fields. 
	/// <summary>
	/// Respawned challenge or minigame
	/// </summary>
	private GameObject challenge;
	/// <summary>
	/// Name of respawned challenge
	/// </summary>
	private string currentChallengeName;
	#endregion
	
	#region Public methods.
	public void Awake(){
		// Keeps the manager and its saved challenge states alive across scene loads, which is also
		// why OnLevelWasLoaded on this object runs after every load.
		DontDestroyOnLoad(gameObject);
	}
	
	/// <summary>
	/// Must run before any challenge is opened or closed, since CloseChallenge writes into these
	/// arrays without null checks. Sizes are fixed: three memory slots, three tile slots, two fiver
	/// grids (4x4 and 6x6) and eight puzzle slots.
	/// </summary>
	public void Init(){
		// All three slots start at 0, which PlayChallenge reads as no saved memory state, so a
		// stored state of 0 is never passed to a new memory challenge.
		memoryState = new int[3];
		// Only the outer array is created. Each tile grid stays null until CloseChallenge stores
		// one, and PlayChallenge skips null entries so the prefab keeps its own start state.
		tilesState = new Vector4[3][,];
		fiverState = new bool[2][,];
		// The fiver grids are pre-filled with all-false cells, so even the first opening of a
		// fiver challenge receives a state of the right size.
		fiverState[0] = new bool[4, 4];
		fiverState[1] = new bool[6, 6];
		// Eight null lists, one per puzzle name. The indices follow the order of the puzzle cases
		// in PlayChallenge and CloseChallenge.
		puzzleState = new System.Collections.Generic.List<PuzzleTileState>[8];
	}

	/// <summary>
	/// Raises the level was loaded event.
	/// </summary>
	/// <param name='levelIndex'>
	/// Level index.
	/// </param>
	private void OnLevelWasLoaded(int levelIndex) {
		// Reads the shared instance through GameContext rather than this object. The money totals
		// are only reported when ShowChallengeInfo has been set to true.
		if (GameContext.MiniGamesManager.ShowChallengeInfo)
		{			
			// Only the net amount is shown. For example, InfoWin 50 and InfoLost 20 gives "won
			// 30", while 20 and 50 gives "lost 30".
			if (GameContext.MiniGamesManager.InfoWin > GameContext.MiniGamesManager.InfoLost)
			{				
				GameContext.MessageManager.AddMessage(
					ResourceManager.LoadSmallInventoryItemImage("Envelope of Money"),
					"Congratulations!",
					string.Format("You have won {0} gold coins!", GameContext.MiniGamesManager.InfoWin - GameContext.MiniGamesManager.InfoLost), 
					MessageBoxType.Minigame);
			}
			else if (GameContext.MiniGamesManager.InfoWin < GameContext.MiniGamesManager.InfoLost)
			{
				GameContext.MessageManager.AddMessage(
					ResourceManager.LoadSmallInventoryItemImage("Envelope of Money"),
					string.Empty,
					string.Format("You have lost {0} gold coins!", GameContext.MiniGamesManager.InfoLost - GameContext.MiniGamesManager.InfoWin),
					MessageBoxType.Minigame);
			}
			// Equal totals show no message, but the flag is still cleared, so a result is reported
			// at most once. InfoWin and InfoLost keep their values here.
			GameContext.MiniGamesManager.ShowChallengeInfo = false;
		}
	}
		
	/// <summary>
	/// winStatement and loseStatement are parameters that hide the fields of the same names. They
	/// go to the spawned challenge's component, and the fields stay unchanged.
	/// </summary>
	public void PlayChallenge(string challengeName, string winStatement, string loseStatement)
	{
		// Resets the zoom through CameraControl when the main camera has that component; otherwise
		// the camera is left as it is.
		CameraControl myCameraScript = Camera.main.GetComponent<CameraControl>();
		if(myCameraScript != null)
			myCameraScript.SetDefaultZoomLevel();
		
		// Set before the switch, so it becomes true even for a name that matches no case. In that
		// case nothing is spawned and currentChallengeName keeps its previous value.
		isChallengeOpened = true;
		
		switch(challengeName){
			case "PuzzlePirate":
				// Recorded so CloseChallenge knows which slot to save into; the same string must
				// appear as a case there.
				currentChallengeName = "PuzzlePirate";
				// Instantiate gives a fresh instance, so the randomizeRect shift below changes
				// this instance's component only. With the camera at x 500, a rect starting at x 0
				// ends at 500, lining up with the challenge placed at the camera's x.
				challenge = (GameObject)Instantiate(puzzleChallenge[0]);
				// Centred on the camera's x. The y value is half the screen height divided by the
				// aspect multiplier, for example 768 / 2 / 1.2 = 320, and z is 20.
				challenge.transform.position = new Vector3(Camera.mainCamera.transform.position.x, Screen.height/2f/GUIManager.currentAspectRatioMultipler, 20);
				((PuzzleManager)challenge.GetComponent(typeof(PuzzleManager))).WinStatement = winStatement;
				((PuzzleManager)challenge.GetComponent(typeof(PuzzleManager))).LoseStatement = loseStatement;
				((PuzzleManager)challenge.GetComponent(typeof(PuzzleManager))).randomizeRect.x += Camera.mainCamera.transform.position.x;
				// The outer null check covers the case where Init has not run. A null slot means
				// this puzzle was never closed, so the prefab keeps its own starting layout.
				if(puzzleState != null && puzzleState[0] != null)
				{
					challenge.GetComponent<PuzzleManager>().state = puzzleState[0];
				}
				break;			
			case "PuzzleIntro":
				currentChallengeName = "PuzzleIntro";
				// Each puzzle case differs only in name and slot index: PuzzlePirate uses 0,
				// PuzzleIntro 1, and so on up to PuzzleMcDorkle at 7. CloseChallenge writes to the
				// same indices.
				challenge = (GameObject)Instantiate(puzzleChallenge[1]);
				challenge.transform.position = new Vector3(Camera.mainCamera.transform.position.x, Screen.height/2f/GUIManager.currentAspectRatioMultipler, 20);
				((PuzzleManager)challenge.GetComponent(typeof(PuzzleManager))).WinStatement = winStatement;
				((PuzzleManager)challenge.GetComponent(typeof(PuzzleManager))).LoseStatement = loseStatement;
				((PuzzleManager)challenge.GetComponent(typeof(PuzzleManager))).randomizeRect.x += Camera.mainCamera.transform.position.x;
				if(puzzleState != null && puzzleState[1] != null)
				{
					challenge.GetComponent<PuzzleManager>().state = puzzleState[1];
				}
				break;			
			case "PuzzleBernadette":
				currentChallengeName = "PuzzleBernadette";
				challenge = (GameObject)Instantiate(puzzleChallenge[2]);
				challenge.transform.position = new Vector3(Camera.mainCamera.transform.position.x, Screen.height/2f/GUIManager.currentAspectRatioMultipler, 20);
				((PuzzleManager)challenge.GetComponent(typeof(PuzzleManager))).WinStatement = winStatement;
				((PuzzleManager)challenge.GetComponent(typeof(PuzzleManager))).LoseStatement = loseStatement;
				((PuzzleManager)challenge.GetComponent(typeof(PuzzleManager))).randomizeRect.x += Camera.mainCamera.transform.position.x;
				if(puzzleState != null && puzzleState[2] != null)
				{
					challenge.GetComponent<PuzzleManager>().state = puzzleState[2];
				}
				break;			
			case "PuzzlePlant":
				currentChallengeName = "PuzzlePlant";
				challenge = (GameObject)Instantiate(puzzleChallenge[3]);
				challenge.transform.position = new Vector3(Camera.mainCamera.transform.position.x, Screen.height/2f/GUIManager.currentAspectRatioMultipler, 20);
				((PuzzleManager)challenge.GetComponent(typeof(PuzzleManager))).WinStatement = winStatement;
				((PuzzleManager)challenge.GetComponent(typeof(PuzzleManager))).LoseStatement = loseStatement;
				((PuzzleManager)challenge.GetComponent(typeof(PuzzleManager))).randomizeRect.x += Camera.mainCamera.transform.position.x;
				if(puzzleState != null && puzzleState[3] != null)
				{
					challenge.GetComponent<PuzzleManager>().state = puzzleState[3];
				}
				break;	
			case "PuzzleMentor":
				currentChallengeName = "PuzzleMentor";
				challenge = (GameObject)Instantiate(puzzleChallenge[4]);
				challenge.transform.position = new Vector3(Camera.mainCamera.transform.position.x, Screen.height/2f/GUIManager.currentAspectRatioMultipler, 20);
				((PuzzleManager)challenge.GetComponent(typeof(PuzzleManager))).WinStatement = winStatement;
				((PuzzleManager)challenge.GetComponent(typeof(PuzzleManager))).LoseStatement = loseStatement;
				((PuzzleManager)challenge.GetComponent(typeof(PuzzleManager))).randomizeRect.x += Camera.mainCamera.transform.position.x;
				if(puzzleState != null && puzzleState[4] != null)
				{
					challenge.GetComponent<PuzzleManager>().state = puzzleState[4];
				}
				break;
			case "PuzzleClock":
				currentChallengeName = "PuzzleClock";
				challenge = (GameObject)Instantiate(puzzleChallenge[5]);
				challenge.transform.position = new Vector3(Camera.mainCamera.transform.position.x, Screen.height/2f/GUIManager.currentAspectRatioMultipler, 20);
				((PuzzleManager)challenge.GetComponent(typeof(PuzzleManager))).WinStatement = winStatement;
				((PuzzleManager)challenge.GetComponent(typeof(PuzzleManager))).LoseStatement = loseStatement;
				((PuzzleManager)challenge.GetComponent(typeof(PuzzleManager))).randomizeRect.x += Camera.mainCamera.transform.position.x;
				if(puzzleState != null && puzzleState[5] != null)
				{
					challenge.GetComponent<PuzzleManager>().state = puzzleState[5];
				}
				break;	
			case "PuzzlePackage":
				currentChallengeName = "PuzzlePackage";
				challenge = (GameObject)Instantiate(puzzleChallenge[6]);
				challenge.transform.position = new Vector3(Camera.mainCamera.transform.position.x, Screen.height/2f/GUIManager.currentAspectRatioMultipler, 20);
				((PuzzleManager)challenge.GetComponent(typeof(PuzzleManager))).WinStatement = winStatement;
				((PuzzleManager)challenge.GetComponent(typeof(PuzzleManager))).LoseStatement = loseStatement;
				((PuzzleManager)challenge.GetComponent(typeof(PuzzleManager))).randomizeRect.x += Camera.mainCamera.transform.position.x;
				if(puzzleState != null && puzzleState[6] != null)
				{
					challenge.GetComponent<PuzzleManager>().state = puzzleState[6];
				}
				break;
			case "PuzzleMcDorkle":
				currentChallengeName = "PuzzleMcDorkle";
				challenge = (GameObject)Instantiate(puzzleChallenge[7]);
				challenge.transform.position = new Vector3(Camera.mainCamera.transform.position.x, Screen.height/2f/GUIManager.currentAspectRatioMultipler, 20);
				((PuzzleManager)challenge.GetComponent(typeof(PuzzleManager))).WinStatement = winStatement;
				((PuzzleManager)challenge.GetComponent(typeof(PuzzleManager))).LoseStatement = loseStatement;
				((PuzzleManager)challenge.GetComponent(typeof(PuzzleManager))).randomizeRect.x += Camera.mainCamera.transform.position.x;
				if(puzzleState != null && puzzleState[7] != null)
				{
					challenge.GetComponent<PuzzleManager>().state = puzzleState[7];
				}
				break;
			
			case "Memory1":		
				currentChallengeName = "Memory1";
				// All three memory challenges share one prefab; only the name and the saved slot
				// (0 to 2) tell them apart.
				challenge = (GameObject)Instantiate(memoryChallenge);
				challenge.transform.position = new Vector3(Camera.mainCamera.transform.position.x, Screen.height/2f/GUIManager.currentAspectRatioMultipler, 20);
				((MemoryManager)challenge.GetComponent(typeof(MemoryManager))).WinStatement = winStatement;
				((MemoryManager)challenge.GetComponent(typeof(MemoryManager))).LoseStatement = loseStatement;
				// Needs Init to have created memoryState. A slot value of 0, the starting value,
				// is treated as no saved state and is not passed on.
				if(memoryState[0] > 0)
				{
					challenge.GetComponent<MemoryManager>().state = memoryState[0];
				}
				break;
			case "Memory2":		
				currentChallengeName = "Memory2";
				challenge = (GameObject)Instantiate(memoryChallenge);
				challenge.transform.position = new Vector3(Camera.mainCamera.transform.position.x, Screen.height/2f/GUIManager.currentAspectRatioMultipler, 20);
				((MemoryManager)challenge.GetComponent(typeof(MemoryManager))).WinStatement = winStatement;
				((MemoryManager)challenge.GetComponent(typeof(MemoryManager))).LoseStatement = loseStatement;
				if(memoryState[1] > 0)
				{
					challenge.GetComponent<MemoryManager>().state = memoryState[1];
				}
				break;
			case "Memory3":		
				currentChallengeName = "Memory3";
				challenge = (GameObject)Instantiate(memoryChallenge);
				challenge.transform.position = new Vector3(Camera.mainCamera.transform.position.x, Screen.height/2f/GUIManager.currentAspectRatioMultipler, 20);
				((MemoryManager)challenge.GetComponent(typeof(MemoryManager))).WinStatement = winStatement;
				((MemoryManager)challenge.GetComponent(typeof(MemoryManager))).LoseStatement = loseStatement;
				if(memoryState[2] > 0)
				{
					challenge.GetComponent<MemoryManager>().state = memoryState[2];
				}
				break;
			
			case "TilesFauna":
				currentChallengeName = "TilesFauna";
				challenge = (GameObject)Instantiate(tilesChallenge[0]);
				// Tile challenges are placed at z 25 instead of the z 20 used by the other kinds.
				challenge.transform.position = new Vector3(Camera.mainCamera.transform.position.x, Screen.height/2f/GUIManager.currentAspectRatioMultipler, 25);
				((TilesManager)challenge.GetComponent(typeof(TilesManager))).WinStatement = winStatement;
				((TilesManager)challenge.GetComponent(typeof(TilesManager))).LoseStatement = loseStatement;
				if(tilesState != null && tilesState[0] != null)
				{
					challenge.GetComponent<TilesManager>().state = tilesState[0];
				}
				break;
			case "TilesBearSoldier":
				currentChallengeName = "TilesBearSoldier";
				challenge = (GameObject)Instantiate(tilesChallenge[1]);
				challenge.transform.position = new Vector3(Camera.mainCamera.transform.position.x, Screen.height/2f/GUIManager.currentAspectRatioMultipler, 25);
				((TilesManager)challenge.GetComponent(typeof(TilesManager))).WinStatement = winStatement;
				((TilesManager)challenge.GetComponent(typeof(TilesManager))).LoseStatement = loseStatement;
				if(tilesState != null && tilesState[1] != null)
				{
					challenge.GetComponent<TilesManager>().state = tilesState[1];
				}
				break;
			case "TilesIncindio":
				currentChallengeName = "TilesIncindio";
				challenge = (GameObject)Instantiate(tilesChallenge[2]);
				challenge.transform.position = new Vector3(Camera.mainCamera.transform.position.x, Screen.height/2f/GUIManager.currentAspectRatioMultipler, 25);
				((TilesManager)challenge.GetComponent(typeof(TilesManager))).WinStatement = winStatement;
				((TilesManager)challenge.GetComponent(typeof(TilesManager))).LoseStatement = loseStatement;
				if(tilesState != null && tilesState[2] != null)
				{
					challenge.GetComponent<TilesManager>().state = tilesState[2];
				}
				break;
			
			case "Fiver4x4":	
				currentChallengeName = "Fiver4x4";
				challenge = (GameObject)Instantiate(fiverChallenge[0]);
				// Fiver boards are placed 100 scaled units lower. With a height of 768 and a
				// multiplier of 1.2, y = 320 - 120 = 200.
				challenge.transform.position = new Vector3(Camera.mainCamera.transform.position.x, Screen.height/2f/GUIManager.currentAspectRatioMultipler - 100 * GUIManager.currentAspectRatioMultipler, 20);
				((FiverManager)challenge.GetComponent(typeof(FiverManager))).WinStatement = winStatement;
				((FiverManager)challenge.GetComponent(typeof(FiverManager))).LoseStatement = loseStatement;
				// Both fiver slots are filled by Init, so after Init this check passes even on the
				// first opening.
				if(fiverState != null && fiverState[0] != null)
				{
					challenge.GetComponent<FiverManager>().state = fiverState[0];
				}
				break;
			case "Fiver6x6":	
				currentChallengeName = "Fiver6x6";
				challenge = (GameObject)Instantiate(fiverChallenge[1]);
				challenge.transform.position = new Vector3(Camera.mainCamera.transform.position.x, Screen.height/2f/GUIManager.currentAspectRatioMultipler - 100 * GUIManager.currentAspectRatioMultipler, 20);
				((FiverManager)challenge.GetComponent(typeof(FiverManager))).WinStatement = winStatement;
				((FiverManager)challenge.GetComponent(typeof(FiverManager))).LoseStatement = loseStatement;
				if(fiverState != null && fiverState[1] != null)
				{
					challenge.GetComponent<FiverManager>().state = fiverState[1];
				}
				break;
		}
	}
		
	/// <summary>
	/// Only Match 3 stores the win and lose statements and the parameters. Beechinko and Slots just
	/// load their scene, and an unknown name only sets isMiniGameOpened.
	/// </summary>
	public void OpenGame(string minigameName, string winActionStatement, string loseActionStatement, params string[] parameters)
	{		
		isMiniGameOpened = true;
		switch(minigameName){
			case "Match 3":
				LevelLoader.Load(minigameName, false);				
				winStatement = winActionStatement;
				loseStatement = loseActionStatement;
				// Match 3 needs at least two parameters. parameters[0] must parse as a bool (true
				// or false, in any case) and parameters[1] as an int, such as "true" and "3".
				// Anything else throws, and by then the load call has already been made.
				boolParam = bool.Parse(parameters[0]);
				intParam = int.Parse(parameters[1]);
				break;
			case "Beechinko":
				LevelLoader.Load(minigameName, false);
				break;
			case "Slots":
				LevelLoader.Load(minigameName, false);				
				break;
		}
	}
		
	/// <summary>
	/// Call then close minigame. Save challege state and destroy object.
	/// </summary>
	public void CloseChallenge()
	{
		//save state
		switch(currentChallengeName){
			// Each case stores GetState() into the same slot that PlayChallenge reads from, so the
			// name strings and indices in both switches must stay paired.
			case "PuzzlePirate":
				puzzleState[0] = challenge.GetComponent<PuzzleManager>().GetState();
				break;			
			case "PuzzleIntro":
				puzzleState[1] = challenge.GetComponent<PuzzleManager>().GetState();
				break;			
			case "PuzzleBernadette":
				puzzleState[2] = challenge.GetComponent<PuzzleManager>().GetState();
				break;			
			case "PuzzlePlant":
				puzzleState[3] = challenge.GetComponent<PuzzleManager>().GetState();
				break;			
			case "PuzzleMentor":
				puzzleState[4] = challenge.GetComponent<PuzzleManager>().GetState();
				break;
			case "PuzzleClock":
				puzzleState[5] = challenge.GetComponent<PuzzleManager>().GetState();
				break;			
			case "PuzzlePackage":
				puzzleState[6] = challenge.GetComponent<PuzzleManager>().GetState();
				break;
			case "PuzzleMcDorkle":
				puzzleState[7] = challenge.GetComponent<PuzzleManager>().GetState();
				break;
				
			case "Memory1":
				// Whatever GetState returns is stored, so a returned 0 makes the next opening of
				// this memory challenge start from the prefab's state.
				memoryState[0] = challenge.GetComponent<MemoryManager>().GetState();
				break;
			case "Memory2":
				memoryState[1] = challenge.GetComponent<MemoryManager>().GetState();
				break;
			case "Memory3":
				memoryState[2] = challenge.GetComponent<MemoryManager>().GetState();
				break;
			
			case "TilesFauna":
				tilesState[0] = challenge.GetComponent<TilesManager>().GetState();
				break;
			case "TilesBearSoldier":	
				tilesState[1] = challenge.GetComponent<TilesManager>().GetState();
				break;
			case "TilesIncindio":	
				tilesState[2] = challenge.GetComponent<TilesManager>().GetState();
				break;
					
			case "Fiver4x4":
				// Replaces the grid that Init created with the one returned by the challenge, so
				// later openings receive that grid.
				fiverState[0] = challenge.GetComponent<FiverManager>().GetState();
				break;
			case "Fiver6x6":
				fiverState[1] = challenge.GetComponent<FiverManager>().GetState();
				break;
		}
		// Cleared so that a repeated call saves into no slot. The challenge field is not cleared
		// and is still passed to Destroy.
		currentChallengeName = string.Empty;
		// Destruction is delayed by 0.1 seconds, so the object still exists briefly after its
		// state has been read.
		Destroy(challenge, 0.1f);
		Resources.UnloadUnusedAssets();
	}		
	#endregion
}
