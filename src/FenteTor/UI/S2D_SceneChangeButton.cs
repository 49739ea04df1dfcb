/*
 * Button that loads a scene by name. After base handling it resets the time scale, stops sound
 * effects through SFX.Player, and calls SceneManager.LoadScene.
 */
using static FenteTor.Audio.SFX;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace FenteTor.UI
{
    public class S2D_SceneChangeButton : S2D_Button
    {
        [Header("Scene Loading Setup")]
        [SerializeField]
        protected string _sceneToLoadName = string.Empty;

        protected override void ActionTriggered()
        {
            base.ActionTriggered();
            // Time.timeScale persists across scene loads, so it is set back to normal speed here.
            Time.timeScale = 1f;
            Player.StopAllSFX(true, .8f);
            SceneManager.LoadScene(_sceneToLoadName);
        }
    }
}
