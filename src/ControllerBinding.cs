/*
 * Pairs one game button with a primary InControl control and optional alternatives. When no
 * alternatives are passed, params supplies an empty array, so HasAlternatives is false.
 */
using InControl;

public class ControllerBinding {

	public GameButton GameButton { get; private set; }
	public InputControl Primary { get; private set; }
	public InputControl[] Alternatives { get; private set; }

	public bool HasAlternatives {
		get { return Alternatives.Length > 0; }
	}

	public ControllerBinding(GameButton gameButton, InputControl primary, params InputControl[] secondaries) {
		this.GameButton = gameButton;
		this.Primary = primary;
		this.Alternatives = secondaries;
	}
}
