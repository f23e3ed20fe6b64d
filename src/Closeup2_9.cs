/*
 * Runs a flashlight close-up in which a light circle cuts through the background to reveal a
 * hidden bolt. Selecting or deselecting the "Level2Flashlight" inventory item switches the light
 * and resets it to its start point. While the pointer is held, Update moves the light toward the
 * cursor each frame and pushes its position and size into the cutout shaders. From the light's
 * distance to the bolt, the same step decides whether the bolt can be clicked and whether the
 * reveal hint stays.
 */
using UnityEngine;

public class Closeup2_9 : Closeup
{
	public static Closeup2_9 instance;

	public SpriteRenderer background;
	public SpriteRenderer bolt;
	public Interactable boltScript;
	public Tappable boltRevealHint;

	/// <summary>
	/// Set only by ShowFlashlight; while false, OnMouseDown does nothing and the hint stays hidden.
	/// </summary>
	public bool flashlightOn;

	/// <summary>
	/// Light radius sent to the shaders: 4 when on, 0 when off, so with the light off no distance
	/// passes the bolt test.
	/// </summary>
	float size;
	Vector3 position;
	Vector3 targetPosition;
	bool dragging;
	public float smoothing = 0.1f;
	readonly Vector3 startPosition = new Vector3(-3f, 0, 0f);

	/// <summary>
	/// SmoothDamp carries speed in this field between frames, so it must not be reset in Update.
	/// </summary>
	Vector3 velocity = Vector3.zero;

	public override void Init()
	{
		instance = this;

		// Removing the handler first keeps a repeated Init from subscribing it twice.
		EventManager.OnInventoryEvent -= HandleInventoryEvent;
		EventManager.OnInventoryEvent += HandleInventoryEvent;

		UpdateFlashlight();
	}

	void OnDisable()
	{
		// A release that happens while the object is disabled never reaches OnMouseUp, so clearing
		// the flag here stops the light following the cursor afterwards.
		dragging = false;
	}

	void OnDestroy()
	{
		EventManager.OnInventoryEvent -= HandleInventoryEvent;
	}

	void OnMouseDown()
	{
		if (!flashlightOn) return;

		dragging = true;
		if (boltRevealHint != null)
		{
			try
			{
				// The hint is reported once, on the first drag, and then destroyed so it cannot be
				// reported again.
				Level.instance.HintEvent(boltRevealHint);
			}
			catch (System.Exception)
			{
			}

			Destroy(boltRevealHint.gameObject);
		}
	}

	void OnMouseUp()
	{
		dragging = false;
	}

	void Update()
	{
		if (dragging) targetPosition = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 10));
		// Forced on every frame, even when the target came from ScreenToWorldPoint, because the
		// bolt test below measures distance in all three axes.
		targetPosition.z = -10f;

		position = Vector3.SmoothDamp(position, targetPosition, ref velocity, smoothing);
		UpdateFlashlight();
	}

	public override void UpdateChild()
	{
		UpdateFlashlight();
	}

	void HandleInventoryEvent(EventManager.InventoryEventType type, InventoryItem item)
	{
		if (type == EventManager.InventoryEventType.Select && item.type == "Level2Flashlight")
		{
			ShowFlashlight(true);
		}
		else if (type == EventManager.InventoryEventType.Deselect && item.type == "Level2Flashlight")
		{
			ShowFlashlight(false);
		}
	}

	void UpdateFlashlight()
	{
		if (background == null) return;

		background.material.SetVector("_CutoutParams", new Vector4(position.x, position.y, size, 6));

		if (bolt != null)
		{
			bolt.material.SetVector("_CutoutParams", new Vector4(position.x, position.y, size, 6));

			float offset = Vector3.Distance(position, bolt.transform.localPosition);
			// Uses half the radius, so with size 4 the bolt is only clickable while the light's
			// centre is less than 2 units from it.
			boltScript.Enable(offset < size / 2, true);
		}

		if (boltRevealHint != null)
		{
			// The hint shows only while the light is on and the bolt is still hidden, and it is
			// destroyed as soon as the bolt becomes clickable.
			boltRevealHint.Enable(boltScript.isEnabled == false && flashlightOn, true);

			if (boltScript.isEnabled == true)
			{
				Destroy(boltRevealHint.gameObject);
			}
		}
	}

	void ShowFlashlight(bool flag)
	{
		flashlightOn = flag;
		size = flashlightOn ? 4 : 0;

		position = startPosition;
		targetPosition = startPosition;

		UpdateFlashlight();
	}

	public override void Close()
	{
		// The flashlight leaves the inventory only once the bolt object no longer exists, so
		// closing before that keeps the item.
		if (bolt == null)
		{
			Inventory.instance.RemoveItemOfType("Level2Flashlight");
		}
	}
}
