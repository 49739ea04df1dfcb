using UnityEngine;

/// <summary>
/// Singleton GameObject Monobehaviour that can be spawned from anywhere
/// Cannot provide default values since we cannot force a Singleton on scenes
/// </summary>
public class SelfSpawnSingletonGO<T> : MonoBehaviour where T : Component
{
	//Dirty way to know if Init was called or not
	//In here Awake is used, so if we call NonSpawnSingletonGO<SomLogger>.I inside SomLogger.Awake, we will get null
	//Therefoe, in Awake, we check this flag to decide if we initialize or not
	protected bool _wasInitialized;
	
	private static bool _applicationIsQuitting;
	private static T _instance;
	
	[SerializeField] protected bool _isDontDestroyOnLoad = true;

	public static T I
	{
		get
		{
			// Returns null once the application is quitting, so no new one is spawned during
			// teardown.
			if (_applicationIsQuitting)
			{
				return null;
			}
			
			if (_instance == null)
			{
				_instance = FindObjectOfType<T>();
				
				if (_instance == null)
				{
					GameObject go = new GameObject (typeof(T).FullName);
					_instance = go.AddComponent<T> ();
					// Init is invoked by name because it is protected; Awake already ran during
					// AddComponent, so the flag keeps it single.
					go.SendMessage ("Init");
				
					if (Debug.isDebugBuild)
					{
						Debug.Log (typeof(T) + " spawned");
					}
				}
			}
			
			return _instance;
		}
	}

	protected void Awake()
	{
		// The getter may already have found this object before its Awake.
		if (_instance == null || _instance == this)
		{
			_instance = this as T;

			if (!_wasInitialized)
			{
				Init ();
			}
		}
		else if (_instance != this)
		{
			//Duplicate destroyer - Initial placement on scene will destroy itself, calling spawner calls the I get and makes instance not null
			Destroy(gameObject);	
		}
	}

	protected virtual void Init()
	{
		//If already initialized by another call of Init, do not dup
		if (!_wasInitialized)
		{
			// DontDestroyOnLoad is only valid in play mode, so it is skipped in the editor.
			if (_isDontDestroyOnLoad && Application.isPlaying)
			{
				DontDestroyOnLoad (gameObject);
			}

			_wasInitialized = true;
		}
	}

	//Usefull for UI Buttons
	public void DisableDontDestroyOnLoad()
	{
        if (_isDontDestroyOnLoad)
        {
            GameObject parent = new GameObject(gameObject + "_PARENT");
            transform.SetParent(parent.transform);
        }
	}
	
	void OnApplicationQuit() 
	{
		if (_instance == this) 
		{
			_applicationIsQuitting = true;
		}
	}
}
