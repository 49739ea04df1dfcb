/*
 * Keyboard counterpart of ControllerBinding: for example, KeyBinding(Activate, Return,
 * KeypadEnter, Space) has Primary Return and two alternatives.
 */
using UnityEngine;

public class KeyBinding {

    public GameButton GameButton { get; private set; }
    public KeyCode Primary { get; private set; }
    public KeyCode[] Alternatives { get; private set; }
    public bool HasAlternatives {
        get { return Alternatives.Length > 0; }
    }

	public KeyBinding(GameButton gameButton, KeyCode primary, params KeyCode[] secondaries) {
		this.GameButton = gameButton;
		this.Primary = primary;
		this.Alternatives = secondaries;
	}
}
