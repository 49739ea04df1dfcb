/*
 * Button handlers for debug lighting: switching a light object on or off, setting intensity from
 * the shared slider, and stepping lights through render modes. The button's Image turns green when
 * its light object is switched on and white when switched off. The text field names the render
 * mode that was set most recently.
 */
using UnityEngine;
using UnityEngine.UI;

public class LightEffectsButton : MonoBehaviour
{

    public Slider slider;
    public Text text;

    private  Image button;

    public Light[] flashLights;
    
    
    #region Unity Functions

    private void Start()
    {
        button = GetComponent<Image>();
    }
    
    #endregion
    
    #region Enable/Disable
    /// <summary>
    /// activeInHierarchy is also false when a parent is inactive; SetActive(true) is then called,
    /// but the object stays hidden.
    /// </summary>
    public void EnableDisableLight(GameObject lightGO)
    {
        if (lightGO.activeInHierarchy)
        {
            lightGO.SetActive(false);
            button.color = Color.white;
        }
        else if (!lightGO.activeInHierarchy)
        {
            lightGO.SetActive(true);
            button.color = Color.green;
        }
    }
    #endregion

    #region Adjust Light Settings
    public void UpdateLightIntensity(Light light)
    {
        light.intensity = this.slider.value;
    }

    /// <summary>
    /// Every light in flashLights gets the same slider value.
    /// </summary>
    public void UpdateManyLightsIntensity()
    {
        foreach (var light in flashLights)
        {
            light.intensity = this.slider.value;
        }
    }
    
    /// <summary>
    /// Each light found steps Auto to ForcePixel to ForceVertex and back to Auto on its own, so
    /// lights that start in different modes stay out of step. The label shows the mode of the last
    /// light processed, and the search includes a Light on holder itself.
    /// </summary>
    public void UpdateManyLightsRederMode(GameObject holder)
    {
        Light[] lights = holder.GetComponentsInChildren<Light>();
        foreach (var light in lights)
        {
            if (light.renderMode == LightRenderMode.Auto)
            {
                light.renderMode = LightRenderMode.ForcePixel;
                text.text = "Important";
            }
            else if (light.renderMode == LightRenderMode.ForcePixel)
            {
                light.renderMode = LightRenderMode.ForceVertex;
                text.text = "Not Important";
            }
            else if (light.renderMode == LightRenderMode.ForceVertex)
            {
                light.renderMode = LightRenderMode.Auto;
                text.text = "Auto";
            }
        }
    }

    public void UpdateLightsRederMode(Light light)
    {
        if (light.renderMode == LightRenderMode.Auto)
        {
            light.renderMode = LightRenderMode.ForcePixel;
            text.text = "Important";
        }
        else if (light.renderMode == LightRenderMode.ForcePixel)
        {
            light.renderMode = LightRenderMode.ForceVertex;
            text.text = "Not Important";
        }
        else if (light.renderMode == LightRenderMode.ForceVertex)
        {
            light.renderMode = LightRenderMode.Auto;
            text.text = "Auto";
        }
    }
    #endregion

}
