/*
 * Runs the title scene through the static State value: 0 is the title menu, 1 the stage-select
 * grid, 2 and 5 play the opening and ending picture sequences, and 99 shows the credits. Start
 * loads the unlocked stage count, the per-stage stars and the scores from PlayerPrefs. OnGUI draws
 * whichever screen State names and changes State when a button is pressed, while Update only
 * handles the Android back key. Choosing a stage writes stageControl.Stage and loads the Stage
 * scene, except stage 1, which goes through State 2 so the opening coroutine runs first and loads
 * the scene itself. The ending coroutine finishes on the credits and calls Start again to refresh
 * the totals.
 */
using UnityEngine;
using System.Collections;


/// <summary>
/// MonoBehaviour whose inspector fields supply every texture, style, clip and GUITexture used
/// below; all sounds and music go through the component's own audio source.
/// </summary>
[System.Serializable]
public class titleControl : MonoBehaviour {
	
		
		/// <summary>
		/// Design resolution in GUI units: every rectangle in OnGUI is laid out on this 640 by 960
		/// canvas and then scaled to the real screen by the GUI matrix.
		/// </summary>
		private float		baseW			= 640.0f ;
		private float		baseH			= 960.0f ;
	
		/// <summary>
		/// labelStyle draws the buttons and the foreground text. labelStyleS draws the same text
		/// first, 2 units right and down, so the labelStyle copy lands on top of it.
		/// </summary>
		public GUIStyle		labelStyle ;
		public GUIStyle		labelStyleS ;
	
		/// <summary>
		/// Counts presses of the invisible 80 by 80 button in the stage-select corner. It is never
		/// reset while this component lives, so only the 32nd and the 64th presses trigger
		/// anything.
		/// </summary>
		private int			urawaza ;
	
		/// <summary>
		/// Screen selector read by both Update and OnGUI. Because it is public and static, any
		/// other script can set it, and its value survives scene loads.
		/// </summary>
		[System.NonSerialized]
		public static int	State ;
		/// <summary>
		/// Highest unlocked stage, clamped by Start to 1..32; stage select draws buttons from this
		/// number down to 1.
		/// </summary>
		private int			highStage = 1 ;
		/// <summary>
		/// Sum of the 32 saved highScore entries, shown zero-padded on stage select.
		/// </summary>
		private int			totalScore ;
		/// <summary>
		/// Sum of all entries in highStar, shown against 96, which equals 32 stages times the 3
		/// stars the hidden button assigns to each.
		/// </summary>
		private int			totalStar ;
	
		public Texture2D	titleImage1 ;
		public Texture2D	titleImage2 ;
		/// <summary>
		/// The button and icon textures must be assigned, because every GUI.Button and star icon
		/// below reads its width and height from its texture on each pass.
		/// </summary>
		public Texture2D	playButton ;
		public Texture2D	backButton ;
		public Texture2D	quitButton ;
		public Texture2D	informationButton ;
		public Texture2D	stageButton ;
		public Texture2D	gamecenterButton ;
		public Texture2D	twitterButton ;
		public Texture2D	facebookButton ;
		public Texture2D	starSIcon ;
		public Texture2D	openingImage1_1 ;
		public Texture2D	openingImage1_2 ;
		public Texture2D	openingImage1_3 ;
		public Texture2D	openingImage1_4 ;
		public Texture2D	intermission1Image ;
		public Texture2D	intermission2Image ;
		public Texture2D	endingImage1_1 ;
		public Texture2D	endingImage1_2 ;
		public Texture2D	endingImage1_3 ;
		public Texture2D	endingImage1_4 ;
	
		/// <summary>
		/// Four GUITextures that the story coroutines stack over the screen and then slide apart.
		/// The coroutines overwrite their texture and pixelInset, so the values set in the scene
		/// for these are replaced.
		/// </summary>
		public GUITexture	storyTexture1 ;
		public GUITexture	storyTexture2 ;
		public GUITexture	storyTexture3 ;
		public GUITexture	storyTexture4 ;
		/// <summary>
		/// storyFlag1 and storyFlag4 keep OnGUI from starting the opening or the ending coroutine
		/// more than once, since OnGUI runs many times while State stays at 2 or 5.
		/// </summary>
		private bool		storyFlag1 ;
		private bool		storyFlag2 ;
		private bool		storyFlag3 ;
		private bool		storyFlag4 ;
	
		/// <summary>
		/// The two music clips are assigned to the audio source by the story coroutines; seButton
		/// and seBack are one-shot effects for forward and back actions.
		/// </summary>
		public AudioClip	bgmOpening ;
		public AudioClip	bgmEnding ;
		public AudioClip	seButton ;
		public AudioClip	seBack ;
		
		/// <summary>
		/// Saved star count per stage, with index 0 for stage 1, filled by Start. It is public and
		/// static, so the values outlive this component and other scripts can read them.
		/// </summary>
		[System.NonSerialized]
		public static int[]	highStar      = new int[32] ;
	
		/// <summary>
		/// Reads progress from PlayerPrefs, where a key that was never saved reads as 0. It also
		/// runs again at the end of PlayStoryEnding, so both totals are zeroed before summing to
		/// keep a repeat call from doubling them.
		/// </summary>
		public void Start () {
		
				highStage = PlayerPrefs.GetInt("highStage") ;
				// Keeps highStage inside the 1..32 range that the stage-select switch has cases
				// for: a saved 40 becomes 32, and a missing key (0) becomes 1.
				if ( highStage <= 0 )         highStage = 1 ;
				else if ( highStage >= 33 )   highStage = 32 ;
			
				totalScore = 0 ;
				totalStar  = 0 ;
				// The keys are 1-based: array index 0 is read from highScore1, and index 31 from
				// highScore32.
				for ( var i=0 ; i < highStar.Length ; i++ )  totalScore += PlayerPrefs.GetInt("highScore"+(i+1)) ;
			
				// Both loops run to highStar.Length, so the array size fixes how many stages are
				// read and summed.
				for ( var j=0 ; j < highStar.Length ; j++ ) {
						highStar[j] = PlayerPrefs.GetInt("highStar"+(j+1)) ;
						totalStar  += highStar[j] ;
				}
	
		}
	
		
		/// <summary>
		/// Only reacts to the Android back key, which arrives as KeyCode.Escape. On the title it
		/// quits the app, and on stage select or credits it returns to the title. Every other state
		/// ignores it.
		/// </summary>
		public void Update () {
		
				switch ( State ) {
				
						case 0  :
								if ( Application.platform == RuntimePlatform.Android ) {
										if ( Input.GetKeyDown(KeyCode.Escape) ) {
												audio.PlayOneShot(seBack) ;
												Application.Quit() ;
										}
								}
								break ;
						
						// Stage select and credits share this behaviour: back leads to the title
						// rather than quitting.
						case 1  :
						case 99 :
								if ( Application.platform == RuntimePlatform.Android ) {
										if ( Input.GetKeyDown(KeyCode.Escape) ) {
												audio.PlayOneShot(seBack) ;
												State = 0 ;
										}
								}
								break ;
	
				}
	
		}
	
		
		public void OnGUI () {
		
				// Scales the 640x960 canvas to the real screen. On a 320x480 screen the scale is
				// 0.5 on both axes, so a button at (200,780) appears at (100,390). Each axis
				// scales on its own, so other aspect ratios stretch the layout.
				GUI.matrix = Matrix4x4.TRS ( Vector3.zero, Quaternion.identity, new Vector3(Screen.width/baseW,Screen.height/baseH,1) ) ;
			
				switch ( State ) {
				
						case 0  :
								GUI.DrawTexture ( new Rect(0,0,baseW,baseH), titleImage1 ) ;
								// Each hit area is taken from the texture's size, so replacing an
								// art asset also changes where the button can be pressed.
								if ( GUI.Button(new Rect(200,780,playButton.width,playButton.height), playButton, labelStyle) ) {
										audio.PlayOneShot(seButton) ;
										State = 1 ;
								}
								if ( GUI.Button(new Rect(550,100,informationButton.width,informationButton.height), informationButton, labelStyle) ) {
										audio.PlayOneShot(seButton) ;
										// The information button opens the credits screen, State
										// 99.
										State = 99 ;
								}
								if ( GUI.Button(new Rect(550,10,quitButton.width,quitButton.height), quitButton, labelStyle) ) {
										audio.PlayOneShot(seBack) ;
										Application.Quit() ;
								}
								if ( GUI.Button(new Rect(10,740,twitterButton.width,twitterButton.height), twitterButton, labelStyle) ) {
										audio.PlayOneShot(seButton) ;
										// Both share buttons open the browser at a share address
										// with the same URL-escaped text appended.
										Application.OpenURL( "http://twitter.com/home?status=" + WWW.EscapeURL("Falling Pigs http://studio.example/game_hobby.htm#fallingpigs")) ;
								}
								if ( GUI.Button(new Rect(10,830,facebookButton.width,facebookButton.height), facebookButton, labelStyle) ) {
										audio.PlayOneShot(seButton) ;
										Application.OpenURL( "http://www.facebook.com/sharer.php?u=" + WWW.EscapeURL("Falling Pigs http://studio.example/game_hobby.htm#fallingpigs")) ;
								}
								// Shadow copy drawn 2 units right and down first, then the main
								// copy at the true position on top. Every label pair below follows
								// the same pattern.
								GUI.Label ( new Rect(2,922,baseW,28), "KORVEN / BLUEMARK STUDIO", labelStyleS ) ;
								GUI.Label ( new Rect(0,920,baseW,28), "KORVEN / BLUEMARK STUDIO", labelStyle ) ;
								break ;
						
						case 1  :
								// The back button returns to State 0. The grid and the totals
								// below are redrawn on every pass from the values Start loaded.
								GUI.DrawTexture ( new Rect(0,0,baseW,baseH), titleImage2 ) ;
								if ( GUI.Button(new Rect(550,10,backButton.width,backButton.height), backButton, labelStyle) ) {
										audio.PlayOneShot(seBack) ;
										State = 0 ;
								}
								GUI.Label ( new Rect(2,42,baseW,28), "SELECT STAGE", labelStyleS ) ;
								GUI.Label ( new Rect(0,40,baseW,28), "SELECT STAGE", labelStyle ) ;
								
								// Draws every unlocked stage by falling through the cases: the
								// switch enters at highStage, and each case jumps with goto to the
								// one below it, down to case 1, which breaks. With highStage 3 it
								// draws stages 3, 2 and 1. Buttons sit in five columns (x 50, 160,
								// 270, 380, 490) on rows 110 units apart starting at y 100. Each
								// label is 10 units lower than its button and the stars 50 units
								// lower. Labels group the stages in fours, so stage 10 reads 3-2.
								switch ( highStage ) {
								
										case 32 :
												// A click sets the static stageControl.Stage to the
												// chosen number and then loads the Stage scene.
												if ( GUI.Button(new Rect(160,760,stageButton.width,stageButton.height), stageButton, labelStyle) ) {
														audio.PlayOneShot(seButton) ;
														stageControl.Stage = 32 ;
														Application.LoadLevel("Stage") ;
												}
												GUI.Label ( new Rect(160,770,90,28), "8-4", labelStyle ) ;
												// Draws one star icon per saved star for this stage,
												// 27 units apart, starting 4 units right of the
												// button; a count of 0 draws nothing. highStar is
												// indexed one below the stage number, so stage 32
												// reads highStar[31].
												for ( var i=0 ; i < highStar[31] ; i++ )   GUI.DrawTexture ( new Rect(164+i*27,810,starSIcon.width,starSIcon.height), starSIcon ) ;
												goto case 31 ;
										case 31 :
												if ( GUI.Button(new Rect(50,760,stageButton.width,stageButton.height), stageButton, labelStyle) ) {
														audio.PlayOneShot(seButton) ;
														stageControl.Stage = 31 ;
														Application.LoadLevel("Stage") ;
												}
												GUI.Label ( new Rect(50,770,90,28), "8-3", labelStyle ) ;
												for ( var j=0 ; j < highStar[30] ; j++ )   GUI.DrawTexture ( new Rect(54+j*27,810,starSIcon.width,starSIcon.height), starSIcon ) ;
												goto case 30 ;
										case 30 :
												if ( GUI.Button(new Rect(490,650,stageButton.width,stageButton.height), stageButton, labelStyle) ) {
														audio.PlayOneShot(seButton) ;
														stageControl.Stage = 30 ;
														Application.LoadLevel("Stage") ;
												}
												GUI.Label ( new Rect(490,660,90,28), "8-2", labelStyle ) ;
												for ( var k=0 ; k < highStar[29] ; k++ )   GUI.DrawTexture ( new Rect(494+k*27,700,starSIcon.width,starSIcon.height), starSIcon ) ;
												goto case 29 ;
										case 29 :
												if ( GUI.Button(new Rect(380,650,stageButton.width,stageButton.height), stageButton, labelStyle) ) {
														audio.PlayOneShot(seButton) ;
														stageControl.Stage = 29 ;
														Application.LoadLevel("Stage") ;
												}
												GUI.Label ( new Rect(380,660,90,28), "8-1", labelStyle ) ;
												for ( var l=0 ; l < highStar[28] ; l++ )   GUI.DrawTexture ( new Rect(384+l*27,700,starSIcon.width,starSIcon.height), starSIcon ) ;
												goto case 28 ;
										case 28 :
												if ( GUI.Button(new Rect(270,650,stageButton.width,stageButton.height), stageButton, labelStyle) ) {
														audio.PlayOneShot(seButton) ;
														stageControl.Stage = 28 ;
														Application.LoadLevel("Stage") ;
												}
												GUI.Label ( new Rect(270,660,90,28), "7-4", labelStyle ) ;
												for ( var m=0 ; m < highStar[27] ; m++ )   GUI.DrawTexture ( new Rect(274+m*27,700,starSIcon.width,starSIcon.height), starSIcon ) ;
												goto case 27 ;
										case 27 :
												if ( GUI.Button(new Rect(160,650,stageButton.width,stageButton.height), stageButton, labelStyle) ) {
														audio.PlayOneShot(seButton) ;
														stageControl.Stage = 27 ;
														Application.LoadLevel("Stage") ;
												}
												GUI.Label ( new Rect(160,660,90,28), "7-3", labelStyle ) ;
												for ( var n=0 ; n < highStar[26] ; n++ )   GUI.DrawTexture ( new Rect(164+n*27,700,starSIcon.width,starSIcon.height), starSIcon ) ;
												goto case 26 ;
										case 26 :
												if ( GUI.Button(new Rect(50,650,stageButton.width,stageButton.height), stageButton, labelStyle) ) {
														audio.PlayOneShot(seButton) ;
														stageControl.Stage = 26 ;
														Application.LoadLevel("Stage") ;
												}
												GUI.Label ( new Rect(50,660,90,28), "7-2", labelStyle ) ;
												for ( var o=0 ; o < highStar[25] ; o++ )   GUI.DrawTexture ( new Rect(54+o*27,700,starSIcon.width,starSIcon.height), starSIcon ) ;
												goto case 25 ;
										case 25 :
												if ( GUI.Button(new Rect(490,540,stageButton.width,stageButton.height), stageButton, labelStyle) ) {
														audio.PlayOneShot(seButton) ;
														stageControl.Stage = 25 ;
														Application.LoadLevel("Stage") ;
												}
												GUI.Label ( new Rect(490,550,90,28), "7-1", labelStyle ) ;
												for ( var p=0 ; p < highStar[24] ; p++ )   GUI.DrawTexture ( new Rect(494+p*27,590,starSIcon.width,starSIcon.height), starSIcon ) ;
												goto case 24 ;
										case 24 :
												if ( GUI.Button(new Rect(380,540,stageButton.width,stageButton.height), stageButton, labelStyle) ) {
														audio.PlayOneShot(seButton) ;
														stageControl.Stage = 24 ;
														Application.LoadLevel("Stage") ;
												}
												GUI.Label ( new Rect(380,550,90,28), "6-4", labelStyle ) ;
												for ( var q=0 ; q < highStar[23] ; q++ )   GUI.DrawTexture ( new Rect(384+q*27,590,starSIcon.width,starSIcon.height), starSIcon ) ;
												goto case 23 ;
										case 23 :
												if ( GUI.Button(new Rect(270,540,stageButton.width,stageButton.height), stageButton, labelStyle) ) {
														audio.PlayOneShot(seButton) ;
														stageControl.Stage = 23 ;
														Application.LoadLevel("Stage") ;
												}
												GUI.Label ( new Rect(270,550,90,28), "6-3", labelStyle ) ;
												for ( var r=0 ; r < highStar[22] ; r++ )   GUI.DrawTexture ( new Rect(274+r*27,590,starSIcon.width,starSIcon.height), starSIcon ) ;
												goto case 22 ;
										case 22 :
												if ( GUI.Button(new Rect(160,540,stageButton.width,stageButton.height), stageButton, labelStyle) ) {
														audio.PlayOneShot(seButton) ;
														stageControl.Stage = 22 ;
														Application.LoadLevel("Stage") ;
												}
												GUI.Label ( new Rect(160,550,90,28), "6-2", labelStyle ) ;
												for ( var s=0 ; s < highStar[21] ; s++ )   GUI.DrawTexture ( new Rect(164+s*27,590,starSIcon.width,starSIcon.height), starSIcon ) ;
												goto case 21 ;
										case 21 :
												if ( GUI.Button(new Rect(50,540,stageButton.width,stageButton.height), stageButton, labelStyle) ) {
														audio.PlayOneShot(seButton) ;
														stageControl.Stage = 21 ;
														Application.LoadLevel("Stage") ;
												}
												GUI.Label ( new Rect(50,550,90,28), "6-1", labelStyle ) ;
												for ( var t=0 ; t < highStar[20] ; t++ )   GUI.DrawTexture ( new Rect(54+t*27,590,starSIcon.width,starSIcon.height), starSIcon ) ;
												goto case 20 ;
										case 20 :
												if ( GUI.Button(new Rect(490,430,stageButton.width,stageButton.height), stageButton, labelStyle) ) {
														audio.PlayOneShot(seButton) ;
														stageControl.Stage = 20 ;
														Application.LoadLevel("Stage") ;
												}
												GUI.Label ( new Rect(490,440,90,28), "5-4", labelStyle ) ;
												for ( var u=0 ; u < highStar[19] ; u++ )   GUI.DrawTexture ( new Rect(494+u*27,480,starSIcon.width,starSIcon.height), starSIcon ) ;
												goto case 19 ;
										case 19 :
												if ( GUI.Button(new Rect(380,430,stageButton.width,stageButton.height), stageButton, labelStyle) ) {
														audio.PlayOneShot(seButton) ;
														stageControl.Stage = 19 ;
														Application.LoadLevel("Stage") ;
												}
												GUI.Label ( new Rect(380,440,90,28), "5-3", labelStyle ) ;
												for ( var v=0 ; v < highStar[18] ; v++ )   GUI.DrawTexture ( new Rect(384+v*27,480,starSIcon.width,starSIcon.height), starSIcon ) ;
												goto case 18 ;
										case 18 :
												if ( GUI.Button(new Rect(270,430,stageButton.width,stageButton.height), stageButton, labelStyle) ) {
														audio.PlayOneShot(seButton) ;
														stageControl.Stage = 18 ;
														Application.LoadLevel("Stage") ;
												}
												GUI.Label ( new Rect(270,440,90,28), "5-2", labelStyle ) ;
												for ( var w=0 ; w < highStar[17] ; w++ )   GUI.DrawTexture ( new Rect(274+w*27,480,starSIcon.width,starSIcon.height), starSIcon ) ;
												goto case 17 ;
										case 17 :
												if ( GUI.Button(new Rect(160,430,stageButton.width,stageButton.height), stageButton, labelStyle) ) {
														audio.PlayOneShot(seButton) ;
														stageControl.Stage = 17 ;
														Application.LoadLevel("Stage") ;
												}
												GUI.Label ( new Rect(160,440,90,28), "5-1", labelStyle ) ;
												for ( var x=0 ; x < highStar[16] ; x++ )   GUI.DrawTexture ( new Rect(164+x*27,480,starSIcon.width,starSIcon.height), starSIcon ) ;
												goto case 16 ;
										case 16 :
												if ( GUI.Button(new Rect(50,430,stageButton.width,stageButton.height), stageButton, labelStyle) ) {
														audio.PlayOneShot(seButton) ;
														stageControl.Stage = 16 ;
														Application.LoadLevel("Stage") ;
												}
												GUI.Label ( new Rect(50,440,90,28), "4-4", labelStyle ) ;
												for ( var y=0 ; y < highStar[15] ; y++ )   GUI.DrawTexture ( new Rect(54+y*27,480,starSIcon.width,starSIcon.height), starSIcon ) ;
												goto case 15 ;
										case 15 :
												if ( GUI.Button(new Rect(490,320,stageButton.width,stageButton.height), stageButton, labelStyle) ) {
														audio.PlayOneShot(seButton) ;
														stageControl.Stage = 15 ;
														Application.LoadLevel("Stage") ;
												}
												GUI.Label ( new Rect(490,330,90,28), "4-3", labelStyle ) ;
												for ( var z=0 ; z < highStar[14] ; z++ )   GUI.DrawTexture ( new Rect(494+z*27,370,starSIcon.width,starSIcon.height), starSIcon ) ;
												goto case 14 ;
										case 14 :
												if ( GUI.Button(new Rect(380,320,stageButton.width,stageButton.height), stageButton, labelStyle) ) {
														audio.PlayOneShot(seButton) ;
														stageControl.Stage = 14 ;
														Application.LoadLevel("Stage") ;
												}
												GUI.Label ( new Rect(380,330,90,28), "4-2", labelStyle ) ;
												for ( var aa=0 ; aa < highStar[13] ; aa++ )   GUI.DrawTexture ( new Rect(384+aa*27,370,starSIcon.width,starSIcon.height), starSIcon ) ;
												goto case 13 ;
										case 13 :
												if ( GUI.Button(new Rect(270,320,stageButton.width,stageButton.height), stageButton, labelStyle) ) {
														audio.PlayOneShot(seButton) ;
														stageControl.Stage = 13 ;
														Application.LoadLevel("Stage") ;
												}
												GUI.Label ( new Rect(270,330,90,28), "4-1", labelStyle ) ;
												for ( var ab=0 ; ab < highStar[12] ; ab++ )   GUI.DrawTexture ( new Rect(274+ab*27,370,starSIcon.width,starSIcon.height), starSIcon ) ;
												goto case 12 ;
										case 12 :
												if ( GUI.Button(new Rect(160,320,stageButton.width,stageButton.height), stageButton, labelStyle) ) {
														audio.PlayOneShot(seButton) ;
														stageControl.Stage = 12 ;
														Application.LoadLevel("Stage") ;
												}
												GUI.Label ( new Rect(160,330,90,28), "3-4", labelStyle ) ;
												for ( var ac=0 ; ac < highStar[11] ; ac++ )   GUI.DrawTexture ( new Rect(164+ac*27,370,starSIcon.width,starSIcon.height), starSIcon ) ;
												goto case 11 ;
										case 11 :
												if ( GUI.Button(new Rect(50,320,stageButton.width,stageButton.height), stageButton, labelStyle) ) {
														audio.PlayOneShot(seButton) ;
														stageControl.Stage = 11 ;
														Application.LoadLevel("Stage") ;
												}
												GUI.Label ( new Rect(50,330,90,28), "3-3", labelStyle ) ;
												for ( var ad=0 ; ad < highStar[10] ; ad++ )   GUI.DrawTexture ( new Rect(54+ad*27,370,starSIcon.width,starSIcon.height), starSIcon ) ;
												goto case 10 ;
										case 10 :
												if ( GUI.Button(new Rect(490,210,stageButton.width,stageButton.height), stageButton, labelStyle) ) {
														audio.PlayOneShot(seButton) ;
														stageControl.Stage = 10 ;
														Application.LoadLevel("Stage") ;
												}
												GUI.Label ( new Rect(490,220,90,28), "3-2", labelStyle ) ;
												for ( var ae=0 ; ae < highStar[9] ; ae++ )   GUI.DrawTexture ( new Rect(494+ae*27,260,starSIcon.width,starSIcon.height), starSIcon ) ;
												goto case 9 ;
										case 9 :
												if ( GUI.Button(new Rect(380,210,stageButton.width,stageButton.height), stageButton, labelStyle) ) {
														audio.PlayOneShot(seButton) ;
														stageControl.Stage = 9 ;
														Application.LoadLevel("Stage") ;
												}
												GUI.Label ( new Rect(380,220,90,28), "3-1", labelStyle ) ;
												for ( var af=0 ; af < highStar[8] ; af++ )   GUI.DrawTexture ( new Rect(384+af*27,260,starSIcon.width,starSIcon.height), starSIcon ) ;
												goto case 8 ;
										case 8 :
												if ( GUI.Button(new Rect(270,210,stageButton.width,stageButton.height), stageButton, labelStyle) ) {
														audio.PlayOneShot(seButton) ;
														stageControl.Stage = 8 ;
														Application.LoadLevel("Stage") ;
												}
												GUI.Label ( new Rect(270,220,90,28), "2-4", labelStyle ) ;
												for ( var ag=0 ; ag < highStar[7] ; ag++ )   GUI.DrawTexture ( new Rect(274+ag*27,260,starSIcon.width,starSIcon.height), starSIcon ) ;
												goto case 7 ;
										case 7 :
												if ( GUI.Button(new Rect(160,210,stageButton.width,stageButton.height), stageButton, labelStyle) ) {
														audio.PlayOneShot(seButton) ;
														stageControl.Stage = 7 ;
														Application.LoadLevel("Stage") ;
												}
												GUI.Label ( new Rect(160,220,90,28), "2-3", labelStyle ) ;
												for ( var ah=0 ; ah < highStar[6] ; ah++ )   GUI.DrawTexture ( new Rect(164+ah*27,260,starSIcon.width,starSIcon.height), starSIcon ) ;
												goto case 6 ;
										case 6 :
												if ( GUI.Button(new Rect(50,210,stageButton.width,stageButton.height), stageButton, labelStyle) ) {
														audio.PlayOneShot(seButton) ;
														stageControl.Stage = 6 ;
														Application.LoadLevel("Stage") ;
												}
												GUI.Label ( new Rect(50,220,90,28), "2-2", labelStyle ) ;
												for ( var ai=0 ; ai < highStar[5] ; ai++ )   GUI.DrawTexture ( new Rect(54+ai*27,260,starSIcon.width,starSIcon.height), starSIcon ) ;
												goto case 5 ;
										case 5 :
												if ( GUI.Button(new Rect(490,100,stageButton.width,stageButton.height), stageButton, labelStyle) ) {
														audio.PlayOneShot(seButton) ;
														stageControl.Stage = 5 ;
														Application.LoadLevel("Stage") ;
												}
												GUI.Label ( new Rect(490,110,90,28), "2-1", labelStyle ) ;
												for ( var aj=0 ; aj < highStar[4] ; aj++ )   GUI.DrawTexture ( new Rect(494+aj*27,150,starSIcon.width,starSIcon.height), starSIcon ) ;
												goto case 4 ;
										case 4 :
												if ( GUI.Button(new Rect(380,100,stageButton.width,stageButton.height), stageButton, labelStyle) ) {
														audio.PlayOneShot(seButton) ;
														stageControl.Stage = 4 ;
														Application.LoadLevel("Stage") ;
												}
												GUI.Label ( new Rect(380,110,90,28), "1-4", labelStyle ) ;
												for ( var ak=0 ; ak < highStar[3] ; ak++ )   GUI.DrawTexture ( new Rect(384+ak*27,150,starSIcon.width,starSIcon.height), starSIcon ) ;
												goto case 3 ;
										case 3 :
												if ( GUI.Button(new Rect(270,100,stageButton.width,stageButton.height), stageButton, labelStyle) ) {
														audio.PlayOneShot(seButton) ;
														stageControl.Stage = 3 ;
														Application.LoadLevel("Stage") ;
												}
												GUI.Label ( new Rect(270,110,90,28), "1-3", labelStyle ) ;
												for ( var al=0 ; al < highStar[2] ; al++ )   GUI.DrawTexture ( new Rect(274+al*27,150,starSIcon.width,starSIcon.height), starSIcon ) ;
												goto case 2 ;
										case 2 :
												if ( GUI.Button(new Rect(160,100,stageButton.width,stageButton.height), stageButton, labelStyle) ) {
														audio.PlayOneShot(seButton) ;
														stageControl.Stage = 2 ;
														Application.LoadLevel("Stage") ;
												}
												GUI.Label ( new Rect(160,110,90,28), "1-2", labelStyle ) ;
												for ( var am=0 ; am < highStar[1] ; am++ )   GUI.DrawTexture ( new Rect(164+am*27,150,starSIcon.width,starSIcon.height), starSIcon ) ;
												goto case 1 ;
										// Stage 1 does not load the scene here. It sets State 2,
										// and on the next OnGUI pass case 2 starts
										// PlayStoryOpening, which loads the Stage scene once the
										// story ends. stageControl.Stage is still set at once.
										case 1 :
												if ( GUI.Button(new Rect(50,100,stageButton.width,stageButton.height), stageButton, labelStyle) ) {
														audio.PlayOneShot(seButton) ;
														State = 2 ;
														stageControl.Stage = 1 ;
												}
												GUI.Label ( new Rect(50,110,90,28), "1-1", labelStyle ) ;
												for ( var an=0 ; an < highStar[0] ; an++ )   GUI.DrawTexture ( new Rect(54+an*27,150,starSIcon.width,starSIcon.height), starSIcon ) ;
												break ;
								
								}
							
							// Pads the total score to eight digits: 1234 gives 000000001234, and
							// the last eight characters leave 00001234. A total with more than
							// eight digits keeps only its last eight.
							var		rankText    = "00000000"+totalScore ;
							rankText = rankText.Substring ( rankText.Length-8, 8 ) ;
							GUI.Label ( new Rect(2,882,baseW,28), "TOTAL-STAR "+totalStar+"/96", labelStyleS ) ;
							GUI.Label ( new Rect(0,880,baseW,28), "TOTAL-STAR "+totalStar+"/96", labelStyle ) ;
							GUI.Label ( new Rect(2,922,baseW,28), "TOTAL-SCORE "+rankText, labelStyleS ) ;
							GUI.Label ( new Rect(0,920,baseW,28), "TOTAL-SCORE "+rankText, labelStyle ) ;
							
							// Invisible 80x80 button with an empty caption in the bottom-right
							// corner of the canvas, covering 560..640 by 880..960. Each press
							// raises urawaza by one.
							if (GUI.Button(new Rect((baseW-80),(baseH-80),80,80), "", labelStyle)) {
									urawaza ++ ;
									switch ( urawaza ) {
									
											// Exactly the 32nd press unlocks every stage, both in
											// memory, so the grid grows on the next pass, and in
											// PlayerPrefs.
											case 32 :
													audio.PlayOneShot(seButton) ;
													highStage = 32 ;
													PlayerPrefs.SetInt("highStage", highStage);
													break ;
											// The 64th press saves 3 stars for all 32 stages and
											// rebuilds totalStar to 96; totalScore is left
											// unchanged. Later presses match no case.
											case 64 :
													audio.PlayOneShot(seButton) ;
													totalStar = 0 ;
													for ( var i=0 ; i < highStar.Length ; i++ ) {
															highStar[i]	= 3 ;
															PlayerPrefs.SetInt("highStar"+(i+1), highStar[i]);
															totalStar  += highStar[i] ;
													}
													break ;
									
									}
							}
							
							break ;
						
						case 2  :
								// The coroutine sets storyFlag1 before its first yield, so later
								// OnGUI calls in the same frame see the flag and do not start a
								// second copy. OnGUI draws nothing in this state; only the
								// GUITextures show the story.
								if ( ! storyFlag1 )         StartCoroutine(PlayStoryOpening()) ;
								break ;
							
						case 5  :
								// Same guard for the ending. PlayStoryEnding clears storyFlag4
								// when it finishes, so a later switch to State 5 plays the ending
								// again.
								if ( ! storyFlag4 )         StartCoroutine(PlayStoryEnding()) ;
								break ;
							
						case 99 :
								// The credits reuse the stage-select background, and the back
								// button here returns to the title.
								GUI.DrawTexture ( new Rect(0,0,baseW,baseH), titleImage2 ) ;
								if ( GUI.Button(new Rect(550,10,backButton.width,backButton.height), backButton, labelStyle) ) {
										audio.PlayOneShot(seBack) ;
										State = 0 ;
								}
								// The whole credits text is one label pair spanning the full
								// canvas, so its line layout comes from the embedded line breaks
								// and the two styles.
								GUI.Label ( new Rect(2,2,baseW,baseH), "CREDITS\n\n\n"+"GAME DESIGN\nTARO YAMADA\n\n"+"GAME PROGRAM & SYSTEM DESIGN\nTARO YAMADA\n\n"+"2D/3D GRAPHICS\nHANAKO SATO\n\n"+"MUSIC & SOUND EFFECTS\nTEAM BELLWAVE\n\n"+"SPECIAL THANKS TO\nICHIRO TANAKA\n\n\nKORVEN / BLUEMARK STUDIO", labelStyleS ) ;
								GUI.Label ( new Rect(0,0,baseW,baseH), "CREDITS\n\n\n"+"GAME DESIGN\nTARO YAMADA\n\n"+"GAME PROGRAM & SYSTEM DESIGN\nTARO YAMADA\n\n"+"2D/3D GRAPHICS\nHANAKO SATO\n\n"+"MUSIC & SOUND EFFECTS\nTEAM BELLWAVE\n\n"+"SPECIAL THANKS TO\nICHIRO TANAKA\n\n\nKORVEN / BLUEMARK STUDIO", labelStyle ) ;
								break ;
				
				}
				
		}
	
		
		/// <summary>
		/// Opening sequence, run while State is 2. It starts the looping opening music, resets the
		/// four GUITextures to cover the screen, shows one picture every 3 seconds, slides the
		/// pictures apart, and finally loads the Stage scene. It never changes State.
		/// </summary>
		public IEnumerator PlayStoryOpening () {
		
				storyFlag1 = true ;
				// Replaces the clip the audio source holds and loops it; nothing in this coroutine
				// stops it before LoadLevel.
				audio.clip = bgmOpening ;
				audio.loop = true ;
				audio.Play() ;
	
				// Each texture is cleared first so an older picture does not show before its turn.
				// The inset is the full screen size, moved half a screen left and down, which
				// centers it on the GUITexture's position.
				storyTexture1.texture = null ;
				Rect inset1 = storyTexture1.pixelInset ;
				inset1.width  = Screen.width ;
				inset1.height = Screen.height ;
				inset1.x      = -Screen.width/2 ;
				inset1.y      = -Screen.height/2 ;
				storyTexture1.pixelInset = inset1 ;
				storyTexture2.texture = null ;
				Rect inset2 = storyTexture2.pixelInset ;
				inset2.width  = Screen.width ;
				inset2.height = Screen.height ;
				inset2.x      = -Screen.width/2 ;
				inset2.y      = -Screen.height/2 ;
				storyTexture2.pixelInset = inset2 ;
				storyTexture3.texture = null ;
				Rect inset3 = storyTexture3.pixelInset ;
				inset3.width  = Screen.width ;
				inset3.height = Screen.height ;
				inset3.x      = -Screen.width/2 ;
				inset3.y      = -Screen.height/2 ;
				storyTexture3.pixelInset = inset3 ;
				storyTexture4.texture = null ;
				Rect inset4 = storyTexture4.pixelInset ;
				inset4.width  = Screen.width ;
				inset4.height = Screen.height ;
				inset4.x      = -Screen.width/2 ;
				inset4.y      = -Screen.height/2 ;
				storyTexture4.pixelInset = inset4 ;
	
				// Pictures are revealed one every 3 seconds: the fourth appears at 9 seconds, and
				// the slide starts at 12 seconds.
				storyTexture1.texture = openingImage1_1 ;
				yield return new WaitForSeconds(3.0f) ;
				storyTexture2.texture = openingImage1_2 ;
				yield return new WaitForSeconds(3.0f) ;
				storyTexture3.texture = openingImage1_3 ;
				yield return new WaitForSeconds(3.0f) ;
				storyTexture4.texture = openingImage1_4 ;
				yield return new WaitForSeconds(3.0f) ;
	
				// Textures 1 and 3 move left and textures 2 and 4 move right, 40 pixels every 0.05
				// s. Only texture 1 is tested: on a 640-pixel-wide screen it starts at -320 and
				// reaches -1280 after 24 steps, about 1.2 seconds. The step is in pixels, so wider
				// screens take more steps.
				while ( storyTexture1.pixelInset.x > -Screen.width*2 ) {
						inset1 = storyTexture1.pixelInset ;
						inset1.x = inset1.x-40 ;
						storyTexture1.pixelInset = inset1 ;
						inset2 = storyTexture2.pixelInset ;
						inset2.x = inset2.x+40 ;
						storyTexture2.pixelInset = inset2 ;
						inset3 = storyTexture3.pixelInset ;
						inset3.x = inset3.x-40 ;
						storyTexture3.pixelInset = inset3 ;
						inset4 = storyTexture4.pixelInset ;
						inset4.x = inset4.x+40 ;
						storyTexture4.pixelInset = inset4 ;
						yield return new WaitForSeconds(0.05f) ;
				}
				yield return new WaitForSeconds(1.0f) ;
	
				Application.LoadLevel("Stage") ;
				// storyFlag1 is left set, so the State 2 branch stays guarded until the scene switch
				// happens.
                    
		}
			
			
			
		/// <summary>
		/// Ending sequence, run while State is 5, with the same reset, reveal and slide steps as
		/// the opening but ending pictures and music that plays once. Instead of loading a scene,
		/// it switches to the credits, reruns Start so highStage and the totals match what is
		/// saved, and clears storyFlag4 last.
		/// </summary>
		public IEnumerator PlayStoryEnding () {
		
				storyFlag4 = true ;
				audio.clip = bgmEnding ;
				// The ending track plays once. It is not stopped anywhere in this coroutine, so it
				// can still be playing when the credits appear.
				audio.loop = false ;
				audio.Play() ;
	
				storyTexture1.texture = null ;
				Rect inset1 = storyTexture1.pixelInset ;
				inset1.width  = Screen.width ;
				inset1.height = Screen.height ;
				inset1.x      = -Screen.width/2 ;
				inset1.y      = -Screen.height/2 ;
				storyTexture1.pixelInset = inset1 ;
				storyTexture2.texture = null ;
				Rect inset2 = storyTexture2.pixelInset ;
				inset2.width  = Screen.width ;
				inset2.height = Screen.height ;
				inset2.x      = -Screen.width/2 ;
				inset2.y      = -Screen.height/2 ;
				storyTexture2.pixelInset = inset2 ;
				storyTexture3.texture = null ;
				Rect inset3 = storyTexture3.pixelInset ;
				inset3.width  = Screen.width ;
				inset3.height = Screen.height ;
				inset3.x      = -Screen.width/2 ;
				inset3.y      = -Screen.height/2 ;
				storyTexture3.pixelInset = inset3 ;
				storyTexture4.texture = null ;
				Rect inset4 = storyTexture4.pixelInset ;
				inset4.width  = Screen.width ;
				inset4.height = Screen.height ;
				inset4.x      = -Screen.width/2 ;
				inset4.y      = -Screen.height/2 ;
				storyTexture4.pixelInset = inset4 ;
	
				storyTexture1.texture = endingImage1_1 ;
				yield return new WaitForSeconds(3.0f) ;
				storyTexture2.texture = endingImage1_2 ;
				yield return new WaitForSeconds(3.0f) ;
				storyTexture3.texture = endingImage1_3 ;
				yield return new WaitForSeconds(3.0f) ;
				storyTexture4.texture = endingImage1_4 ;
				yield return new WaitForSeconds(3.0f) ;
	
				// Same slide as the opening: 40 pixels per 0.05 s step until texture 1 is two
				// screen widths to the left.
				while ( storyTexture1.pixelInset.x > -Screen.width*2 ) {
						inset1 = storyTexture1.pixelInset ;
						inset1.x = inset1.x-40 ;
						storyTexture1.pixelInset = inset1 ;
						inset2 = storyTexture2.pixelInset ;
						inset2.x = inset2.x+40 ;
						storyTexture2.pixelInset = inset2 ;
						inset3 = storyTexture3.pixelInset ;
						inset3.x = inset3.x-40 ;
						storyTexture3.pixelInset = inset3 ;
						inset4 = storyTexture4.pixelInset ;
						inset4.x = inset4.x+40 ;
						storyTexture4.pixelInset = inset4 ;
						yield return new WaitForSeconds(0.05f) ;
				}
				yield return new WaitForSeconds(1.0f) ;
	
				// OnGUI reads State on every call, so the credits appear on the next GUI pass.
				// Start then reloads the totals that the credits' later screens show.
				State = 99 ;
				Start () ;
				// Cleared only after State has left 5, so OnGUI cannot restart the ending in
				// between.
				storyFlag4  = false ;
                    
		}
	
	
}
