/*
 * Base behaviour of a bomb module. It tracks whether the module is armed, turns its inner
 * clickable elements on or off, and resolves the outcomes passed to ResolveDisarm. On success it
 * waits a delay, marks the module disarmed, triggers its arm indicator, messages the other
 * components on this object and asks ModulesManager whether all modules are done. On failure it
 * waits, cuts time from the main timer through ModulesManager, raises stress and counts the fail
 * for analytics. TimeToDisarm gives this module's share of the starting countdown.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using FenteTor.UI;

public class Module : MonoBehaviour
{
        [HideInInspector]
        public bool isArmed;

        public string moduleName = "undefined";

        [Header("Sounds")]
        public AudioClip disarmSound;
        public AudioClip disarmFailedSound;

        [Header("Time for disarming")]
        [Tooltip("How much time (in seconds) should be given for this module in normal and begginer difficulty")]
        public int normalTimeToDisarm = 120;

        [Tooltip("How much time (in seconds) should be given for this module in challange difficulty")]
        public int challangeTimeToDisarm = 70;

        [Tooltip ("How much time (in seconds) should be given for this module in expert difficulty")]
        public int expertTimeToDisarm = 45;

        [Tooltip("How much time (in seconds) should be added (or removed) for this module on Apple TV")]
        public int appleTVTimeHandicap;

        [Header("Feedback parameters")]
        [Tooltip("How much time (in seconds) should there be between submitting an answer and feedback")]
        public float baseDelayTillDisarmFeedback = 0.5f;

        [Tooltip("How much time (in seconds) will be subtracted from the main timer for each time the user makes a mistake during disarmin (eg. wrong wire cut)")]
        public int baseDisarmFailTimePenalty = 10;

        [Tooltip("How much each failed disarm will increase the stress level")]
        public float baseDisarmFailStressPenalty = 0.05f;

        [Tooltip("Used only for analitics")]
        public int noOfDisarmFails;

        [Header("Setup and info")]
        [Tooltip("If deseleced the armed button image will be disabled on this module")]
        public int noOfExamples;
        public int exampleIndex;

        [HideInInspector]
        public bool isRandomlyGenerated = true;

        [Header("Focus Navigation Setup")]
        [SerializeField]
        private bool _useCustomAngles;
        [HideWhenFalse("_useCustomAngles")]
        [SerializeField]
        private float[] _focusNavigationAngles;
        
        private Animator armedIndicatorAnim;
        private ModulesManager modulesManager;
        private DistractionEffects effects;

        [SerializeField]
        private ClickableElement[] internalClickables;
        /// <summary>
        /// Set on the first accepted success and never cleared, so the disarm sequence can start
        /// only once per module.
        /// </summary>
        private bool isCurrentlyDisarming;

        private void Start()
        {
                isArmed = true;
                // Requires a sibling named "ArmIndicator" with an Animator under this module's
                // parent, or Start throws.
                armedIndicatorAnim = transform.parent.Find("ArmIndicator").GetComponent<Animator>();
                modulesManager = FindObjectOfType<ModulesManager>();
                effects = FindObjectOfType<DistractionEffects>();

                // get all the clickble elements on modules
                internalClickables = GetComponentsInChildren<ClickableElement>();
                // Modules start non-interactive; EnableInternalClickability must be called before
                // their elements can be clicked or focused.
                DisableInternalClickability();
        }

        public void DisableInternalClickability()
        {
            // Re-queries the children on each call, so elements added since Start are included.
            internalClickables = GetComponentsInChildren<ClickableElement>();

            for (int i = 0; i < internalClickables.Length; i++)
            {
                // Layer 2 is Unity's built-in Ignore Raycast layer; the elements are also taken
                // out of focus navigation.
                internalClickables[i].gameObject.layer = 2;
                internalClickables[i].MyFocusableScript.IsFocusable = false;
            }

            // set default angles
            FocusNavigationManager.I.SetGestureAnglesDefault();
        }

        public void EnableInternalClickability()
        {
            internalClickables = GetComponentsInChildren<ClickableElement>();

            for (int i = 0; i < internalClickables.Length; i++)
            {
                // Undoes DisableInternalClickability by moving the elements to layer 9 and making
                // them focusable again.
                internalClickables[i].gameObject.layer = 9;
                internalClickables[i].MyFocusableScript.IsFocusable = true;
            }

            // Custom angles apply only when enabled and assigned; otherwise the focus manager
            // keeps whatever angles were set last.
            if (_useCustomAngles && _focusNavigationAngles != null)
            {
                FocusNavigationManager.I.SetCustomGestureAngles(_focusNavigationAngles);
            }

        }

        public void ResolveDisarm(bool isDisarmed)
        {
                // A success is ignored while a disarm is running or done. Every failure starts its
                // own coroutine, so two quick failures apply two penalties.
                if (isDisarmed && !isCurrentlyDisarming)
                {
                        StartCoroutine(DisarmModule(baseDelayTillDisarmFeedback));
                }
                else if (!isDisarmed)
                {
                        StartCoroutine(DisarmFailed(baseDelayTillDisarmFeedback, baseDisarmFailTimePenalty, baseDisarmFailStressPenalty));
                }
        }

        /// <summary>
        /// The custom delay and penalties apply only to failures; a success still waits
        /// baseDelayTillDisarmFeedback.
        /// </summary>
        public void ResolveDisarm(bool isDisarmed, float customDelayTillFeedback, int customFailPenalty, float customStressPenalty)
        {
            if (isDisarmed && !isCurrentlyDisarming)
            {
                StartCoroutine(DisarmModule(baseDelayTillDisarmFeedback));
            }
            else if (!isDisarmed)
            {
                StartCoroutine(DisarmFailed(customDelayTillFeedback, customFailPenalty, customStressPenalty));
            }
        }

        private IEnumerator DisarmModule(float delay)
        {
        		isCurrentlyDisarming = true;

                yield return new WaitForSeconds(delay);

                // isArmed must be false before CheckForEndGameConditions runs, because that check
                // counts modules whose isArmed is false.
                isArmed = false;
                armedIndicatorAnim.SetTrigger("armOff");

                SoundManager.Instance.PlayRandomizedSfx(disarmSound, 0.9f, 1.1f, false, 1.2f);
                // Lets other components on this object react to the disarm; DontRequireReceiver
                // means no error is raised when none handles SetDisarmed.
                gameObject.SendMessage("SetDisarmed", SendMessageOptions.DontRequireReceiver);
                modulesManager.CheckForEndGameConditions();

                effects.AdjustStress(false, 0f);
        }

        private IEnumerator DisarmFailed(float delayTillFeedback, int timePenalty, float stressPenalty)
        {
                yield return new WaitForSeconds(delayTillFeedback);
                armedIndicatorAnim.SetTrigger("disarmFail");
                SoundManager.Instance.PlayRandomizedSfx(disarmFailedSound, 0.9f, 1.1f, false, 0.8f);

                modulesManager.SubtractTimeFromTimer(timePenalty);

                effects.AdjustStress(true, stressPenalty);

                // Reported per module as disarmFails by ModulesManager.SendAnaliticsOnGameEnd.
                noOfDisarmFails++;
        }

        /// <summary>
        /// Per-module share of the countdown; the field names lag the enum, so Beginner uses normal
        /// time and Normal uses challenge time.
        /// </summary>
        public int TimeToDisarm()
        {
                int time = 0;

                if (AppState.Instance.currentTimeDifficulty == TimeDifficulty.Beginner)
                {
                        time = normalTimeToDisarm;
                }
                else if (AppState.Instance.currentTimeDifficulty == TimeDifficulty.Normal)
                {
                        time = challangeTimeToDisarm;
                }
                else if (AppState.Instance.currentTimeDifficulty == TimeDifficulty.Expert)
                {
                        time = expertTimeToDisarm;
                }
                else
                {
                        // Any other difficulty falls back to the normal time. With default values
                        // a module gives 120 seconds in Beginner, 70 in Normal and 45 in Expert.
                        time = normalTimeToDisarm;
                }

                return time;
        }
}
