/*
 * Puts localized or custom text into a TextMeshPro label. On Start the translate mode picks either
 * the term's translation or the label's own current text, passed back through ApplyCustomText.
 * Both apply paths log an exception with the object and scene names when the text contains
 * "Missing Translation", and then set the label anyway. Subclasses can override both apply
 * methods.
 */
using I2.Loc;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LabelTranslator : MonoBehaviour
{
	[Header("Basic Config")]
	public LocalizedString			_I2Term;
	[SerializeField]
	protected bool					addDashesToButton;
	[SerializeField]
	protected bool					_useCustomLabel;
	[HideWhenFalse("_useCustomLabel")]
	[SerializeField]
	protected TextMeshProUGUI		_customLabel;
	[Space(10)]
	[SerializeField]
	protected TranslateMode			mode = TranslateMode.TranslateOnStart;

	private TextMeshProUGUI			_lebelRef;

	/// <summary>
	/// When a custom label is set, it wins on every read. Otherwise the first child TextMeshProUGUI
	/// is looked up once and cached.
	/// </summary>
	protected TextMeshProUGUI		_label
	{
		get {
			if (_useCustomLabel && _customLabel != null) {
				_lebelRef = _customLabel;
			} else if (_lebelRef == null) {
				_lebelRef = GetComponentInChildren<TextMeshProUGUI>();
			}
            return _lebelRef;
        }
	}
	
	protected virtual void Start()
	{
        // Text is only written while the application is playing, never in edit mode.
        if (!Application.isPlaying) {
            return;
        }
		if (mode == TranslateMode.TranslateOnStart) {
			ApplyTextFromTerm();
		} else if (mode == TranslateMode.UseTextValue) {
			// UseTextValue re-applies the existing label text, so it still passes the
			// missing-translation check and any subclass override.
			ApplyCustomText(_label.text);
		}
	}

	public virtual void ApplyTextFromTerm()
	{
        if (_I2Term.ToString().Contains("Missing Translation"))
        {
            Debug.LogException(new System.Exception(_I2Term + " on GameObject " + gameObject.name + ". SceneName: " + SceneManager.GetActiveScene().name));
        }
		_label.text = _I2Term;
	}

	public virtual void ApplyCustomText(string customText)
	{
        if (customText.Contains("Missing Translation"))
        {
            Debug.LogException(new System.Exception(customText + " on GameObject " + gameObject.name + ". SceneName: " + SceneManager.GetActiveScene().name));
        }
        _label.text = customText;
	}
}
