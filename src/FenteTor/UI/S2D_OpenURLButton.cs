/*
 * Button that runs the base action handling and then opens _urlToOpen through Application.OpenURL.
 */
using UnityEngine;

namespace FenteTor.UI
{
    public class S2D_OpenURLButton : S2D_Button
    {
        [Header("URL Setup")]
        [SerializeField]
        private string _urlToOpen;

        protected override void ActionTriggered()
        {
            base.ActionTriggered();
            Application.OpenURL(_urlToOpen);
        }
    }
}
