/*
 * Runs a monitor puzzle in which each monitor must show its correct camera. Skipping is allowed
 * only after the blinds were seen and while the puzzle is unsolved. A skip then sets every monitor
 * to its correct camera and disables the buttons after 0.7 s.
 */
using UnityEngine;
using System.Linq;

public class Closeup3_7 : Closeup 
{
	public static Closeup3_7 instance;

	public Monitor [] monitors;
	public MonitorButton [] buttons;

	bool blindsSeen;

	public override void Init()
	{
		instance = this;
		SetMonitorsInitialCamera();
	}

	void SetMonitorsInitialCamera()
	{
		foreach (Monitor monitor in monitors)
		{
			// Every monitor starts on camera 0.
			monitor.SetImage(0);
		}
	}

	public override void SkipPuzzle()
	{
		base.SkipPuzzle();
		Invoke("FinishPuzzle", 0.7f);
	}

	void FinishPuzzle()
	{
		Sounds.instance.Play("ButtonClean");

		foreach (Monitor monitor in monitors)
		{
			monitor.SetImage(monitor.correctCam);
			// The image and currentCam are both set, so IsSolved reports true afterwards.
			monitor.currentCam = monitor.correctCam;
		}

		foreach (MonitorButton button in buttons)
		{
			button.enabled = false;
		}
	}

	public void EnableSkip()
	{
		// Must be called again whenever blindsSeen or the monitors change, since canSkip is not
		// updated on its own.
		canSkip = (blindsSeen && !IsSolved());
	}

	public void BlindsSeen()
	{
		blindsSeen = true;
		EnableSkip();
	}

	bool IsSolved()
	{
		// All returns true for an empty monitors array.
		return monitors.All(m => m.currentCam == m.correctCam);
	}
}
