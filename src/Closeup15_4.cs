/*
 * Drives a control panel where a joystick pans a background map and updates longitude and latitude
 * readouts. Two tap buttons choose which axis moves, and a lock button checks the readouts against
 * a fixed target. The level calls the public methods to mirror key, lamp, pipe and lever state,
 * and Close reports back to it. A red light blinks until the first lamp is on.
 */
using UnityEngine;
using UnityEngine.UI;

public class Closeup15_4 : Closeup 
{
	public GameObject frozenKey;
	public GameObject redKey;
	public GameObject[] lamps;
	public GameObject lights;
	public GameObject redLight;
	public GameObject coordinates;
	public Rotator joystick;
	public GameObject bg;
	public float verticalSpeed = 80f;
	public float horizontalSpeed = 80f;
	/// <summary>
	/// SmoothDamp state for the background's motion.
	/// </summary>
	Vector3 velocity;
	/// <summary>
	/// A button tap sets one of xDirection and yDirection to 1 and the other to 0. Both start at 0,
	/// so the joystick moves nothing until an axis is chosen.
	/// </summary>
	int xDirection;
	int yDirection;
	float LatitudeMax = 90f;
	float LatitudeMin = -90f;
	float LongtitudeMax = 180f;
	float LongtitudeMin = -180f;
	/// <summary>
	/// Running longitude total, kept within -180 to 180 by ResetCoordinate.
	/// </summary>
	float distanceTravelled;

	public GameObject yellowUnpressed;
	public GameObject purpleUnpressed;
	public Text Longtitude;
	public Text Latitude;

	Vector2 currentCoordinates = new Vector2();
	Vector2 correctCoordinates = new Vector2(100.5f, -50.5f);

	Color defaultLongtitudeColor;
	Color defaultLatitudeColor;

	public Text Locked;
	/// <summary>
	/// Decides only whether the moving sound plays.
	/// </summary>
	bool controlsEnabled = false;

	public GameObject lockPressed;
	public PressureArrow pipeArrow;
	public Blink LockedBlink;

	public GameObject[] levers;
	public GameObject[] memoryLights;

	public EnvironmentSound movingSound;

	public static Closeup15_4 instance;
	/// <summary>
	/// Background target. A y of 2.2 is the middle of the 0 to 4.4 range, which UpdateCoordinates
	/// reads as latitude 0.
	/// </summary>
	Vector3 bgTarget = new Vector3(0, 2.2f);

	public override void Init() { 
		instance = this;
		BlinkLight();
		// These saved colours are what ChangeToDefaultColor restores after a wrong lock.
		defaultLatitudeColor = Latitude.color;
		defaultLongtitudeColor = Longtitude.color;
	}

	void BlinkLight() {
		if(lamps[0].activeSelf) {
			return;
		}

		// Fades the light in and out over 0.5 seconds each, then calls itself. The loop checks
		// lamps[0] once per second and stops once that lamp is active.
		LeanTween.alpha(redLight, 1f, 0.5f).setOnComplete(()=>{LeanTween.alpha(redLight, 0f, 0.5f).setOnComplete(BlinkLight);});
	}

	public override void Tapped(string tapId) {
		switch(tapId) {
			case "keys":
				level.OpenCloseup(8);
				break;
			case "puzzle":
				level.OpenCloseup(11);
				break;
			case "moveHorizontal":
				controlsEnabled = true;
				Sounds.instance.Play("ClickDistinct", 1f, true);
				yellowUnpressed.SetActive(false);
				purpleUnpressed.SetActive(true);
				xDirection = 1;
				yDirection = 0;
				break;
			case "moveVertical":
				controlsEnabled = true;
				Sounds.instance.Play("ClickDistinct", 1f, true);
				yellowUnpressed.SetActive(true);
				purpleUnpressed.SetActive(false);
				xDirection = 0;
				yDirection = 1;
				break;
			case "lockCoordinates":
				controlsEnabled = false;
				Sounds.instance.Play("doubleClick");
				lockPressed.SetActive(true);

				EnableControls(false);
				// The lock is checked 0.3 seconds later, after the pressed button is shown and the
				// controls are disabled.
				Invoke("LockCoordinates", 0.3f);
				
			break;
			default:
				break;
		}
	}

	public override void ComponentAction(BaseComponent component, float value, string action = "") {
		if(component.gameObject.name == "joystickAngle" && action != "release") {
			UpdatePlayerPosition();
		}

		if(component.gameObject.name == "joystickAngle" && action == "release") {
			joystick.targetAngle = 0;
			movingSound.gameObject.SetActive(false);
		}
	}

	void UpdatePlayerPosition() {
		if(controlsEnabled && (joystick.currentAngle > 1 || joystick.currentAngle < -1)) {
			movingSound.gameObject.SetActive(true);
		} else {
			movingSound.gameObject.SetActive(false);
		}
		
		// Example: an angle of 40 with horizontalSpeed 80 moves the target x by -0.5 per call. The
		// unchosen axis has direction 0 and does not move.
		bgTarget.x += -joystick.currentAngle / this.horizontalSpeed * xDirection;
		bgTarget.y += -joystick.currentAngle / this.verticalSpeed * yDirection;
		bgTarget.y = Mathf.Clamp(bgTarget.y, 0, 4.4f);

		bg.transform.localPosition = Vector3.SmoothDamp(bg.transform.localPosition, bgTarget, ref this.velocity, 0.1f);

		UpdateCoordinates();
	}

	void UpdateCoordinates() {
		// Maps target y from 0..4.4 onto latitude 90..-90 and rounds to the nearest 0.5. For
		// example, y 3.3 gives InverseLerp 0.75 and latitude -45.
		currentCoordinates.y = Mathf.Round(Mathf.Lerp(this.LatitudeMax, this.LatitudeMin, Mathf.InverseLerp(0, 4.4f, this.bgTarget.y)) * 2f) / 2f;
		// Longitude comes from its own running total, not from the background x. It is rounded to
		// 0.5 steps and then wrapped.
		this.distanceTravelled += joystick.currentAngle / this.horizontalSpeed * xDirection;
		currentCoordinates.x = Mathf.Round(distanceTravelled * 2f) / 2f;
		ResetCoordinate(ref currentCoordinates.x, LongtitudeMin, LongtitudeMax);
		ResetCoordinate(ref distanceTravelled, LongtitudeMin, LongtitudeMax);
		
		Longtitude.text = CoordinatesToText(currentCoordinates.x);
		Latitude.text = CoordinatesToText(currentCoordinates.y);
	}

	void ResetCoordinate(ref float value, float coordinateMin, float coordinateMax) {
		// A value past either bound jumps to the other bound, so 180.5 becomes -180 and -180.5
		// becomes 180.
		if(value > coordinateMax) {
			value = coordinateMin;
		} else if (value < coordinateMin) {
			value = coordinateMax;
		}
	}

	void LockCoordinates() {
		
		// Both sides go through the same one-decimal formatting, so a reading matches when it
		// prints the same as the target.
		if(CoordinatesToText(currentCoordinates.x) == CoordinatesToText(correctCoordinates.x) && CoordinatesToText(currentCoordinates.y) == CoordinatesToText(correctCoordinates.y)) {
			level.CloseupAction("CoordinatesLocked");
			OnComplete();
			this.joystick.Enable(false);
			this.LockedBlink.Activate();
			
			Latitude.gameObject.SetActive(false);
			Longtitude.gameObject.SetActive(false);
		} else {
			IndicateWrongCoordinates();
			// On a miss, the lock button pops back up and the axis and lock buttons work again.
			EnableControls(true);
			lockPressed.SetActive(false);
		}
	}

	void IndicateWrongCoordinates() {
		Sounds.instance.Play("wrong");
		ChangeColor(new Color(0.8f, 0, 0, 1f), Longtitude);
		ChangeColor(new Color(0.8f, 0, 0, 1f), Latitude);
		// Red shows for 0.2 seconds before the stored colours return.
		Invoke("ChangeToDefaultColor", 0.2f);
	}

	void ChangeColor(Color color, Text text) {
		text.color = color;
	}

	void ChangeToDefaultColor() {
		ChangeColor(defaultLongtitudeColor, Longtitude);
		ChangeColor(defaultLatitudeColor, Latitude);
	}

	void EnableControls(bool flag) {
		EnableTapArea("moveHorizontal", flag);
		EnableTapArea("moveVertical", flag);
		EnableTapArea("lockCoordinates", flag);
	}

	string CoordinatesToText(float coordinate) {
		return coordinate.ToString("F1");
	}

	public void PutFrozenKey() {
		frozenKey.SetActive(true);
	}

	public void PutRedKey() {
		redKey.SetActive(true);
	}

	public void TurnOnLight(int index) {
		lamps[index].SetActive(true);
	}

	public void KeysRotated() {
		lights.SetActive(true);
	}

	public void ShowCooridnates() {
		// Shows the coordinate panel, enables its buttons and allows skipping.
		EnableControls(true);
		canSkip = true;
		coordinates.SetActive(true);
	}

	public void AssignText(string locked) {
		this.Locked.text = locked;
	}

	public override void Close() {
		// Closing this view only reports UpdateCoordinates to the level.
		level.CloseupAction("UpdateCoordinates");
	}

	public void PipeFixed() {
		pipeArrow.SetValue(40);
	}

	public void UpdatePuzzle(Vector3[] scales, bool[] bools) {
		// scales and bools must each have at least levers.Length entries, and memoryLights must be
		// at least as long as levers.
		for(var i = 0; i < levers.Length; i++) {
			levers[i].transform.localScale = scales[i];
			memoryLights[i].SetActive(bools[i]);
		}
	}

	public override void SkipPuzzle() {
		base.SkipPuzzle();
		EnableControls(false);
		Invoke("FinishPuzzle", 0.7f);
	}

	void FinishPuzzle() {
		Sounds.instance.Play("doubleClick");
		lockPressed.SetActive(true);
		// With the target copied in, the LockCoordinates call below takes its success branch
		// directly, without the usual delay.
		this.currentCoordinates = this.correctCoordinates;
		
		Longtitude.text = CoordinatesToText(currentCoordinates.x);
		Latitude.text = CoordinatesToText(currentCoordinates.y);
		LockCoordinates();
		// Pans the background over 0.5 seconds to an x equal to the target longitude value and a y
		// of 3.2.
		LeanTween.moveLocal(bg, new Vector3(correctCoordinates.x, 3.2f), 0.5f);
	}
}
