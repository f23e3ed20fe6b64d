/*
 * Cell closeup with two steps. The closed-cell tappable starts disabled. Activating padlock1
 * reports "CellUnlocked", cross-fades the two padlocks, slides padlock2 along a spline and enables
 * the cell. Activating the cell then fades in the open cell and, once that fade completes, enables
 * tap area closeupBtn7.
 */
using UnityEngine;

public class Closeup2_4 : Closeup {
		public static Closeup2_4 instance;

		public GameObject cellClosed;
		public GameObject cellOpened;
		public GameObject padlock2;
		public GameObject padlock1;
		public Tappable closedCell;
		/// <summary>
		/// Local-space spline points for padlock2's 0.5 s slide. The last point is written twice.
		/// </summary>
		readonly Vector3[] path = {
			new Vector3 (-1.36f, -1.73f),
			new Vector3 (-2.07f, -1.09f),
			new Vector3 (-3.2f, -0.62f),
			new Vector3 (-4.02f, -1f),
			new Vector3 (-4.1f, -2.035f),
			new Vector3 (-4.1f, -2.035f)
		};

		public override void Init () {
			instance = this;
			closedCell.Enable (false, true);
		}

		/// <summary>
		/// The source argument is not passed on, so base.Open receives its own default value.
		/// </summary>
		public override void Open (int source = 0) {
			base.Open ();
		}

		public override void ComponentAction (BaseComponent component, float value, string action = "") {
			if (component.gameObject.name == "padlock1") {
				UnlockCell ();
			}

			if (component.gameObject.name == "cellClosed") {
				// Disabling the cell first keeps a second activation from replaying the open
				// sequence.
				component.Enable (false, true);
				OpenCell ();
			}
		}

		void UnlockCell () {
			level.CloseupAction ("CellUnlocked");
			LeanTween.alpha (padlock1, 0f, 0.6f);
			LeanTween.alpha (padlock2, 1f, 0.6f);
			LeanTween.moveSplineLocal (padlock2, path, 0.5f);
			closedCell.Enable (true, true);
		}

		void OpenCell () {
			level.CloseupAction ("CellOpened");
			Sounds.instance.Play ("metalOpen");
			LeanTween.alpha (cellClosed, 0f, 0.6f);
			LeanTween.alpha (cellOpened, 1f, 0.6f).setOnComplete (EnableCellarCloseup);
		}

		void EnableCellarCloseup () {
			EnableTapArea ("closeupBtn7");
		}
}
