/*
 * Runs one stage of a game where the player sprays water at fires while pigs, bombs and items
 * spawn. Start picks the building texture and CSV map for the static Stage, places fire tiles,
 * reads the stage's pig counts and spawn interval, and chooses an intro or caption state. Update
 * runs a state machine in the static State field: timed spawns, water spraying at fires hit by the
 * pointer, item effects, star rating, and the switch to cleared or game over once playerCount
 * reaches zero. OnGUI draws the HUD and each state's screen on a 640 by 960 virtual canvas, and
 * its buttons reload the scene, return to the title or advance Stage. The end test reads
 * playerCount and playerResqueCount, which this class only resets in Start, while
 * PlayFireAnimation cycles the shared fire materials in the background.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class stageControl : MonoBehaviour {
	[System.NonSerialized]
	public static int PF = 0; // PF = 0: PC + Web, PF = 1: Mobile, PF = 2: Console

	/// <summary>
	/// Virtual screen size used by OnGUI; every GUI rectangle in this class is in these units and
	/// is scaled to the real screen.
	/// </summary>
	private float baseW = 640.0f;
	private float baseH = 960.0f;

	public GUIStyle labelStyle;
	public GUIStyle labelStyleS;

	public GameObject messagePrefab;
	[System.NonSerialized]
	public static string messageStr;

	public Texture2D fadeinoutImage;
	private float fadeinoutAlpha = 1.0f;

	[System.NonSerialized]
	public static int State = 0; // 0: Title, 1: Reference, 2: Caption, 3: Play, 4: Next Stage, 98: Game Cleared, 99: Game Over, 
	/// <summary>
	/// Static, so it survives Application.LoadLevel("Stage") reloads; Start reads it to pick the
	/// map, and the Next button increments it, with values 1 to 32 matched by the switches.
	/// </summary>
	[System.NonSerialized]
	public static int Stage = 1;
	private int highStage;
	[System.NonSerialized]
	public static int Score;
	private int highScore;
	[System.NonSerialized]
	public static int Star;
	private int highStar;
	[System.NonSerialized]
	public static int playerMaxCount;
	[System.NonSerialized]
	public static int playerRemainCount;
	[System.NonSerialized]
	public static int playerCount;
	[System.NonSerialized]
	public static int playerClearCount;
	[System.NonSerialized]
	public static int playerResqueCount;

	public GameObject playerCenter;
	public GameObject player;
	[System.NonSerialized]
	public static GameObject selectedGameObject;
	[System.NonSerialized]
	public static GameObject selectedItem;

	/// <summary>
	/// Spawn timers count down in Update during play and are reset to their interval on firing; the
	/// first pig comes after 3 s, the first bomb after 8 s.
	/// </summary>
	private float pigTimer = 3.0f;
	private float pigInterval = 3.0f;
	private float waterTimer;
	/// <summary>
	/// With waterTimer starting at 0, spraying can begin on the first play frame and then repeats
	/// at most about 40 times a second.
	/// </summary>
	private float waterInterval = 0.025f;
	private float bombTimer = 8.0f;
	private float bombInterval = 8.0f;
	/// <summary>
	/// The first item drops after 20 s, later ones every 30 s plus or minus 5 s.
	/// </summary>
	private float itemTimer = 20.0f;
	private float itemInterval = 30.0f;
	[System.NonSerialized]
	public static bool item1Flag = false;
	[System.NonSerialized]
	public static bool item2Flag = false;
	[System.NonSerialized]
	public static bool item3Flag = false;
	/// <summary>
	/// Length of an item effect: all three item flags are cleared together when this 5 s timer runs
	/// out.
	/// </summary>
	private float itemEnabledTimer = 5.0f;
	private float itemEnabledInterval = 5.0f;
	private float rainTimer = 2.0f;
	/// <summary>
	/// In state 2 the caption text shows while this is above 1, "GOOD LUCK!" for the last second,
	/// and play starts when it drops below 0.
	/// </summary>
	private float captionTimer = 5.0f;

	public Camera playerCamera;
	public Camera sideCamera;
	public GameObject stageCenter;
	/// <summary>
	/// Size of the fire grid placed in Start: mapCols rows from the CSV (vertical) and mapRows
	/// entries per row (horizontal).
	/// </summary>
	private int mapCols = 10;
	private int mapRows = 7;

	public TextAsset mapCSV01;
	public TextAsset mapCSV02;
	public TextAsset mapCSV03;
	public TextAsset mapCSV04;
	public TextAsset mapCSV05;
	public TextAsset mapCSV06;
	public TextAsset mapCSV07;
	public TextAsset mapCSV08;
	public TextAsset mapCSV09;
	public TextAsset mapCSV10;
	public TextAsset mapCSV11;
	public TextAsset mapCSV12;
	public TextAsset mapCSV13;
	public TextAsset mapCSV14;
	public TextAsset mapCSV15;
	public TextAsset mapCSV16;
	public TextAsset mapCSV17;
	public TextAsset mapCSV18;
	public TextAsset mapCSV19;
	public TextAsset mapCSV20;
	public TextAsset mapCSV21;
	public TextAsset mapCSV22;
	public TextAsset mapCSV23;
	public TextAsset mapCSV24;
	public TextAsset mapCSV25;
	public TextAsset mapCSV26;
	public TextAsset mapCSV27;
	public TextAsset mapCSV28;
	public TextAsset mapCSV29;
	public TextAsset mapCSV30;
	public TextAsset mapCSV31;
	public TextAsset mapCSV32;

	public GameObject pigPrefab;
	public GameObject firePrefab;
	public GameObject bomb1Prefab;
	public GameObject item1Prefab;
	public GameObject item2Prefab;
	public GameObject item3Prefab;
	public Material buildMaterial;
	public Texture2D build1Texture;
	public Texture2D build2Texture;
	public Texture2D build3Texture;
	public Texture2D build4Texture;
	public Texture2D build5Texture;
	public Texture2D build6Texture;
	public Texture2D build7Texture;
	public Texture2D build8Texture;
	public Material fire1Material;
	public Texture2D fire1_1Texture;
	public Texture2D fire1_2Texture;
	public Texture2D fire1_3Texture;
	public Texture2D fire1_4Texture;
	public Texture2D fire1_5Texture;
	public Material fire2Material;
	public Texture2D fire2_1Texture;
	public Texture2D fire2_2Texture;
	public Texture2D fire2_3Texture;
	public Texture2D fire2_4Texture;
	public Texture2D fire2_5Texture;
	public Material fire3Material;
	public Texture2D fire3_1Texture;
	public Texture2D fire3_2Texture;
	public Texture2D fire3_3Texture;
	public Texture2D fire3_4Texture;
	public Texture2D fire3_5Texture;
	public Material fire4Material;
	public Texture2D fire4_1Texture;
	public Texture2D fire4_2Texture;
	public Texture2D fire4_3Texture;
	public Texture2D fire4_4Texture;
	public Texture2D fire4_5Texture;
	public Texture2D rain1Image;
	public Texture2D rain2Image;
	public GameObject waterParticle;

	public Texture2D referenceButton;
	public Texture2D nextButton;
	public Texture2D backButton;
	public Texture2D continueButton;
	public Texture2D pigIcon;
	public Texture2D scoreIcon;
	public Texture2D highscoreIcon;
	public Texture2D starMIcon;
	public Texture2D starMEmptyIcon;
	public Texture2D starLIcon;
	public Texture2D starLEmptyIcon;

	public AudioClip bgmSiren;
	public AudioClip bgmClear;
	public AudioClip bgmGameover;
	public AudioClip seButton;
	public AudioClip seBack;

	/// <summary>
	/// Sets PF from the runtime platform; a platform not listed leaves PF at its previous value,
	/// which starts at 0.
	/// </summary>
	public virtual void Awake () {
		if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsWebPlayer || Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.OSXDashboardPlayer || Application.platform == RuntimePlatform.OSXWebPlayer || Application.platform == RuntimePlatform.FlashPlayer || Application.platform == RuntimePlatform.NaCl) PF = 0;
		else if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) PF = 1;
		else if (Application.platform == RuntimePlatform.WiiPlayer || Application.platform == RuntimePlatform.PS3 || Application.platform == RuntimePlatform.XBOX360) PF = 2;
	}

	// Use this for initialization
	public virtual void Start () {

		// Each group of four consecutive stages shares one building texture, e.g. stages 5 to 8
		// use build2Texture; the material is shared, so every object using it changes.
		switch (Stage) {
			case 1:
			case 2:
			case 3:
			case 4:
				buildMaterial.mainTexture = build1Texture;
				break;
			case 5:
			case 6:
			case 7:
			case 8:
				buildMaterial.mainTexture = build2Texture;
				break;
			case 9:
			case 10:
			case 11:
			case 12:
				buildMaterial.mainTexture = build3Texture;
				break;
			case 13:
			case 14:
			case 15:
			case 16:
				buildMaterial.mainTexture = build4Texture;
				break;
			case 17:
			case 18:
			case 19:
			case 20:
				buildMaterial.mainTexture = build5Texture;
				break;
			case 21:
			case 22:
			case 23:
			case 24:
				buildMaterial.mainTexture = build6Texture;
				break;
			case 25:
			case 26:
			case 27:
			case 28:
				buildMaterial.mainTexture = build7Texture;
				break;
			case 29:
			case 30:
			case 31:
			case 32:
				buildMaterial.mainTexture = build8Texture;
				break;
		}

		string[] lines = null;

		// Picks the CSV for the current Stage and splits it into text lines; a Stage outside 1 to
		// 32 leaves lines null, and the code below needs it.
		switch (Stage) {
			case 1:
				lines = mapCSV01.text.Split('\n');
				break;
			case 2:
				lines = mapCSV02.text.Split('\n');
				break;
			case 3:
				lines = mapCSV03.text.Split('\n');
				break;
			case 4:
				lines = mapCSV04.text.Split('\n');
				break;
			case 5:
				lines = mapCSV05.text.Split('\n');
				break;
			case 6:
				lines = mapCSV06.text.Split('\n');
				break;
			case 7:
				lines = mapCSV07.text.Split('\n');
				break;
			case 8:
				lines = mapCSV08.text.Split('\n');
				break;
			case 9:
				lines = mapCSV09.text.Split('\n');
				break;
			case 10:
				lines = mapCSV10.text.Split('\n');
				break;
			case 11:
				lines = mapCSV11.text.Split('\n');
				break;
			case 12:
				lines = mapCSV12.text.Split('\n');
				break;
			case 13:
				lines = mapCSV13.text.Split('\n');
				break;
			case 14:
				lines = mapCSV14.text.Split('\n');
				break;
			case 15:
				lines = mapCSV15.text.Split('\n');
				break;
			case 16:
				lines = mapCSV16.text.Split('\n');
				break;
			case 17:
				lines = mapCSV17.text.Split('\n');
				break;
			case 18:
				lines = mapCSV18.text.Split('\n');
				break;
			case 19:
				lines = mapCSV19.text.Split('\n');
				break;
			case 20:
				lines = mapCSV20.text.Split('\n');
				break;
			case 21:
				lines = mapCSV21.text.Split('\n');
				break;
			case 22:
				lines = mapCSV22.text.Split('\n');
				break;
			case 23:
				lines = mapCSV23.text.Split('\n');
				break;
			case 24:
				lines = mapCSV24.text.Split('\n');
				break;
			case 25:
				lines = mapCSV25.text.Split('\n');
				break;
			case 26:
				lines = mapCSV26.text.Split('\n');
				break;
			case 27:
				lines = mapCSV27.text.Split('\n');
				break;
			case 28:
				lines = mapCSV28.text.Split('\n');
				break;
			case 29:
				lines = mapCSV29.text.Split('\n');
				break;
			case 30:
				lines = mapCSV30.text.Split('\n');
				break;
			case 31:
				lines = mapCSV31.text.Split('\n');
				break;
			case 32:
				lines = mapCSV32.text.Split('\n');
				break;
		}

		// Grid lines start at lines[4]; each is stored at second index row - 3, so lines[4] lands
		// at index 1. Lines with fewer than two comma fields, such as a trailing empty line, are
		// skipped and stay 0.
		int[,] data = new int[mapCols, lines.Length];
		for (int row = 4; row < lines.Length; row++) {
			string[] cols = lines[row].Split(',');
			if (cols.Length > 1) {
				for (int col = 0; col < cols.Length; col++) data[col, row - 3] = int.Parse(cols[col]);
			}
		}
		// A cell value of 0 means no fire; any other value places a fire tile under stageCenter.
		for (int cnt1 = 0; cnt1 < mapCols; cnt1++) {
			for (int cnt2 = 0; cnt2 < mapRows; cnt2++) {
				GameObject obj = null;
				int zPos = 0;
				int yPos = 0;
				if (data[cnt2, cnt1] != 0) {
					obj = firePrefab;
					zPos = -6;
					yPos = 0;
					// x = (cnt2 - 3) * 10 and y = (9 - cnt1) * 10, so for example cnt2 = 0, cnt1 =
					// 0 gives (-30, 90, -36) and cnt2 = 6, cnt1 = 9 gives (30, 0, -36).
					GameObject buildTileObj = (GameObject)Instantiate(obj, new Vector3((cnt2 - mapRows / 2) * 10, (-(cnt1 - mapCols / 2 - 4)) * 10 + yPos, -30 + zPos), transform.rotation);
					buildTileObj.transform.parent = stageCenter.transform;
					buildTileObj.transform.Rotate(90, 180, 0);
					// The cell value sets fire size and look: 1 is 0.5 scale with fire1Material, 2
					// is 1.0 with fire3Material, 3 is 2.0 with fire4Material; other non-zero
					// values keep the prefab's own scale and material.
					switch (data[cnt2, cnt1]) {
						case 1:
							buildTileObj.transform.localScale = new Vector3(0.5f, buildTileObj.transform.localScale.y, 0.5f);
							buildTileObj.gameObject.renderer.material = fire1Material;
							break;
						case 2:
							buildTileObj.transform.localScale = new Vector3(1.0f, buildTileObj.transform.localScale.y, 1.0f);
							buildTileObj.gameObject.renderer.material = fire3Material;
							break;
						case 3:
							buildTileObj.transform.localScale = new Vector3(2.0f, buildTileObj.transform.localScale.y, 2.0f);
							buildTileObj.gameObject.renderer.material = fire4Material;
							break;
					}
				}
			}
		}

		// PlayerPrefs.GetInt returns 0 for a missing key, so a stage never cleared starts with
		// high score and high star 0.
		highStage = PlayerPrefs.GetInt("highStage");
		Score = 0;
		highScore = PlayerPrefs.GetInt("highScore" + Stage);
		Star = 0;
		highStar = PlayerPrefs.GetInt("highStar" + Stage);
		// The first three CSV lines give the number of pigs, how many must be rescued to clear,
		// and the seconds between pig spawns.
		playerMaxCount = int.Parse(lines[0]);
		playerRemainCount = playerMaxCount;
		playerCount = playerMaxCount;
		playerClearCount = int.Parse(lines[1]);
		playerResqueCount = 0;
		pigInterval = int.Parse(lines[2]);
		item1Flag = false;
		item2Flag = false;
		item3Flag = false;
		waterParticle.particleEmitter.minSize = 3;
		waterParticle.particleEmitter.maxSize = 3;

		// True for stages 1, 5, 9 and so on (the first of each group of four): those open with the
		// side-camera intro from z -240, the rest start straight at the caption with the player at
		// z -110.
		if ((Stage + 3) % 4 == 0)
		{
			State = 0;
			Vector3 playerPos = player.transform.position;
			playerPos.z = -240;
			player.transform.position = playerPos;
			sideCamera.enabled = true;
			playerCamera.enabled = false;
		}
		else
		{
			State = 2;
			Vector3 playerPos = player.transform.position;
			playerPos.z = -110;
			player.transform.position = playerPos;
			playerCamera.enabled = true;
			sideCamera.enabled = false;
		}

		// Runs for the life of this object and swaps fire textures every 0.25 s.
		StartCoroutine(PlayFireAnimation());

		audio.clip = bgmSiren;
		audio.loop = true;
		audio.Play();

		//Start AdMob
		float density = AdMobAndroid.getScreenDensity ();
		// The banner is centred: its width is 320 density-scaled units, so the left edge is half
		// the screen width minus 160 times the density, and it sits 50 units above the bottom.
		AdMobAndroid.init ("YOUR_ADMOB_PUBLISHER_ID");
		AdMobAndroid.createBanner(AdMobAndroidAd.phone320x50, (Screen.width / 2) - 160 * density, Screen.height - 50 * density);		
	}
		
	// Update is called once per frame
	public virtual void Update () {
		// On Android the back key arrives as KeyCode.Escape; it leaves for the title and removes
		// the banner as the on-screen back button does.
		if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape)) {
			audio.PlayOneShot(seBack);
			Application.LoadLevel("Title");
			titleControl.State = 1;
			AdMobAndroid.destroyBanner();
		}

		switch (State) {
			case 0: 
				// Intro: the player moves forward at 15 units per second from -240 to -110, about
				// 8.7 s, while the side camera drifts and rolls until its local x reaches 0.035.
				if (player.transform.position.z < -110) {
					player.transform.Translate(0, 0, 15 * Time.deltaTime);
					if (sideCamera.transform.localPosition.x > 0.035f) {
						Vector3 sidePos = sideCamera.transform.localPosition;
						sidePos.x = sidePos.x - 0.04f * Time.deltaTime;
						sidePos.z = sidePos.z - 0.04f * Time.deltaTime;
						sideCamera.transform.localPosition = sidePos;
						sideCamera.transform.Rotate(0, -1 * Time.deltaTime, 1 * Time.deltaTime);
					}
				} else {
					// On arrival the view switches to the player camera; only Stage 1 goes through
					// the reference screen (state 1), which waits for its button in OnGUI.
					player.animation.CrossFade("wolf_normal");
					playerCamera.enabled = true;
					sideCamera.enabled = false;
					if (Stage == 1) State = 1;
					else State = 2;
				}
				break;
			case 2: // Caption
				// Uses frame time, so the caption lasts 5 s of play time regardless of frame rate.
				captionTimer -= Time.deltaTime;
				if (captionTimer < 0) State = 3;
				break;
			case 3: // Play
				// While item3Flag is set, pig, bomb and item spawning stop and their timers do not
				// advance; spraying still works.
				if (item3Flag == false) {
					if (playerRemainCount > 0) {
						pigTimer -= Time.deltaTime;
						if (pigTimer < 0) {
							// The float is truncated toward zero, so -3.7 becomes -3; times 10
							// this gives x positions on the same 10-unit columns as the fire
							// tiles.
							int xPos = (int)Random.Range(-4f, 4f);
							xPos *= 10;
							int yPos = 97;
							int zPos = -37;
							Vector3 position = new Vector3(xPos, yPos, zPos);
							GameObject pigObj = (GameObject)Instantiate(pigPrefab, position, transform.rotation);
							pigObj.transform.parent = stageCenter.transform;
							pigObj.transform.Rotate(90,180,0);
							// Counts pigs not yet spawned; spawning stops at 0, and the HUD shows
							// this value.
							playerRemainCount--;
							pigTimer = pigInterval;
						}
					}

					bombTimer -= Time.deltaTime;
					if (bombTimer < 0) {
						int xPos = (int)Random.Range(-4f, 4f);
						xPos *= 10;
						int yPos = 120;
						int zPos = -42;
						Vector3 position = new Vector3(xPos, yPos, zPos);
						GameObject bombObj = (GameObject)Instantiate(bomb1Prefab, position, transform.rotation);
						bombObj.transform.parent = stageCenter.transform;
						bombObj.transform.Rotate(90,180,0);
						// Next bomb comes 6 to 10 s later.
						bombTimer = bombInterval + Random.Range(-2f, 2f);
					}

					itemTimer -= Time.deltaTime;
					if (itemTimer < 0) {
						int xPos = (int)Random.Range(-4f, 4f);
						xPos *= 10;
						int yPos = 120;
						int zPos = -42;
						Vector3 position = new Vector3(xPos, yPos, zPos);
						GameObject itemObj = null;
						// Integer Random.Range excludes its upper bound, so rnd is 0, 1 or 2 and
						// one of the three item prefabs is always chosen.
						int rnd = Random.Range(0, 3);
						if (rnd == 0) itemObj = (GameObject)Instantiate(item1Prefab, position, transform.rotation);
						else if (rnd == 1) itemObj = (GameObject)Instantiate(item2Prefab, position, transform.rotation);
						else if (rnd == 2) itemObj = (GameObject)Instantiate(item3Prefab, position, transform.rotation);
						itemObj.transform.parent = stageCenter.transform;
						itemObj.transform.Rotate(90,180,0);
						itemTimer = itemInterval + Random.Range(-5f, 5f);
					}
				}
			
				// Spraying is checked only when waterTimer runs out, and the timer is reset
				// whether or not anything fired.
				waterTimer -= Time.deltaTime;
				if (waterTimer < 0)
				{
					// The ray uses Input.mousePosition even for touch input; a hit on an object
					// not tagged Fire sprays nothing and leaves the current animation.
					if (Input.GetMouseButton(0) || 0 < Input.touchCount && Input.GetTouch(0).phase == TouchPhase.Moved)
					{
						Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
						RaycastHit hit;
						if (Physics.Raycast(ray, out hit, 200))
						{
							selectedGameObject = hit.collider.gameObject;
							if (selectedGameObject.tag == "Fire")
							{
								player.animation.CrossFade("hose_active");
								player.transform.LookAt(selectedGameObject.transform);
                                
								// The water particle
								GameObject instantiatedProjectile = (GameObject)Instantiate(waterParticle, new Vector3(player.transform.position.x + 1, player.transform.position.y, player.transform.position.z + 1), player.transform.rotation);
								// The copy spawns just beside the player and gets a one-off push
								// of twice the player's forward vector, so it flies toward the
								// fire the player was just turned to face.
								instantiatedProjectile.rigidbody.AddForce(new Vector3(player.transform.forward.x * 2.0f, player.transform.forward.y * 2.0f, player.transform.forward.z * 2.0f), ForceMode.Impulse);
							}
						}
					}
					else
					{
						// Without a press or a moving touch the player returns to the idle
						// animation at the next water tick.
						player.animation.CrossFade("wolf_normal");
					}
					waterTimer = waterInterval;
				}

				// On release the object under the pointer, or null when nothing is hit within 200
				// units, is stored in the static selectedItem.
				if (Input.GetMouseButtonUp(0) || 0 < Input.touchCount && Input.GetTouch(0).phase == TouchPhase.Ended)
					{
						Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
						RaycastHit hit;
						if (Physics.Raycast(ray, out hit, 200))
						{
							selectedItem = hit.collider.gameObject;
						}
						else
						{
							selectedItem = null;
						}
					}

				// item1Flag enlarges the particles of the waterParticle object itself to size 20;
				// when the 5 s timer expires all flags are cleared at once and the size goes back
				// to 3.
				if (item1Flag == true || item2Flag == true || item3Flag == true) {
					if (item1Flag == true) {	
						waterParticle.particleEmitter.minSize = 20;
						waterParticle.particleEmitter.maxSize = 20;
					}
					itemEnabledTimer -= Time.deltaTime;
					if (itemEnabledTimer < 0) {
						item1Flag = false;
						waterParticle.particleEmitter.minSize = 3;
						waterParticle.particleEmitter.maxSize = 3;
						item2Flag = false;
						item3Flag = false;
						itemEnabledTimer = itemEnabledInterval;
					}
				}

				// missed counts every pig not yet rescued, including those not yet spawned, so the
				// rating rises during play; with 5 pigs and 3 rescued, missed is 2 and Star is 1.
				int missed = playerMaxCount - playerResqueCount;
				if (missed == 0) Star = 3;
				else if (missed == 1) Star = 2;
				else if (missed == 2) Star = 1;
				else Star = 0;
				break;
			case 4: // Next Stage
				// Stage has already been incremented by the Next button; if the new stage starts a
				// group the scene reloads at once, otherwise playerCenter turns at 80 degrees per
				// second until its y angle is 270 or less, then reloads.
				if ((Stage + 3) % 4 == 0) 
                    Application.LoadLevel("Stage");
				else
					if (playerCenter.transform.localEulerAngles.y > 270) playerCenter.transform.Rotate(0,-80 * Time.deltaTime,0);
					else Application.LoadLevel("Stage");
				break;
			case 99: // Gameover
				// Game over: the camera pitches while its x angle is above 280, rolls slowly and
				// narrows its field of view by 3 degrees per second, and the title loads once the
				// field of view reaches 10.
				if (playerCamera.transform.localEulerAngles.x > 280) playerCamera.transform.Rotate(-50 * Time.deltaTime,0,0);
				playerCamera.transform.Rotate(0,0, -1 * Time.deltaTime);
				if (playerCamera.camera.fieldOfView > 10) playerCamera.camera.fieldOfView = playerCamera.camera.fieldOfView - 3 * Time.deltaTime;
				else {
					Application.LoadLevel("Title");
					titleControl.State = 0;
					AdMobAndroid.destroyBanner();
				}
				break;
		}

		// Runs in every state except 4, 98 and 99, so a stage ends once, when playerCount reaches
		// zero; clearing needs at least playerClearCount rescues.
		if (State != 98 && State != 99 && State != 4 && playerCount <= 0) {
			if (playerResqueCount >= playerClearCount) {
				State = 98;
				// Each star adds 3000 points, and the popup shows the same sum as "3000*" followed
				// by the star count.
				Score = Score + (Star * 3000);
				messageStr = "3000" + "*" + Star;
				DrawMessage(player);
				audio.clip = bgmClear;
				audio.loop = false;
				audio.Play();
			} else {
				State = 99;
				audio.clip = bgmGameover;
				audio.loop = false;
				audio.Play();
			}
		}
	}

	public virtual void OnGUI() {
		// Scales the 640 by 960 layout to the real screen, stretching it if the aspect ratio
		// differs.
		GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(Screen.width / baseW, Screen.height / baseH, 1)); 

		switch (State) {
			case 0: // Title
				// Blinks: the floor of Time.time times 3 alternates parity, so the text shows for
				// 1/3 s and hides for 1/3 s. Each label is drawn twice, a shadow with labelStyleS
				// offset by 2 units and the main text on top.
				if (((int)(Time.time * 3.0f) % 2) == 0) {
				GUI.Label(new Rect(2,  2, baseW, baseH), "STAGE " + Mathf.Ceil(Stage / 4.0f) + "-" + ((Stage + 3) % 4 + 1) + "\n" + "\n", labelStyleS);
				GUI.Label(new Rect(0,  0, baseW, baseH), "STAGE " + Mathf.Ceil(Stage / 4.0f) + "-" + ((Stage + 3) % 4 + 1) + "\n" + "\n", labelStyle);
				}
				if (fadeinoutAlpha > 0) {
					// OnGUI runs several times per frame, so the fade only advances on the Repaint
					// event; at 0.1 per second the black overlay takes 10 s to disappear.
					// GUI.color alpha is restored afterwards so later drawing is opaque.
					if (Event.current.type == EventType.Repaint) fadeinoutAlpha += -0.1f * Time.deltaTime;
					Color c = GUI.color;
					c.a = Mathf.Clamp01(fadeinoutAlpha);
					GUI.color = c;
					GUI.DrawTexture(new Rect(0, 0, baseW, baseH), fadeinoutImage);
					c = GUI.color;
					c.a = Mathf.Clamp01(1);
					GUI.color = c;
				}
				break;
			case 1: // Reference
				// Stage label as group and position, e.g. Stage 6 gives ceil(6 / 4) = 2 and (6 +
				// 3) % 4 + 1 = 2, shown as "STAGE 2-2".
				if (GUI.Button(new Rect(160, 214, referenceButton.width, referenceButton.height), referenceButton, labelStyle)) {
					audio.PlayOneShot(seButton);
					State = 2;
				}
				break;
			case 2:
				// Above 1 s the stage name stays lit and the rescue goal blinks; the last second
				// shows "GOOD LUCK!".
				if (captionTimer >	1)
				{
					GUI.Label(new Rect(2,  2, baseW, baseH), "STAGE " + Mathf.Ceil(Stage / 4.0f) + "-" + ((Stage + 3) % 4 + 1) + "\n" + "\n", labelStyleS);
					GUI.Label(new Rect(0,  0, baseW, baseH), "STAGE " + Mathf.Ceil(Stage / 4.0f) + "-" + ((Stage + 3) % 4 + 1) + "\n" + "\n", labelStyle);

					if (((int)(Time.time * 3.0f) % 2) == 0) {
						GUI.Label(new Rect(2,  2, baseW, baseH), "\n" + "\n" + "- RESCUE " + playerClearCount + " OF " + playerMaxCount + " PIGS " + "-", labelStyleS);
						GUI.Label(new Rect(0,  0, baseW, baseH), "\n" + "\n" + "- RESCUE " + playerClearCount + " OF " + playerMaxCount + " PIGS " + "-", labelStyle);
					}	
				} else {
				GUI.Label(new Rect(2,  2, baseW, baseH), "GOOD LUCK!", labelStyleS);
				GUI.Label(new Rect(0,  0, baseW, baseH), "GOOD LUCK!", labelStyle);
				}
				break;
			case 3:
				// The rain effect alternates two full-screen images six times a second while
				// item2Flag is set.
				if (item2Flag == true) {
					if (((int)(Time.time * 6.0f) % 2) == 0) GUI.DrawTexture(new Rect(0, 0, baseW, baseH), rain1Image);
					else GUI.DrawTexture(new Rect(0, 0, baseW, baseH), rain2Image);
				}
				break;
			case 98: // Cleared!
				Color color = GUI.color;
				// Two half-transparent layers: the whole screen is dimmed and the band from y 240
				// downward is darker, behind the result text.
				color.a = Mathf.Clamp01(0.5f);
				GUI.color = color;
				GUI.DrawTexture(new Rect(0, 0, baseW, baseH), fadeinoutImage);
				color = GUI.color;
				color.a = Mathf.Clamp01(0.5f);
				GUI.color = color;
				GUI.DrawTexture(new Rect(0, 240, baseW, baseH/2), fadeinoutImage);
				color = GUI.color;
				color.a = Mathf.Clamp01(1);
				GUI.color = color;
				GUI.Label(new Rect(0, 300, baseW, 28), "STAGE CLEARED!", labelStyle);
				for (int cnt1 = 0; cnt1 < 3; cnt1++) {
					// Large stars sit 100 units apart from x 190; filled ones up to Star, empty
					// ones after.
					if (cnt1 < Star) GUI.DrawTexture(new Rect(214-24+(cnt1*100), 380, starLIcon.width, starLIcon.height), starLIcon);
					else GUI.DrawTexture(new Rect(214-24+(cnt1*100), 380, starLEmptyIcon.width, starLEmptyIcon.height), starLEmptyIcon);
				}
				//Highscore
				if (GUI.Button(new Rect(230, 520, continueButton.width, continueButton.height), continueButton, labelStyle)) {
					audio.PlayOneShot(seButton);
					Application.LoadLevel("Stage");
					AdMobAndroid.destroyBanner();
				}
				// Best score and stars for this stage are saved only through this button, before
				// Stage advances; after stage 32 Stage becomes 33 and the title loads instead of
				// entering state 4.
				if (GUI.Button(new Rect(350, 520, nextButton.width, nextButton.height), nextButton, labelStyle)) {
					audio.PlayOneShot(seButton);
					if (Score > highScore) {
						highScore = Score;
						PlayerPrefs.SetInt("highScore" + Stage, highScore);
					}
					if (Star > highStar) {
						highStar = Star;
						PlayerPrefs.SetInt("highStar" + Stage, Star);
					}
					// highStage stores the stage being moved to, i.e. the highest stage reached.
					Stage++;
					if (Stage > highStage) PlayerPrefs.SetInt("highStage", Stage);
					if (Stage >= 33) {
						Application.LoadLevel("Title");
						titleControl.State = 5;
					} else State = 4;
					AdMobAndroid.destroyBanner();
				}
				break;
			case 99: // Game Over
				if (playerCamera.camera.fieldOfView < 30) {
					if (Event.current.type == EventType.Repaint) fadeinoutAlpha += 0.1f * Time.deltaTime;
						Color c = GUI.color;
						c.a = Mathf.Clamp01(fadeinoutAlpha);
						GUI.color = c;
						GUI.DrawTexture(new Rect(0, 0, baseW, baseH), fadeinoutImage);
						c = GUI.color;
						c.a = Mathf.Clamp01(1);
						GUI.color = c;
				}

				GUI.Label(new Rect(2,  2, baseW, baseH), "GAME OVER", labelStyleS);
				GUI.Label(new Rect(0,  0, baseW, baseH), "GAME OVER", labelStyle);
				if (GUI.Button(new Rect(280, 520, continueButton.width, continueButton.height), continueButton, labelStyle)) {
					audio.PlayOneShot(seButton);
					Application.LoadLevel("Stage");
					AdMobAndroid.destroyBanner();
				}
				break;
		}

		// The back button is drawn in every state, including the intro and result screens.
		if (GUI.Button(new Rect(550, 10, backButton.width, backButton.height), backButton, labelStyle)) {
			audio.PlayOneShot(seBack);
			Application.LoadLevel("Title");
			titleControl.State = 1;
			AdMobAndroid.destroyBanner();
		}
			
		// Restart button, shown only during play, reloads the same Stage.
		if (State == 3 && GUI.Button(new Rect(550, 100, continueButton.width, continueButton.height), continueButton, labelStyle)) {
			audio.PlayOneShot(seBack);
			Application.LoadLevel("Stage");
			AdMobAndroid.destroyBanner();
		}

		// Keeps the last two digits after left-padding with zeros: 7 becomes "007" then "07", and
		// 123 becomes "23". Score uses five digits, so 1234 shows as "01234".
		string remainStr = ("00" + playerRemainCount).Substring(("00" + playerRemainCount).Length - 2, 2);
		string resqueStr = ("00" + playerResqueCount).Substring(("00" + playerResqueCount).Length - 2, 2);
		string clearStr = ("00" + playerClearCount).Substring(("00" + playerClearCount).Length - 2, 2);
		string scoreStr = ("00000" + Score).Substring(("00000" + Score).Length - 5, 5);
		string highScoreStr;
		// While the current score beats the stored best, the best display shows the current score,
		// though it is saved only on Next.
		if (Score > highScore) highScoreStr = ("00000" + Score).Substring(("00000" + Score).Length - 5, 5);
		else highScoreStr = ("00000" + highScore).Substring(("00000" + highScore).Length - 5, 5);

		//Icon
		GUI.DrawTexture(new Rect(10, 10, pigIcon.width, pigIcon.height), pigIcon);
		GUI.Label(new Rect(47, 12, 180, 28), remainStr + "-" + resqueStr + "/" + clearStr, labelStyleS);
		GUI.Label(new Rect(45, 10, 180, 28), remainStr + "-" + resqueStr + "/" + clearStr, labelStyle);
			
		GUI.DrawTexture(new Rect(230, 10, scoreIcon.width, scoreIcon.height), scoreIcon);
		GUI.Label(new Rect(262, 12, 120, 28), scoreStr, labelStyleS);
		GUI.Label(new Rect(260, 10, 120, 28), scoreStr, labelStyle);
			
		GUI.DrawTexture(new Rect(385, 10, highscoreIcon.width, highscoreIcon.height), highscoreIcon);
		GUI.Label(new Rect(422, 12, 120, 28), highScoreStr, labelStyleS);
		GUI.Label(new Rect(420, 10, 120, 28), highScoreStr, labelStyle);

		// Small stars in the HUD show the live rating from Update, 32 units apart.
		for (int cnt1 = 0; cnt1 < 3; cnt1++) {
			if (cnt1 < Star) GUI.DrawTexture(new Rect(10 + (cnt1*32), 40, starMIcon.width, starMIcon.height), starMIcon);
			else GUI.DrawTexture(new Rect(10 + (cnt1*32), 40, starMEmptyIcon.width, starMEmptyIcon.height), starMEmptyIcon);
		}
	}

	public virtual void DrawMessage(GameObject go)
	{
		// The message is a copy of messagePrefab whose GUIText shows messageStr.
		GameObject instantiatedMessage = (GameObject)Instantiate(messagePrefab, this.transform.position, this.transform.rotation);
		instantiatedMessage.guiText.text = messageStr;
		// GUIText is placed in viewport space, so the world point one unit above go is converted
		// to 0-to-1 screen coordinates of the player camera.
		instantiatedMessage.transform.position = playerCamera.WorldToViewportPoint(go.transform.position + Vector3.up);
	}

	/// <summary>
	/// Steps the four fire materials through their five frames, one every 0.25 s, so a full cycle
	/// takes 1.25 s; all fires sharing a material change together, and the frame is held while
	/// item3Flag is set.
	/// </summary>
	public virtual IEnumerator PlayFireAnimation() {
		int loopCount = 0;

		while (true) {
			if (item3Flag == false) {
                switch(loopCount) {
					case 0:
						fire1Material.mainTexture = fire1_1Texture;
						fire2Material.mainTexture = fire2_1Texture;
						fire3Material.mainTexture = fire3_1Texture;
						fire4Material.mainTexture = fire4_1Texture;
						break;
					case 1:
						fire1Material.mainTexture = fire1_2Texture;
						fire2Material.mainTexture = fire2_2Texture;
						fire3Material.mainTexture = fire3_2Texture;
						fire4Material.mainTexture = fire4_2Texture;
						break;
					case 2:
						fire1Material.mainTexture = fire1_3Texture;
						fire2Material.mainTexture = fire2_3Texture;
						fire3Material.mainTexture = fire3_3Texture;
						fire4Material.mainTexture = fire4_3Texture;
						break;
					case 3:
						fire1Material.mainTexture = fire1_4Texture;
						fire2Material.mainTexture = fire2_4Texture;
						fire3Material.mainTexture = fire3_4Texture;
						fire4Material.mainTexture = fire4_4Texture;
						break;
					case 4:
						fire1Material.mainTexture = fire1_5Texture;
						fire2Material.mainTexture = fire2_5Texture;
						fire3Material.mainTexture = fire3_5Texture;
						fire4Material.mainTexture = fire4_5Texture;
						break;
				}
				loopCount+=1;	
				if (loopCount >= 5) loopCount = 0;
			}
			// The wait still runs while frozen, so animation resumes within 0.25 s of item3Flag
			// being cleared.
			yield return new WaitForSeconds(0.25f);
		}
	}
}
