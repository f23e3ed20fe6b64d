/*
 * A static hub for inventory events: FireInventoryEvent calls every OnInventoryEvent subscriber
 * and does nothing when there are none.
 */
using UnityEngine;

public static class EventManager {
	public enum InventoryEventType { Select, Deselect, Combine, Collect }
	public delegate void InventoryEventHandler(InventoryEventType type, InventoryItem item);
	public static event InventoryEventHandler OnInventoryEvent;

	public static void FireInventoryEvent(InventoryEventType type, InventoryItem item) {
		// Invoking an event with no subscribers would throw on the null delegate.
		if (OnInventoryEvent != null) {
			OnInventoryEvent(type, item);
		}
	}
}
