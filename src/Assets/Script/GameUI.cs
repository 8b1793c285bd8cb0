/*
 * Runs the in-flight HUD and level flow for one flight scene. Awake reads the level number from
 * the scene name and spawns the chosen plane at the object tagged "position". Start then lays out
 * touch controls and audio from PlayerPrefs and creates one radar blip per tracked object. Each
 * Update drives the gauges, the countdown, the radar and the mode-specific scoring, and shows the
 * finish or lost panel once. Touch input is forwarded to the spawned plane's HControll. The class
 * shares state through the static instanceGameUI,
 * AirPlaneControl.instanceAirPlaneControl.gameFinish and
 * BodyTrigger.instanceBodyTrigger.lostAirplan.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class GameUI : MonoBehaviour {
	public GameObject[] Planes;
	AudioSource[] audios;
	public Material[] Materials;
	public Texture[] Cubemaps;
	public GameObject Joystick;
	public GameObject GasButton;
	public GameObject BrakeButton;
	GameObject CurrentPlane;
	GameObject playerPlane;
	public Image  Horizontalline;
	bool iscockpit = false;

	static bool kapottadmob=false;
	public GameMode gameMode = GameMode.TimeMode;
	public TimeModeSetting timeModeSetting;
	public CollectModeSetting collectModeSetting;
	public GamePanels gamePanels;
	public RadarSetting radarSetting;
	public AudioSource Music;
	public Text altitudetext;
	public Text speedtext;
	public Text currentLevelText;
	
	public Text gameTimeText;
	public GameObject finishTime;
	/// <summary>
	/// Remaining seconds, counted down in Update; in CollectMode the time left at the finish is the
	/// score.
	/// </summary>
	public float gameTime = 120;
	/// <summary>
	/// Overwritten in Awake by the number parsed from the scene name.
	/// </summary>
	int levelLoaded = 1;

	public Image timeArrow;
	public Image speedArrow;
	public Image AltEzerArrow;
	public Image AltSzazArrow;

	public Button PuaseButton;
	public Toggle audioToggle;
	public Toggle musicToggle;
	public Image star1;
	public Image star2;
	public Image star3;
	public static GameUI instanceGameUI;
	public Text FinalTimeText;
	public Text BestTimeText;
	/// <summary>
	/// Divisor for radar blip positions in drawTarget; the default of 1 leaves them unscaled.
	/// </summary>
	[HideInInspector]
	public float ratio = 1f;

	 /// <summary>
	 /// Degrees of speed needle rotation per unit of forwardSpeed/3.6.
	 /// </summary>
	 float fixDegree = 5;


	/// <summary>
	/// Input is dropped if Awake has not spawned a plane yet; Gas and Brake guard the same way.
	/// </summary>
	public  void JoystickControl (Vector2 axis)
	{
		if (playerPlane != null) {
		
			playerPlane.GetComponent<HControll> ().JoystickControl (axis);
		}
		
		
	}
	public   void Gas (float amount)
	{
		
		if (playerPlane != null) {
			playerPlane.GetComponent<HControll> ().Gas (amount);
		}
		
	}
	public  void Brake (bool braking)
	{
		if (playerPlane != null) {
			playerPlane.GetComponent<HControll> ().Brake (braking);
		}
		
	}
	/// <summary>
	/// The stored value is inverted: 0 means audio on and 1 means off, so a missing key (GetInt
	/// returns 0) starts with audio enabled, as Start reads it.
	/// </summary>
	public void DisableAudioButton(Toggle toggle){
		if (toggle.isOn) {
			AudioListener.volume = 1;
			PlayerPrefs.SetInt("AudioActive", 0);
		} else {
			AudioListener.volume = 0;
			PlayerPrefs.SetInt("AudioActive", 1);
		}
	}

	/// <summary>
	/// Same inverted encoding as AudioActive: 0 means music plays and 1 means muted.
	/// </summary>
	public void DisableMusicButton(Toggle toggle){
		if (toggle.isOn) {
			Music.mute = false;
			PlayerPrefs.SetInt("MusicActive", 0);
		} else {
			Music.mute = true;
			PlayerPrefs.SetInt("MusicActive", 1);
		}
	}
	/// <summary>
	/// Flips the shared iscockpit flag and pushes it to the cockpit Animator; CockpitUpDownCollect
	/// flips the same flag but targets the CollectMode canvas.
	/// </summary>
	public void CockpitUpDown(){
		iscockpit =!iscockpit;
		GameObject.Find ("GameMenuCanvas/Cockpit").GetComponent<Animator>().SetBool("iscockpit",iscockpit);
	}
	
	public void CockpitUpDownCollect(){
		iscockpit =!iscockpit;
		GameObject.Find ("GameMenuCanvasCollect/Cockpit").GetComponent<Animator>().SetBool("iscockpit",iscockpit);
	}
	/// <summary>
	/// timeScale is reset first because pause and finish set it to 0, and that value carries over
	/// into the reloaded scene.
	/// </summary>
	public void RestLevel(){
		Time.timeScale = 1;
		Application.LoadLevel (Application.loadedLevel);
	}
	public void MenuLevel(){
		Time.timeScale = 1;
		Application.LoadLevel (0);
	}
	/// <summary>
	/// Silences the plane's engine audio, swaps the control buttons for the pause panel and freezes
	/// time; ResumeLevel undoes each step.
	/// </summary>
	public void PuasedLevel(){
		AirPlaneControl.instanceAirPlaneControl.transform.audio.enabled = false;
		gamePanels.puasedPanel.active = true;
		gamePanels.controlButtons.active = false;
		
		PuaseButton.active = false;
		Time.timeScale = 0 ;
	}
	public void ResumeLevel(){
		AirPlaneControl.instanceAirPlaneControl.transform.audio.enabled = true;
		gamePanels.puasedPanel.active = false;
		gamePanels.controlButtons.active  = true;
		
		PuaseButton.active = true;
		Time.timeScale = 1 ;
	}

	/// <summary>
	/// Loads the next scene by mode prefix for levels below 12; level 12 and above return to scene
	/// 0. The cubemap applied to the three materials cycles with the current level modulo 4. For
	/// example, finishing level 5 loads level 6 and assigns Cubemaps[1]. In ExploreMode neither
	/// branch runs, so only the loading panel appears.
	/// </summary>
	public void NextLevel(){
		gamePanels.LoadingPanel.active = true;
		Time.timeScale = 1 ;
		if (levelLoaded < 12) {
			if(gameMode == GameMode.TimeMode)
			{
			
				Application.LoadLevel("TMLevel-"+(levelLoaded+1).ToString());
				if( levelLoaded==0 ||  levelLoaded== 4 ||  levelLoaded==8)
				{
					Materials[0].SetTexture("_Cube",Cubemaps[0]);
					Materials[1].SetTexture("_Cube",Cubemaps[0]);
					Materials[2].SetTexture("_Cube",Cubemaps[0]);
					
				}
				if( levelLoaded==1 ||  levelLoaded== 5 ||  levelLoaded==9)
				{
					Materials[0].SetTexture("_Cube",Cubemaps[1]);
					Materials[1].SetTexture("_Cube",Cubemaps[1]);
					Materials[2].SetTexture("_Cube",Cubemaps[1]);
					
				}
				if( levelLoaded==2 ||  levelLoaded== 6 ||  levelLoaded==10)
				{
					Materials[0].SetTexture("_Cube",Cubemaps[2]);
					Materials[1].SetTexture("_Cube",Cubemaps[2]);
					Materials[2].SetTexture("_Cube",Cubemaps[2]);
					
				}
				if( levelLoaded==3 ||  levelLoaded== 7 ||  levelLoaded==11)
				{
					Materials[0].SetTexture("_Cube",Cubemaps[3]);
					Materials[1].SetTexture("_Cube",Cubemaps[3]);
					Materials[2].SetTexture("_Cube",Cubemaps[3]);
					
				}
			}
			else if(gameMode == GameMode.CollectMode)
			{
				
				Application.LoadLevel("CMLevel-"+(levelLoaded+1).ToString());
				if( levelLoaded==0 ||  levelLoaded== 4 ||  levelLoaded==8)
				{
					Materials[0].SetTexture("_Cube",Cubemaps[0]);
					Materials[1].SetTexture("_Cube",Cubemaps[0]);
					Materials[2].SetTexture("_Cube",Cubemaps[0]);
					
				}
				if( levelLoaded==1 ||  levelLoaded== 5 ||  levelLoaded==9)
				{
					Materials[0].SetTexture("_Cube",Cubemaps[1]);
					Materials[1].SetTexture("_Cube",Cubemaps[1]);
					Materials[2].SetTexture("_Cube",Cubemaps[1]);
					
				}
				if( levelLoaded==2 ||  levelLoaded== 6 ||  levelLoaded==10)
				{
					Materials[0].SetTexture("_Cube",Cubemaps[2]);
					Materials[1].SetTexture("_Cube",Cubemaps[2]);
					Materials[2].SetTexture("_Cube",Cubemaps[2]);
					
				}
				if( levelLoaded==3 ||  levelLoaded== 7 ||  levelLoaded==11)
				{
					Materials[0].SetTexture("_Cube",Cubemaps[3]);
					Materials[1].SetTexture("_Cube",Cubemaps[3]);
					Materials[2].SetTexture("_Cube",Cubemaps[3]);
					
				}
			}
			
		} else {
			Application.LoadLevel(0);		
			}
		
	}

	/// <summary>
	/// Remove(0,8) strips the 8-character "TMLevel-" or "CMLevel-" prefix, so "CMLevel-7" yields 7.
	/// A non-numeric remainder makes int.Parse throw.
	/// </summary>
	void Awake(){
		instanceGameUI = this;
		levelLoaded = int.Parse (Application.loadedLevelName.Remove(0,8));
		currentLevelText.text = "LEVEL "+ levelLoaded.ToString();	
		// Currentplane defaults to 0, and the value must be a valid index into Planes.
		CurrentPlane=Planes[PlayerPrefs.GetInt("Currentplane",0)];
		playerPlane=Instantiate(CurrentPlane,GameObject.FindGameObjectWithTag("position").transform.position,Quaternion.identity)as GameObject;
		playerPlane.transform.rotation=GameObject.FindGameObjectWithTag("position").transform.rotation;

	}

	/// <summary>
	/// Depends on Awake having spawned playerPlane, because the plane's AudioSources are read here.
	/// </summary>
	void Start () {
		gamePanels.LoadingPanel.active = false;
		audios= playerPlane.GetComponents<AudioSource>();

		// Caches the stored best for this level so the finish block can compare against it.
		if (gameMode == GameMode.TimeMode) {
			TMbestScore = PlayerPrefs.GetInt ("TMBestScore" + levelLoaded);
		} else if (gameMode == GameMode.CollectMode) {
			CMbestTime = PlayerPrefs.GetFloat ("CMBestTime" + levelLoaded);
		}
		// controlmode 1 (the default) puts the joystick bottom-left with gas and brake on the
		// right; 2 mirrors this. Any other value keeps the layout set in the editor.
		if (PlayerPrefs.GetInt ("controlmode", 1) == 1) {
			//left
			Joystick.GetComponent<RectTransform> ().anchorMin = new Vector2 (0, 0);
			Joystick.GetComponent<RectTransform> ().anchorMax = new Vector2 (0, 0);
			Joystick.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (125, 100);
			BrakeButton.GetComponent<RectTransform> ().anchorMin = new Vector2 (1, 0.5f);
			BrakeButton.GetComponent<RectTransform> ().anchorMax = new Vector2 (1, 0.5f);
			BrakeButton.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (-60, -30);
			GasButton.GetComponent<RectTransform> ().anchorMin = new Vector2 (1, 0);
			GasButton.GetComponent<RectTransform> ().anchorMax = new Vector2 (1, 0);
			GasButton.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (-60, 80);
		} else if (PlayerPrefs.GetInt ("controlmode", 1) == 2) {
			Joystick.GetComponent<RectTransform> ().anchorMin = new Vector2 (1, 0);
			Joystick.GetComponent<RectTransform> ().anchorMax = new Vector2 (1, 0);
			Joystick.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (-125, 100);
			BrakeButton.GetComponent<RectTransform> ().anchorMin = new Vector2 (0, 0.5f);
			BrakeButton.GetComponent<RectTransform> ().anchorMax = new Vector2 (0, 0.5f);
			BrakeButton.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (60, -30);
			GasButton.GetComponent<RectTransform> ().anchorMin = new Vector2 (0, 0);
			GasButton.GetComponent<RectTransform> ().anchorMax = new Vector2 (0, 0);
			GasButton.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (60, 80);
		}

		// Applies the inverted encodings written by DisableAudioButton and DisableMusicButton.
		audioToggle.isOn 				= PlayerPrefs.GetInt ("AudioActive") == 0? true : false;
		AudioListener.volume 	= PlayerPrefs.GetInt ("AudioActive") != 0 ? 0 : 1;
		musicToggle.isOn 				  = PlayerPrefs.GetInt ("MusicActive") == 0? true : false;
		Music.mute 	= PlayerPrefs.GetInt ("MusicActive") == 0 ? false : true;

		createTarget(radarSetting.tagFilter);
		
	}

	#region Radar 
	/// <summary>
	/// Parallel lists: blip i tracks object i, and both drawTarget and the loop in Update depend on
	/// this pairing by index.
	/// </summary>
	List<Image> TargetList = new List<Image>();
	List<Transform> TargetListObject = new List<Transform>();
	
	/// <summary>
	/// Radar range in world units; targets beyond it are pinned to the radar rim.
	/// </summary>
	float maxDist = 600f;

	/// <summary>
	/// In TimeMode every object with the tag gets a blip. In CollectMode only objects named exactly
	/// "Star" or "Diamond" do, so any other tagged object is neither shown nor counted. Each blip
	/// is named by its index in the found array.
	/// </summary>
	void createTarget(string tagName)
	{
		GameObject[] Targets = GameObject.FindGameObjectsWithTag(tagName);
		for (int index = 0; index < Targets.Length; index++)
		{
			GameObject go = Targets[index];
			if(gameMode == GameMode.TimeMode){
				Image RadarTarget = Instantiate(radarSetting.TargetPerfab, Vector3.up, Quaternion.identity) as Image;
				RadarTarget.name = index.ToString();	
				TargetList.Add(RadarTarget);
				TargetListObject.Add(go.transform);
				RadarTarget.transform.SetParent(radarSetting.radar);
				RadarTarget.transform.localScale = Vector3.one * 0.2f;
			}
			else if(gameMode == GameMode.CollectMode){
				if(go.name == "Star"){
					Image RadarTarget = Instantiate(radarSetting.StarPerfab, Vector3.zero, Quaternion.identity) as Image;
					RadarTarget.name = index.ToString();	
					TargetList.Add(RadarTarget);
					TargetListObject.Add(go.transform);
					RadarTarget.transform.SetParent(radarSetting.radar);
					RadarTarget.transform.localScale = Vector3.one * 0.2f;
				}
				else if(go.name == "Diamond"){
					Image RadarTarget = Instantiate(radarSetting.DiamondPerfab, Vector3.zero, Quaternion.identity) as Image;
					RadarTarget.name = index.ToString();	
					TargetList.Add(RadarTarget);
					TargetListObject.Add(go.transform);
					RadarTarget.transform.SetParent(radarSetting.radar);
					RadarTarget.transform.localScale = Vector3.one * 0.2f;
				}
			}
		}
	}
	[HideInInspector]
	public float bX ;
	[HideInInspector]
	public float bY ;
	float bXOld , bYOld ;



	/// <summary>
	/// Projects the target onto the XZ plane relative to this component's own transform, rotates it
	/// by the transform's yaw, and places the blip on the radar.
	/// </summary>
	void drawTarget(GameObject go, Image TargetRaw)
	{
		Vector3 EnemyPos = go.transform.position;
		Vector3 Pos = transform.position;
		EnemyPos.y = 0; //flat circle 
		Pos.y = 0;
		float dist = Vector3.Distance(Pos, EnemyPos);

		float dx, dz;
		float angleDegree;
		dx = transform.position.x - EnemyPos.x; //vector x
		dz = transform.position.z - EnemyPos.z; //vector z
		// Takes the bearing of the target-to-self vector, offset by 270 degrees and the current
		// heading, so the blip's direction follows the view.
		angleDegree = Mathf.Atan2(dx, dz) * Mathf.Rad2Deg - 270 - transform.eulerAngles.y;
		//calculate angle 
		float a = dist * Mathf.Cos(angleDegree * Mathf.Deg2Rad) *.45f /.93f;
		float b = dist * Mathf.Sin(angleDegree * Mathf.Deg2Rad) *.45f /.93f;
		
		a *= .15f;
		b *= .15f;

			// At exactly maxDist neither branch runs, and the blip keeps its last position.
			if (dist < maxDist) {
						//draw with Dist
						TargetRaw.rectTransform.anchoredPosition = new Vector2(a/ratio ,-b/ratio);
				if(gameMode == GameMode.TimeMode){
					if(go.GetComponent<TriggerTarget>().passed){
						TargetRaw.color =Color.green;
					}
					else if(!go.GetComponent<TriggerTarget>().passed){
						TargetRaw.color =Color.red;
					}
				}
				else if(go.GetComponent<TriggerTarget>().passed && TargetRaw.enabled){
					if(go.name == "Star"&& collectModeSetting.passedStars<collectModeSetting.maxStar)
						collectModeSetting.passedStars++;
					if(go.name == "Diamond" && collectModeSetting.passedDiamonds<collectModeSetting.maxDiamond)
						collectModeSetting.passedDiamonds++;
					TargetRaw.enabled = false;
				}
					}
			// Out of range, TimeMode blips turn yellow and sit at radius 45 in the target's
			// direction.
			if (dist > maxDist) {
			//draw out RADAR set to max distance
				if(gameMode == GameMode.TimeMode)
					TargetRaw.color =Color.yellow;
			  bXOld = 45 * Mathf.Cos (angleDegree * Mathf.Deg2Rad);
				bYOld = 45 * Mathf.Sin (angleDegree * Mathf.Deg2Rad);
			
				TargetRaw.rectTransform.anchoredPosition = new Vector2 (bXOld / ratio, -bYOld / ratio);
			}
	}
	#endregion
	/// <summary>
	/// Panel roots toggled with .active by the pause, finish and lost logic.
	/// </summary>
	[System.Serializable]
	public class GamePanels{
		public Transform  controlButtons;
		public Transform  puasedPanel;
		public Transform  lostPanel;
		public Transform  FinishPanel;
		public Transform  LoadingPanel;
		public Transform  CocpitPanel;
		
	}
	[System.Serializable]
	public class RadarSetting{
		public Transform radar;
		public Image radarPanel;
		public Image  TargetPerfab;
		public Image  StarPerfab;
		public Image  DiamondPerfab;
		public string tagFilter = "Target";
	}
	/// <summary>
	/// CollectMode star thresholds, in seconds remaining at the finish.
	/// </summary>
	[System.Serializable]
	public class StarTime{
		public int Star3= 40;
		public int Star2 = 30;
		public int Star1 = 20;
		public int NoStar = 10;
	}
	/// <summary>
	/// TimeMode star thresholds, in targets passed.
	/// </summary>
	[System.Serializable]
	public class StarTargets{
		public int Star3= 10;
		public int Star2 = 8;
		public int Star1 = 6;
		public int NoStar = 2;
	}
	/// <summary>
	/// passedStars and passedDiamonds are advanced by drawTarget; Update ends the level once both
	/// equal their maximums.
	/// </summary>
	[System.Serializable]
	public class CollectModeSetting{
		public int maxStar = 10;
		[HideInInspector]
		public int passedStars;
		public int maxDiamond;
		[HideInInspector]
		public int passedDiamonds;
		public Text starText;
		public Text diamondText;
		public StarTime scoreTime;
		
	}
	[System.Serializable]
	public class TimeModeSetting{
		public Text TargetsText;
		public StarTargets scoreTargetsPassed;
	}


	/// <summary>
	/// Bests loaded in Start; TMPassedTarget is refreshed each frame by the target loop at the end
	/// of Update.
	/// </summary>
	int  TMbestScore ;
	float CMbestTime ;
	int TMPassedTarget;

	void Update () {

		// Plays the second plane AudioSource at full volume below 20 units unless the plane is
		// over a landing area. At exactly 20 units outside a landing area neither branch runs, and
		// the volume is unchanged. The plane needs at least two AudioSources.
		if (playerPlane.transform.position.y < 20 && !playerPlane.GetComponent<BodyTrigger> ().inLandingArea) {
			audios [1].volume = 1;
		} else if (playerPlane.transform.position.y > 20 || playerPlane.GetComponent<BodyTrigger> ().inLandingArea) {
			audios [1].volume = 0;
		}


		// Gradually fades the timer text back toward black each frame.
		instanceGameUI.gameTimeText.color = Color.Lerp(instanceGameUI.gameTimeText.color, Color.black, Time.deltaTime);
		// Runs once, because the block activates FinishPanel, which then fails this check.
		if (AirPlaneControl.instanceAirPlaneControl.gameFinish && !gamePanels.FinishPanel.active) {
			AirPlaneControl.instanceAirPlaneControl.transform.audio.loop = false;

			if (gameMode == GameMode.TimeMode) {

				// A stored 0 counts as no best. A tie or a higher score overwrites it.
				if (TMbestScore == 0 || TMbestScore <= TMPassedTarget) {
					PlayerPrefs.SetInt ("TMBestScore" + levelLoaded, TMPassedTarget);
					BestTimeText.text = "Best: " + TMPassedTarget.ToString ();
				} else {
					BestTimeText.text = "Best: " + TMbestScore.ToString ();
				}
				// With the defaults, passing 9 targets meets Star2 (8) but not Star3 (10), giving
				// 2 stars. The key uses levelLoaded - 1, so level 1 is stored as "TMLevelStar0".
				// Below NoStar nothing is written.
				if (TMPassedTarget >= timeModeSetting.scoreTargetsPassed.Star3) {
					star1.color = Color.white;
					star2.color = Color.white;
					star3.color = Color.white;
					PlayerPrefs.SetInt ("TMLevelStar" + (levelLoaded - 1), 3);
				} else if (TMPassedTarget >= timeModeSetting.scoreTargetsPassed.Star2) {
					star1.color = Color.white;
					star2.color = Color.white;
					PlayerPrefs.SetInt ("TMLevelStar" + (levelLoaded - 1), 2);
				} else if (TMPassedTarget >= timeModeSetting.scoreTargetsPassed.Star1) {
					star1.color = Color.white;
					PlayerPrefs.SetInt ("TMLevelStar" + (levelLoaded - 1), 1);
				} else if (TMPassedTarget >= timeModeSetting.scoreTargetsPassed.NoStar) {
					PlayerPrefs.SetInt ("TMLevelStar" + (levelLoaded - 1), 0);
				}

				FinalTimeText.text = "Score: " + TMPassedTarget.ToString ();

				// Records the highest level reached in this mode.
				if (PlayerPrefs.GetInt ("currentTMLevel") < levelLoaded) {
					PlayerPrefs.SetInt ("currentTMLevel", levelLoaded);
				}
			} else if (gameMode == GameMode.CollectMode) {

				// More time left is better here, so the best is replaced only when gameTime is
				// strictly greater.
				if (CMbestTime == 0 || CMbestTime < gameTime) {
					PlayerPrefs.SetFloat ("CMBestTime" + levelLoaded, gameTime);
					BestTimeText.text = "Best: " + gameTime.ToString ("F1");
				} else {
						BestTimeText.text = "Best: " + CMbestTime.ToString ("F1");
				}

				// With the defaults, finishing with 35 s left meets Star2 (30) but not Star3 (40),
				// giving 2 stars.
				if (gameTime >= collectModeSetting.scoreTime.Star3) {
						
						star1.color = Color.white;
						star2.color = Color.white;
						star3.color = Color.white;
					PlayerPrefs.SetInt ("CMLevelStar" + (levelLoaded - 1), 3);
					} else if (gameTime >= collectModeSetting.scoreTime.Star2) {
						star1.color = Color.white;
						star2.color = Color.white;
					PlayerPrefs.SetInt ("CMLevelStar" + (levelLoaded - 1), 2);
					} else if (gameTime >= collectModeSetting.scoreTime.Star1) {
						star1.color = Color.white;
					PlayerPrefs.SetInt ("CMLevelStar" + (levelLoaded - 1), 1);
					} else if (gameTime >= collectModeSetting.scoreTime.NoStar) {
					PlayerPrefs.SetInt ("CMLevelStar" + (levelLoaded - 1), 0);
					}

				if (PlayerPrefs.GetInt ("currentCMLevel") < levelLoaded) {
					PlayerPrefs.SetInt ("currentCMLevel", levelLoaded);
				}
				FinalTimeText.text = "Time: " + gameTime.ToString ("F1");
			}

			gamePanels.FinishPanel.active = true;
			gamePanels.lostPanel.active = false;
			gamePanels.puasedPanel.active = false;
			gamePanels.controlButtons.active = false;
			PuaseButton.active = false;
			gamePanels.CocpitPanel.active = false;

			// Freezes play and mutes this object's AudioSource and the music.
			Time.timeScale =0;
			audio.mute = true;
			Music.mute = true;

		}
		// Crash loss; the lostPanel check makes it fire once and keeps the time-out branch below
		// from repeating it.
		if (BodyTrigger.instanceBodyTrigger.lostAirplan && !gamePanels.lostPanel.active) {
			AirPlaneControl.instanceAirPlaneControl.transform.audio.loop = false;
			gamePanels.lostPanel.active = true;
			
			gamePanels.lostPanel.GetComponent<Animation>().Play("lostpanel");
			gamePanels.puasedPanel.active = false;
			gamePanels.controlButtons.active = false;
			gamePanels.CocpitPanel.active = false;
			PuaseButton.active = false;
			playerPlane.SetActive(false);
		}
		// The exact comparison with 0 works because MoveTowards clamps to exactly 0 rather than
		// overshooting.
		if(gameTime == 0 && !gamePanels.lostPanel.active){
			AirPlaneControl.instanceAirPlaneControl.transform.audio.loop = false;
			gamePanels.lostPanel.active = true;
			
			gamePanels.lostPanel.GetComponent<Animation>().Play("lostpaneltime");
			gamePanels.puasedPanel.active = false;
			gamePanels.controlButtons.active = false;
			gamePanels.CocpitPanel.active = false;
			PuaseButton.active = false;
			playerPlane.SetActive(false);
		}
		// Stops after the finish. Since Time.deltaTime is 0 while timeScale is 0, pausing also
		// freezes the countdown.
		if (!AirPlaneControl.instanceAirPlaneControl.gameFinish) {
			gameTime = Mathf.MoveTowards (gameTime, 0f, 1f * Time.deltaTime);
		}
		// In the last 10 seconds, shows the rounded countdown (9.6 shows "10") and enables its
		// sound.
		if(gameTime < 10){
			finishTime.SetActive(true);
			finishTime.GetComponent<Text>().text = gameTime.ToString("F0");
			finishTime.GetComponent<AudioSource>().enabled = true;
		}else{
		    finishTime.SetActive(false);
		}
		gameTimeText.text = gameTime.ToString ("F0");
		// Rotates 360 degrees per remaining second, so the arrow completes one turn each second.
		timeArrow.rectTransform.rotation = Quaternion.Euler (0, 0, gameTime * 360);
		altitudetext.text = ((int)playerPlane.transform.position.y).ToString () + " m";
		// The thousands needle turns 36 degrees per 1000 units and the hundreds needle 36 degrees
		// per 100. At a height of 250 they sit at -9 and -90 degrees.
		float alt = playerPlane.transform.position.y / 1000f;
		AltEzerArrow.rectTransform.rotation =Quaternion.Euler (0,0,-alt*36);
		alt = playerPlane.transform.position.y / 100f;
		AltSzazArrow.rectTransform.rotation = Quaternion.Euler (0,0,-alt*36);

		// Converts m/s to km/h, treating one unit as one metre.
		int speed = (int)(playerPlane.rigidbody.velocity.magnitude * 3.6f);
		speedtext.text = speed.ToString ();
		// Shows a take-off hint above 110 on the ground; otherwise hides the label only when 10 or
		// more seconds remain, so the countdown is not hidden.
		if (speed > 110 && playerPlane.GetComponent<AirPlaneControl> ().onGround) {
			finishTime.SetActive(true);
			finishTime.GetComponent<Text>().text = "Take off";
		}else if(gameTime >= 10){
			finishTime.SetActive(false);
		}

		Horizontalline.rectTransform.rotation = Quaternion.Euler (0, 0, playerPlane.transform.eulerAngles.z);

		// Gives 0 when level and a negative value when the nose is up; 30 degrees nose-up gives
		// -30/20 = -1.5, shifting the line down.
		float pitch = Vector3.Angle(Vector3.up, playerPlane.transform.forward) -90;

			pitch /=20f;
		Horizontalline.rectTransform.anchoredPosition= new Vector3 (0, pitch, 0);
		//radar
		radarSetting.radarPanel.rectTransform.rotation = Quaternion.Euler(0, 0, transform.eulerAngles.y - 180);
		
		
		// Needle angle is 30 - |forwardSpeed|/3.6×5 with a ±2 degree wobble; a forwardSpeed of 72
		// gives about -70 degrees.
		speedArrow.rectTransform.rotation = Quaternion.Euler (0, 0,-Mathf.Abs(AirPlaneControl.instanceAirPlaneControl.forwardSpeed)/3.6f* fixDegree 
		                                                      +(Mathf.PingPong (Time.time * 50, 4) - 2) +30);
		// Skips destroyed targets (Unity compares them equal to null), whose blips stay where last
		// drawn.
		int  passedTargets= 0;
		for (int i = 0; i < TargetListObject.Count; i++) {
			if (TargetListObject [i] != null) {
				drawTarget (TargetListObject [i].gameObject, TargetList [i]);
				if (TargetListObject [i].GetComponent<TriggerTarget> ().passed) {
					passedTargets++;
				}
			}
		}
		// The counted value feeds the finish block's score and star rating.
		if (gameMode == GameMode.TimeMode) {
			timeModeSetting.TargetsText.text = passedTargets.ToString () + "/" + TargetListObject.Count.ToString ();
			TMPassedTarget = passedTargets; 
		
		} else if (gameMode == GameMode.CollectMode) {
			// With maxDiamond at 0, collecting every star alone finishes the level.
			if (collectModeSetting.maxDiamond == collectModeSetting.passedDiamonds 
		    && collectModeSetting.maxStar == collectModeSetting.passedStars) {
					AirPlaneControl.instanceAirPlaneControl.gameFinish = true;
			}


				collectModeSetting.starText.text = collectModeSetting.passedStars.ToString () + "/" + collectModeSetting.maxStar.ToString ();
				collectModeSetting.diamondText.text = collectModeSetting.passedDiamonds.ToString () + "/" + collectModeSetting.maxDiamond.ToString ();
		} 
	}
}
/// <summary>
/// ExploreMode has no branch anywhere in GameUI, so none of the mode-specific scoring or level
/// loading runs for it.
/// </summary>
public enum GameMode
{
	TimeMode,
	CollectMode,
	ExploreMode,
}
