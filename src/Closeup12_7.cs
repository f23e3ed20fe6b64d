/*
 * A small arcade shooter that runs inside a closeup. Inserting a token tweens it down and then
 * starts a round. The joystick steers the player ship, and Fire spawns bullets that report back
 * through CheckHit. A repeating Move call steps the invader formation and first runs
 * CheckComplete, which schedules GameOver once an invader sinks low enough or none are alive.
 * Beating the high score in GameOver, or skipping, completes the puzzle, and Open and Close both
 * run GameOver to reset the machine.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;


public class Closeup12_7 : Closeup {

	public static Closeup12_7 instance;

	private Vector3 velocity;

	public GameObject token;
	public GameObject tokenTarget;
	public GameObject endGameText;
	public Text gameOver, insertToken, scoreHeader, hiScoreHeader, hiScore, score;

	public GameObject bulletPrefab;
	public GameObject effectPrefab;

	private Vector3 playerTarget;
	private readonly Vector3 playerStart = new Vector3(0f,-0.915f,0f);

	public Invader[] invaders;
	public GameObject invadersGroup;
	private readonly Vector3 invadersStart = new Vector3(0.4f,-2.37f,0f);
	private Vector3 invadersTarget = new Vector3(0.4f,-2.37f,0f);
	public float invadersSpeed = 0.4f;
	private float xIncrement = 0.2f;
	private float yIncrement = 0.2f;

	private int currentScore = 0;

	private readonly float fireFrequency = 0.25f;
	private float lastFireTime = 0f;
	private bool gameRunning = false;
	private float leftLimit  = 2f;
	private float rightLimit = -1f;

	public GameObject player;

	public Rotator joystick;
	public JoystickButton joystickButton;

	private int highScore = 450;

	public override void Init() {
		instance = this;
		SetUpLanguage();
		playerTarget = playerStart;
	}

	private void SpawnInvaders() {
		invadersGroup.transform.localPosition = invadersStart;
		invadersTarget = invadersStart;
		EnableInvaders(true);
		// The first step happens after one interval. GameOver cancels this schedule before a new
		// token can be inserted, so repeated rounds don't stack extra Move calls.
		InvokeRepeating("Move", invadersSpeed, invadersSpeed);
	}

	private void EnableInvaders(bool flag) {
		foreach (Invader i in invaders) {
			i.gameObject.SetActive(flag);
		}
	}

	private void SetUpLanguage() {
		gameOver.text = Language.GetText("level12_7Text1");
		insertToken.text = Language.GetText("level12_7Text2");
		scoreHeader.text = Language.GetText("level12_7Text3");
		hiScoreHeader.text = Language.GetText("level12_7Text4");
	}

	public override void ComponentAction(BaseComponent component, float value, string action = "") {
        if (component.gameObject.name == "tokenTarget") InsertToken();

		if (component.gameObject.name == "joystickAngle" && action != "release" && gameRunning) {
			UpdatePlayerPosition();
		}
        if (component.gameObject.name == "joystickAngle" && action == "release") {
            joystick.targetAngle = 0;
        }
	}

	private void UpdatePlayerPosition() {
		// Each joystick update nudges the target: an angle of 40 moves it by -0.5, and the clamp
		// keeps the ship within ±3.83.
		playerTarget.x += -joystick.currentAngle/80;
		playerTarget.x = Mathf.Clamp(playerTarget.x, -3.83f, 3.83f);
		player.transform.localPosition = Vector3.SmoothDamp(player.transform.localPosition, playerTarget , ref velocity, 0.1f);
	}

	private void InsertToken() {
		level.CloseupAction("TokenUsed");
		tokenTarget.SetActive(false);
		token.transform.localPosition = new Vector3(-3.099554f, -3.025f);
		token.SetActive(true);
		LeanTween.moveLocalY(token, -4.655f, 0.75f).setEaseInCirc().setOnComplete(StartGame);
	}

	private void StartGame() {
        // Skipping is only offered while the puzzle is still unsolved.
        if (!isComplete) canSkip = true;
		gameRunning = true;
		token.SetActive(false);
		endGameText.SetActive(false);
		SpawnInvaders();
		score.text = "0";
		currentScore = 0;
		playerTarget = playerStart;
		player.transform.localPosition = playerStart;
		player.SetActive(true);
	}

	private void GameOver() {
		gameRunning = false;
		CancelInvoke("Move");
		canSkip = false;
		EnableInvaders(false);
		joystick.dragging = false;
		endGameText.SetActive(true);

		tokenTarget.SetActive(true);

		// The comparison is strict, so a round scoring exactly the starting 450 does not complete
		// the puzzle.
		if (currentScore > highScore) {
			highScore = currentScore;
			hiScore.text = score.text;
            if (!isComplete) PuzzleComplete();
		}

		if (!isComplete) level.CloseupAction("EnableTokenHint");
	}

	private void PuzzleComplete() { 
		tokenTarget.GetComponent<UseTarget>().hasHint = false;
		level.CloseupAction("ArcadePuzzleComplete");
		OnComplete();
	}

	public void Fire() {
		// This allows at most one shot per 0.25 seconds of game time.
		if (gameRunning && Time.time > lastFireTime + fireFrequency) {
			lastFireTime = Time.time;
			Sounds.instance.Play("8bitShot");
			Vector2 pos = player.transform.localPosition;
			pos.y = -0.8f;
			Bullet b = Instantiate(bulletPrefab, pos, Quaternion.Euler(0,0,0), transform).GetComponent<Bullet>();
			b.main = this;
			b.Fire();
		}

	}

	private void Move() {
		CheckComplete();
		// The group jumps to the target computed on the previous call, and only then is the next
		// target worked out.
		invadersGroup.transform.localPosition = invadersTarget;
		invadersTarget.x += xIncrement;
		// For example, x steps 0.4, 0.6, … until it reaches 2. The formation then drops 0.2, the
		// step flips to -0.2, and x is pulled back to 1.8 so it never passes the limit.
		if (invadersTarget.x >= leftLimit || invadersTarget.x <= rightLimit) {
			invadersTarget.y -= yIncrement;
			xIncrement = -xIncrement;
			invadersTarget.x += xIncrement;
		}
	}

	private void CheckComplete() {
		// This uses world-space y. A living invader at or below -0.6 destroys the ship, and
		// GameOver follows one second later.
		if (invaders.Any(i => i.isAlive() && i.transform.position.y <= -0.6f)) {
			CancelInvoke("Move");
			Sounds.instance.Play("playerDeath");
			Instantiate(effectPrefab, player.transform.position, Quaternion.Euler(0,0,0), transform);
			player.SetActive(false);
			Invoke("GameOver", 1f);
		}
		else if (invaders.All(i => !i.isAlive())) {
			Invoke("GameOver", 1f);
			CancelInvoke("Move");
		}
	}

	public void CheckHit(Bullet bullet) {
		foreach (Invader i in invaders) {
			if (i.isAlive() && Vector3.Distance(bullet.transform.position, i.transform.position) <= i.threshHold) {
				i.Kill();
				bullet.Kill();
			}
		}
	}

	public override void Close() {
		GameOver();
		joystickButton.SetState(false);
	}

	public override void Open(int source = 0) {
		base.Open();
		GameOver();
	}

	public override void SkipPuzzle() {
		base.SkipPuzzle();
		GameOver();
		Invoke("FinishPuzzle", 0.8f);
	}

	/// <summary>
	/// After a skip, the high score becomes 10 above its current value and the puzzle is marked
	/// complete.
	/// </summary>
	private void FinishPuzzle() {
		highScore += 10;
		hiScore.text = highScore.ToString();
		PuzzleComplete();
	}

	public void UpdatePoints(int points) {
		currentScore += points;
		score.text = currentScore.ToString();
	}

}
