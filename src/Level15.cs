/*
 * Controls level 15 by receiving action strings from its closeups and mirroring each change onto
 * the main scene and onto other closeups through their static instances. Objects such as the
 * medkit, cooler, bags and keys are toggled here, and the matching methods are called on
 * Closeup15_1, 15_4 and others. A red light blinks until the first lamp is lit, and lamps then
 * advance one at a time. Rotating both keys starts the engine. Pushing the lever shakes the
 * skyline and calls LevelComplete 4.7 s later.
 */
using UnityEngine;
using UnityEngine.UI;

public class Level15 : Level {
	public GameObject medkitClosed;
	public GameObject medkitOpened;
	public GameObject bottle;
	public GameObject bandage;
	public GameObject lid;
	public GameObject puzzlePart1;
	public GameObject puzzlePart2;
	public GameObject pipeBandage;
	public GameObject bagLeftOpen;
	public GameObject bagRightOpen;
	public GameObject gum;
	public GameObject key;
	public GameObject key2;
	public GameObject cooler;
	public GameObject coolerOpened;
	public GameObject frozenKey;
	public GameObject knife;
	public GameObject chairFar;
	public GameObject frozenKey2;
	public GameObject redKey;
	public Blink[] lamp;
	public Blink controlLights;
	public GameObject redLight;
	public GameObject buttonPressed;
	public GameObject lever;
	public GameObject skyline;
	public GameObject cat1;
	public GameObject cat2;
	public GameObject smoke;
	public GameObject character;
	public PressureArrow pipeArrow;
	public Blink LatitudeBlink;
	public Blink LongtitudeBlink;
	public Text Latitude;
	public Text Longtitude;
	public Text Locked;
	/// <summary>
	/// GetStatus fills these arrays from the first 16 entries of Closeup15_11's lights, so it needs
	/// at least 16 entries there. UpdatePuzzle indexes these arrays by levers.Length, so levers
	/// must not exceed 16.
	/// </summary>
	Vector3[] scales = new Vector3[16];
	bool[] lights = new bool[16];
	bool blueKeyRotated;
	bool redKeyRotated;
	bool lampLit;
	bool engineStarted;
	/// <summary>
	/// -1 means no lamp is lit yet. Each TurnOnNextLight call increments this first, so the first
	/// call lights lamp 0, and lamp needs an entry for every call.
	/// </summary>
	int currentLamp = -1;
	public GameObject[] levers;
	public GameObject[] memoryLights;

	public override void InitLevel () {
		levelId = 15;
		BlinkLight ();
		// Requires Closeup15_1.instance and Closeup15_4.instance to be assigned already.
		AssignTexts ();
	}

	void AssignTexts () {
		string text = Language.GetText ("level15_4Text0");

		Locked.text = text;
		Closeup15_1.instance.AssignText (text);
		Closeup15_4.instance.AssignText (text);
	}

	void BlinkLight () {
		// Each cycle fades up and then down for 0.5 s each before scheduling the next cycle. Once
		// lampLit is set, the loop stops at the next check, after the current cycle ends.
		if (lampLit) return;

		LeanTween.alpha (redLight, 1, 0.5f).setOnComplete (() => {
			LeanTween.alpha(redLight, 0f, 0.5f).setOnComplete(BlinkLight);
		});
	}

	public override void CloseupAction (string action) {
		switch (action) {
		case "MedKitOpened":
			OpenKit ();
			break;
		case "LidOpened": 
			OpenLid ();
			break;
		case "BandagePut": 
			PutBandage ();
			break;
		case "LeftBagOpened": 
			AnalyticsManager.TrackCustomEvent(AnalyticsManager.OPEN_LEFT_BAG);
			// The bag opens after 1 s through a name-based Invoke, so OpenLeftBag and OpenRightBag
			// must keep these exact names.
			Invoke ("OpenLeftBag", 1f);
			break;
		case "RightBagOpened": 
			AnalyticsManager.TrackCustomEvent(AnalyticsManager.OPEN_RIGHT_BAG);
			Invoke("OpenRightBag", 1f);
			break;
		case "KeyPut":
			ShowKeyprint (true);
			Closeup15_8.instance.EnableKeyTarget ();
			break;
		case "CoolerClosed":
			OpenCooler (false);
			// Closing the cooler also hides the keyprint that "KeyPut" showed.
			ShowKeyprint (false);
			break;
		case "CoolerOpened":
			OpenCooler (true);
			break;
		case "ChairPulled":
			EnableCloseup (4, true);
			EnableCloseup (11, true);
			PullChair ();
			break;
		case "FrozenKeyPut":
			PutFrozenKey ();
			break;
		case "RedKeyPut":
			PutRedKey ();
			break;
		case "MemoryPuzzleSolved":
			AnalyticsManager.TrackCustomEvent(AnalyticsManager.SOLVE_MEMORY_PUZZLE);
			EnableCloseup (11, false);
			Sounds.instance.Play("Computing");
			// ShowCoordinates also lights the next lamp.
			Invoke("ShowCoordinates", 1f);
			break;
		case "BlueKeyRotated":
			blueKeyRotated = true;
			KeyRotated ();
			break;
		case "RedKeyRotated":
			redKeyRotated = true;
			KeyRotated ();
			break;
		case "CoordinatesLocked":
			AnalyticsManager.TrackCustomEvent(AnalyticsManager.FIND_COORDINATES);
			LockCoordinates ();
			break;
		case "UpdateCoordinates":
			UpdateCoordinates ();
			break;
		case "LeverPushed":
			cat1.SetActive (false);
			cat2.SetActive (true);
			character.SetActive (true);
			Invoke ("PushLever", 1f);
			break;
		case "UpdatePuzzle":
			GetStatus ();
			UpdatePuzzle ();
			break;
		case "KeyFrozen":
			ShowFrozenKey ();
			break;
		}
	}

	void ShowFrozenKey () {
		key2.SetActive (true);
		Closeup15_1.instance.ShowFrozenKey ();
	}

	void LockCoordinates () {
		buttonPressed.SetActive (true);
		Locked.gameObject.SetActive (true);
		Longtitude.gameObject.SetActive (false);
		Latitude.gameObject.SetActive (false);
		Closeup15_1.instance.PressButton ();
		Closeup15_6.instance.CoordinatesLocked ();
	}

	void KeyRotated () {
		if (blueKeyRotated && redKeyRotated) {
			// Reports can repeat once both flags are set, and StartEngine's engineStarted guard
			// keeps the engine sequence to a single run.
			Invoke ("StartEngine", 1.2f);
		}
	}

	void StartEngine () {
		if (engineStarted) return;

		engineStarted = true;
		OpenMainCamera ();
		Sounds.instance.Play ("engineStart");
		ambientMusic = "helicopter4";
		StartAmbientSounds ();
		Closeup15_1.instance.KeysRotated ();
		Closeup15_4.instance.KeysRotated ();
		Closeup15_6.instance.EngineStarted ();
		Closeup15_8.instance.KeysRotated ();
		controlLights.Activate (0.5f);
	}

	void PutRedKey () {
		redKey.SetActive (true);
		Closeup15_1.instance.PutRedKey ();
		Closeup15_4.instance.PutRedKey ();
	}

	void PutFrozenKey () {
		frozenKey2.SetActive (true);
		Closeup15_1.instance.PutFrozenKey ();
		Closeup15_4.instance.PutFrozenKey ();
	}

	void PullChair () {
		chairFar.transform.localPosition = new Vector3 (-2.62f, -1.04f);
		Closeup15_2.instance.PullChair ();
	}

	void OpenCooler (bool flag) {
		cooler.SetActive (!flag);
		coolerOpened.SetActive (flag);
		Closeup15_1.instance.OpenCooler (flag);
	}

	void ShowKeyprint (bool flag) {
		key.SetActive (flag);
		Closeup15_1.instance.ShowKeyprint (flag);
	}

	void OpenLeftBag () {
		OpenCloseup (3, 0);
		Closeup15_3.instance.OpenLeftBag ();
		Closeup15_1.instance.OpenLeftBag ();
		bagLeftOpen.SetActive (true);
		gum.SetActive (true);
	}

	void OpenRightBag () {
		OpenCloseup (9, 0);
		Closeup15_9.instance.OpenRightBag ();
		Closeup15_1.instance.OpenRightBag ();
		bagRightOpen.SetActive (true);
		knife.SetActive (true);
	}

	void PutBandage () {
		pipeBandage.SetActive (true);
		smoke.SetActive (false);
		pipeArrow.SetValue (40f);
		// The first lamp lights 1 s after the pipe is fixed. That also sets lampLit, which ends
		// the red blink.
		Invoke ("TurnOnNextLight", 1f);
		Closeup15_1.instance.PipeFixed ();
		Closeup15_4.instance.PipeFixed ();
		Closeup15_6.instance.PipeFixed ();
		Closeup15_8.instance.PipeFixed ();
	}

	void OpenLid () {
		lid.SetActive (true);
		puzzlePart1.SetActive (true);
		puzzlePart2.SetActive (true);
		Closeup15_1.instance.OpenLid ();
	}

	void OpenKit () {
		medkitClosed.SetActive (false);
		medkitOpened.SetActive (true);
		bottle.SetActive (true);
		bandage.SetActive (true);
		Closeup15_1.instance.OpenKit ();
	}

	void TurnOnNextLight () {
		OpenMainCamera ();
		lampLit = true;

		if (currentLamp >= 0) {
			// Stops the previous lamp before activating the next one.
			lamp[currentLamp].Stop ();
		}

		currentLamp++;
		lamp[currentLamp].Activate (1f);
		Closeup15_1.instance.TurnOnLight (currentLamp);
		Closeup15_4.instance.TurnOnLight (currentLamp);
		Closeup15_8.instance.TurnOnLight (currentLamp);
	}

	void ShowCoordinates () {
		TurnOnNextLight ();
		LatitudeBlink.Activate (1f);
		LongtitudeBlink.Activate (1f);
		Closeup15_1.instance.ShowCooridnates ();
		Closeup15_4.instance.ShowCooridnates ();
	}

	void UpdateCoordinates () {
		// The coordinate strings are read from Closeup15_4's text fields, then copied to this
		// scene and to Closeup15_1.
		string latitude = Closeup15_4.instance.Latitude.text;
		string longtitude = Closeup15_4.instance.Longtitude.text;

		Latitude.text = latitude;
		Longtitude.text = longtitude;			

		Closeup15_1.instance.UpdateCoordinates (latitude, longtitude);
	}

	void PushLever () {
		OpenMainCamera ();
		lever.transform.position = new Vector3 (0.125f, -0.97f);

		// Starts at 1, so closeup controller 0 stays enabled while the rest are disabled.
		for (int i = 1; i < closeupControllers.Length; i ++) {
			EnableCloseup (i, false);
		}

		shakeAllowed = true;
		// Timeline relative to PushLever, which itself runs 1 s after "LeverPushed": the shake
		// starts at 0.5 s, the skyline zoom to scale 4 starts at 2.7 s and would end at 5.7 s, and
		// LevelComplete is called at 4.7 s.
		Invoke ("Shake", 0.5f);

		LeanTween.scale (skyline, new Vector3(4f, 4f), 3f).setDelay (2.7f).setEaseInOutQuint().setOnStart (()=>{Sounds.instance.Play ("chopper");});
		LeanTween.delayedCall (4.7f, LevelComplete);
	}

	void Shake () {
		Sounds.instance.Play ("quake", 0.7f);
		iTween.ShakePosition (skyline, new Vector3 (0.3f, 0.3f, 0.3f), 1.6f);
		iTween.ShakeRotation (skyline, new Vector3 (-0.4f, -0.4f, -0.4f), 1.6f);
		iTween.ScaleFrom (skyline, new Vector3 (1.3f, 1.3f, 1.3f), 1.6f);
		Explode (1.6f, 1.3f, 0.4f, 0.3f);
		// shakeAllowed is raised in PushLever just for this shake and is cleared once the shake
		// has started.
		shakeAllowed = false;
	}

	void GetStatus () {
		MemoryLight[] closeupLights = Closeup15_11.instance.lights;
		for (int i = 0; i < scales.Length; i ++) {
			// Vector3 is a struct, so the snapshot holds copies of the lever scales; later lever
			// changes don't affect it until GetStatus runs again.
			scales[i] = closeupLights[i].lever.transform.localScale;
			lights[i] = closeupLights[i].lightActive;
		}
	}

	void UpdatePuzzle () {
		
		for (int i = 0; i < levers.Length; i ++) {
			levers[i].transform.localScale = scales[i];
			memoryLights[i].SetActive (lights[i]);
		}
		Closeup15_1.instance.UpdatePuzzle (scales, lights);
		Closeup15_4.instance.UpdatePuzzle (scales, lights);
	}
}
