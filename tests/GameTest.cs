using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Base of the tests: each test starts on a new, empty scene with a camera and an event
// system, its saved data in a new folder, and ends with no exception in the engine's log.
public abstract class GameTest : IDisposable {

	protected GameTest() {
		Host.Reset();
		// A new folder per test keeps saved data apart; PlayerPrefs is reloaded after the path
		// changes.
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "StrangerCasesTests", Guid.NewGuid().ToString("N"));
		PlayerPrefs.Reload();
		// LevelScene places the inventory slots for this 1920x1080 screen.
		Screen.SetResolution(1920, 1080, false);
		GameObject camera = new GameObject("Main Camera", typeof(Camera));
		camera.tag = "MainCamera";
		// At z -10, parts at z 0 are in front of the camera.
		camera.transform.position = new Vector3(0, 0, -10);
		new GameObject("EventSystem", typeof(EventSystem));
		// the promo host is this machine, where nothing answers: the web config fails and the shipped one is used
		typeof(Promo).GetField("BASE_URL", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, "http://127.0.0.1:1/");
	}

	// frames run until the promo config has been tried and the shipped one is in
	protected static void WaitForPromo() {
		// At most 300 frames with 10 ms sleeps, about 3 s, before the assertion fails.
		for (int i = 0; i < 300 && !Promo.imagesLoaded; i++) {
			System.Threading.Thread.Sleep(10);
			Host.Step();
		}
		Assert.True(Promo.imagesLoaded);
	}

	public virtual void Dispose() {
		// Any error Host caught during the test fails it here.
		Assert.Empty(Host.errors);
	}

	// A new object named name with a component T (and a collider, so it can be touched).
	protected static T Make<T>(string name, Transform parent = null) where T : Component {
		// UI types get a RectTransform and no collider; others get a BoxCollider2D so they can be
		// touched.
		bool ui = typeof(UnityEngine.UI.Graphic).IsAssignableFrom(typeof(T)) || typeof(UnityEngine.UI.Button).IsAssignableFrom(typeof(T));
		GameObject go = ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name, typeof(BoxCollider2D));
		if (parent != null) go.transform.SetParent(parent, false);
		// A Transform cannot be added, so the object's own is returned.
		return typeof(T) == typeof(Transform) || typeof(T) == typeof(RectTransform) ? (T)(Component)go.transform : go.AddComponent<T>();
	}

	// Sets each unset public field of a component that holds a game object or a component
	// to a new child object named like the field, as the scene would; arrays become empty.
	// Fields of a level or a closeup are left to the level, which sets them.
	// The new components' own fields are filled too, down to the given depth.
	protected static T Fill<T>(T component, int depth = 2) where T : Component {
		foreach (FieldInfo f in component.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)) {
			// Set fields are kept; a destroyed Unity object compares equal to null and counts as
			// unset.
			if (f.GetValue(component) is object value && !(value is UnityEngine.Object o && o == null)) continue;
			Type type = f.FieldType;
			if (type == typeof(GameObject)) {
				f.SetValue(component, Make<Transform>(f.Name, component.transform).gameObject);
			} else if (typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && !typeof(Level).IsAssignableFrom(type) && !typeof(Closeup).IsAssignableFrom(type)) {
				// Make is generic, so reflection calls it with the field's runtime type.
				Component made = (Component)typeof(GameTest).GetMethod(nameof(Make), BindingFlags.NonPublic | BindingFlags.Static)
					.MakeGenericMethod(type).Invoke(null, new object[] { f.Name, component.transform });
				// The depth stops the filling, even for types that hold their own type.
				if (depth > 1) Fill(made, depth - 1);
				f.SetValue(component, made);
			} else if (type.IsArray && typeof(UnityEngine.Object).IsAssignableFrom(type.GetElementType())) {
				f.SetValue(component, Array.CreateInstance(type.GetElementType(), 0));
			}
		}
		return component;
	}
}
