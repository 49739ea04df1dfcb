/*
 * Every frame, sets each listed point light's intensity to the shared lightIntensity value.
 */
using UnityEngine;

public class MainLights : MonoBehaviour
{

		public Light[] pointLights;

		public float lightIntensity = 1.5f;

		private void Start()
		{

		}

		private void Update()
		{
				foreach (Light light in pointLights)
		        {
		                light.intensity = lightIntensity;
		        }

		}
}
