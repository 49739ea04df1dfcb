/*
 * Queues two delayed log calls on the shared runner, owned by this component, then deactivates its
 * own object. Both calls still fire. The 3-second call then stops the handle of the 2-second call,
 * which has already run by then.
 */
using UnityEngine;

public class CorutineRunnerTest : MonoBehaviour
{
	private Coroutine toStop;

	private void Start ()
	{
		toStop = CoroutineRuner.I.RunDelayCoroutine (this, 2, WriteMessage, true);
		CoroutineRuner.I.RunDelayCoroutine (this, 3, WriteAnotherMessage, true);

		gameObject.SetActive (false);
	}

	private void WriteMessage ()
	{
		Debug.Log ("Message!");
	}

	private void WriteAnotherMessage ()
	{
		Debug.Log ("Another Message!");
		CoroutineRuner.I.StopRunningCoroutine (toStop);
	}
}
