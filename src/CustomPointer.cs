/*
 * Drives an on-screen pointer image inside its parent canvas and keeps a single instance of
 * itself. Every frame, Update clamps the pointer's anchored position to the canvas rectangle and
 * mirrors it into screenPos. MovePointerTo jumps the pointer straight to a given point.
 * SwitchPrecisionMode toggles between the normal and precise presets of speed, color and touch
 * speed, and briefly shows a colored mode label.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using TMPro;



public class CustomPointer : MonoBehaviour {
    // Singleton
    public static CustomPointer Instance;

    [Header("Normal Options")]
    public float normalControllerSpeed = 850;
    public float normalTouchSpeed = 1;
    public Color normalPointerColor;

    [Header("Precision Options")]
    public float preciseControllerSpeed = 180;
    public float precisionTouchSpeed = 0.3f;
    public Color precisePointerColor;

    [Header("Apple TV Focus Options")]
    public float focushSwitchTreshold = 0.3f;

    [Header("Sprites")]
    public Sprite normalSprite;
    public Sprite clickSprite;

    RectTransform myCanvasRect;
    RectTransform myRect;
    Image myImage;
    TextMeshProUGUI modeInfoText;
    FaderUITMText modeInfoFader;

    float controllerPointerSpeed;
    [HideInInspector]
    public Vector3 screenPos = new Vector3(1024, 768, 10);
    /// <summary>
    /// -1 means no speed has been chosen yet; Start falls back to normalTouchSpeed only if
    /// SwitchPrecisionMode has not already set one.
    /// </summary>
    float touchSpeed = -1;

    Vector3 pos;


    void Awake () 
    {
		// The first instance to wake becomes Instance; any later one destroys its whole game
		// object.
		if(Instance == null) Instance = this;
		else if(Instance != this) Destroy(gameObject);
	}

    // Use this for initialization
    void Start () {
        myCanvasRect = transform.parent.GetComponent<RectTransform>();
        myRect = GetComponent<RectTransform>();
        myImage = GetComponent<Image>();
        modeInfoText = transform.parent.GetComponentInChildren<TextMeshProUGUI>();
        modeInfoFader = transform.parent.GetComponentInChildren<FaderUITMText>();

        if (touchSpeed == -1)
        {
            touchSpeed = normalTouchSpeed;
        }
        controllerPointerSpeed = normalControllerSpeed;
        myImage.color = normalPointerColor;
        myImage.sprite = normalSprite;
    }
	
	// Update is called once per frame
	void Update () {
        // Clamps against the canvas rect's size, so on a 1920-wide canvas an x of -12 becomes 0
        // and 2000 becomes 1920. anchoredPosition is a Vector2, so pos and screenPos end up with z
        // 0.
        pos = myRect.anchoredPosition;
        pos.x = Mathf.Clamp(pos.x, 0, myCanvasRect.rect.width);
        pos.y = Mathf.Clamp(pos.y, 0, myCanvasRect.rect.height);
        myRect.anchoredPosition = pos;

        screenPos = pos;
    }

    public void MovePointerTo(Vector3 newPos)
    {
        pos = newPos;
        // Fetched here because this can be called before Start has cached the component.
        if (myRect == null) myRect = GetComponent<RectTransform>();
        myRect.anchoredPosition = pos;
        screenPos = pos;
    }

    public void SetPointerVisible(bool setVisible)
    {
        if (setVisible == true)
        {
            if (myImage == null) myImage = GetComponent<Image>();
            myImage.enabled = true;
        }
        if (setVisible == false)
        {
            if (myImage == null) myImage = GetComponent<Image>();
            myImage.enabled = false;
        }
    }


    public void SwitchPrecisionMode()
    {
        // The current mode is inferred from the current speed; if the speed equals neither preset,
        // as with its initial 0 before Start runs, nothing changes.
        if (controllerPointerSpeed == normalControllerSpeed)
        {
            modeInfoText.color = precisePointerColor;
            modeInfoFader.FadeIn(1, precisePointerColor, 1);
            // Cancels any pending hide, so each switch gets a full second on screen before the
            // label fades.
            StopAllCoroutines();
            StartCoroutine(HidePrecisionInfo());

            myImage.color = precisePointerColor;
            controllerPointerSpeed = preciseControllerSpeed;
            touchSpeed = precisionTouchSpeed;
        } else if (controllerPointerSpeed == preciseControllerSpeed)
        {
            modeInfoText.color = normalPointerColor;
            modeInfoFader.FadeIn(1, normalPointerColor, 1);
            StopAllCoroutines();
            StartCoroutine(HidePrecisionInfo());

            myImage.color = normalPointerColor;
            controllerPointerSpeed = normalControllerSpeed;
            touchSpeed = normalTouchSpeed;
        } 
    }

    IEnumerator HidePrecisionInfo()
    {
        yield return new WaitForSeconds(1);
        modeInfoFader.FadeOut(1, 0);

    }
}
