using UnityEngine;

public class Level : MonoBehaviour {
	public static Level instance;
	public int levelId;
	public string ambientMusic;
	public bool shakeAllowed;
	public Closeup[] closeupControllers;
	public virtual void InitLevel() { }
	public virtual void CloseupAction(string action) { }
	public virtual void Tapped(string tapId) { }
	public void HintEvent(BaseComponent component) { }
	public void GoBack() { }
	public void OpenCloseup(int id, int source = 0) { }
	public void EnableCloseup(int id, bool flag = true) { }
	public void EnableCloseupHint(int id, bool flag) { }
	public void OpenMainCamera() { }
	public void StartAmbientSounds() { }
	public void StopAmbientSounds() { }
	public void StartCutScene() { }
	public void StopCutScene() { }
	public void LevelComplete() { }
	public void Explode(float a, float b, float c, float d) { }
}
