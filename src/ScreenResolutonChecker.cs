/*
 * Watches the pixel size of a scene camera and raises E_ResolutionChanged when it changes. The
 * first access to Instance creates a persistent GameObject with this component. That object takes
 * one reading, then starts a coroutine that reads again every _checkInterval seconds of real time.
 * Each reading updates one stored CameraResolution in place, while listeners get a separate copy.
 * CameraResolution sorts its aspect ratio into ScreenType bands.
 */
using System.Collections;
using UnityEngine;



public class ScreenResolutonChecker : MonoBehaviour
{
    public delegate void ScreenResoluionChangedHandler(CameraResolution newResoltion);
    public event ScreenResoluionChangedHandler E_ResolutionChanged;

    private CameraResolution _lastRecordedCameraResolution;

    public CameraResolution CurrentResolution
    {
        get
        {
            // Takes a reading when nothing is stored yet. Stays null if no camera exists. The
            // stored object itself is returned, so later readings change it under the caller.
            if(_lastRecordedCameraResolution == null)
            {
                CheckResolution();
            }

            return _lastRecordedCameraResolution;
        }
    }

    private static ScreenResolutonChecker _instance = null;

    public static ScreenResolutonChecker Instance
    {
        get
        {
            // Unity's null check treats a destroyed component as null too, so a destroyed checker
            // is replaced by a new one.
            if(_instance == null)
            {
                SpawnNewResolutionChecker();
            }

            return _instance;
        }
    }

    private static void SpawnNewResolutionChecker()
    {
        GameObject screenCheckerObject = new GameObject("ResolutionChecker");
        var checker = screenCheckerObject.AddComponent<ScreenResolutonChecker>();
        // Keeps the checker across scene loads so the polling coroutine keeps running.
        DontDestroyOnLoad(screenCheckerObject);

        _instance = checker;
        _instance.Init();
    }

    [SerializeField]
    private float _checkInterval = 2f;

    private Camera _camera;

    private void Init()
    {
        CheckResolution();
        StartCoroutine(CoR_CheckResolution());
    }

    private IEnumerator CoR_CheckResolution()
    {
        while (true)
        {
            // A real-time wait, so polling continues while Time.timeScale is 0.
            yield return new WaitForSecondsRealtime(_checkInterval);
            CheckResolution();
        }
    }

    private void CheckResolution()
    {
        if (_camera == null)
        {
            // The first camera found is cached. Once it is destroyed, the Unity null check makes
            // the next reading search again.
            _camera = FindObjectOfType<Camera>();
        }

        if (_camera != null)
        {
            if (_lastRecordedCameraResolution == null)
            {
                // The first reading only records the size, so no event fires for it.
                _lastRecordedCameraResolution = new CameraResolution(_camera.pixelWidth, _camera.pixelHeight);
            }

            //if resolution has changed
            if (_camera.pixelWidth != _lastRecordedCameraResolution.PixelWidth || _camera.pixelHeight != _lastRecordedCameraResolution.PixelHeight)
            {
                _lastRecordedCameraResolution.PixelWidth = _camera.pixelWidth;
                _lastRecordedCameraResolution.PixelHeight = _camera.pixelHeight;

                if (Debug.isDebugBuild)
                {
                    Debug.Log("Resolution changed to: " + _lastRecordedCameraResolution.ToString());
                }

                if (E_ResolutionChanged != null)
                {
                      // Sends a new object rather than the stored one, so handlers cannot alter
                      // the recorded size.
                      E_ResolutionChanged.Invoke(new CameraResolution( _lastRecordedCameraResolution.PixelWidth, _lastRecordedCameraResolution.PixelHeight));
                }
            }
        }
    }
}



public class CameraResolution
{
    public CameraResolution(int width, int height)
    {
        PixelWidth = width;
        PixelHeight = height;
    }

    public int PixelWidth { get; set; }
    public int PixelHeight { get; set; }
    /// <summary>
    /// Float division: a height of 0 gives infinity or NaN, and both fall into ScreenType.Other.
    /// </summary>
    public float AspectRatio => (float)PixelWidth / (float)PixelHeight;

    public ScreenType ScreenType => EstablishAspectRatio();

    public override string ToString()
    {
        return string.Format("{0}x{1} (aspect: {2} - {3})", PixelWidth, PixelHeight, AspectRatio, ScreenType.ToString());
    }

    private ScreenType EstablishAspectRatio()
    {
        var currentRatio = AspectRatio;

        // Only ratios strictly inside these bands match. For example, 1920x1080 gives 1.78
        // (FullHD), 1024x768 gives 1.33 (FourByThree), and 2436x1125 gives 2.17, the 2.1–2.2 band.
        // Portrait sizes are below 1 and give Other.
        if (currentRatio > 1.7 && currentRatio < 1.8)
        {
            return ScreenType.FullHD;
        }
        else if (currentRatio > 1.3 && currentRatio < 1.4)
        {
            return ScreenType.FourByThree;
        }
        else if (currentRatio > 2.1 && currentRatio < 2.2)
        {
            return ScreenType.iPhoneX;
        }
        else
        {
            return ScreenType.Other;
        }
    }


}
