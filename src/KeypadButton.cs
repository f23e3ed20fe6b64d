/*
 * A keypad key that, when clicked while enabled and not over a UI element, passes itself to the
 * owning Closeup3_5's Pressed, which reads its KeyType.
 */
using UnityEngine;

public class KeypadButton : BaseComponent {

    public KeyType type;

    public enum KeyType {
        Zero,
        One,
        Two,
        Three,
        Four,
        Five,
        Six,
        Seven,
        Eighth,
        Nine,
        Enter,
        Restart
    }

    void OnMouseDown() {
        if (!isEnabled || IsPointerOverUIObject()) {
            return;    
        }
        ((Closeup3_5)main).Pressed(this);
    }
}
