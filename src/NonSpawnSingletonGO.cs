using UnityEngine;

//A singleton that does not try to instantiate
/// <summary>
/// Singleton GameObject Monobehaviour that does not Spawn if it is null
/// Cannot provide default values since we cannot force a Singleton on scenes
/// </summary>
public class NonSpawnSingletonGO<T> : MonoBehaviour where T : Component
{
	//Dirty way to know if Init was called or not
	//In here Awake is used, so if we call NonSpawnSingletonGO<SomLogger>.I inside SomLogger.Awake, we will get null
	//Therefoe, in Awake, we check this flag to decide if we initialize or not
	protected bool _wasInitialized;
	
	
	private static T _instance;
	
	[SerializeField] protected bool _isDontDestroyOnLoad = true;

	public static T I
	{
		get
		{
			if (_instance == null)
			{
				// Only searches the loaded scenes; returns null when no instance exists.
				_instance = FindObjectOfType<T>();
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

			// Init may already have run through a subclass call before Awake, so it is not
			// repeated.
			if (!_wasInitialized)
			{
				Init ();
			}
		}
		else if (_instance != this)
		{
			// A second copy destroys its whole GameObject, not just this component.
			Destroy(gameObject);
		}
	}

	protected virtual void Init()
	{
		//If already initialized by another call of Init, do not dup
		if (!_wasInitialized)
		{
			if (_isDontDestroyOnLoad)
			{
				DontDestroyOnLoad (gameObject);
			}

			_wasInitialized = true;
		}
	}

	//Usefull for UI Buttons, for example
	public void DisableDontDestroyOnLoad()
	{
        if (_isDontDestroyOnLoad)
        {
            // Reparenting under a new scene object takes it off the root, so it is unloaded with
            // the scene.
            GameObject parent = new GameObject(gameObject + "_PARENT");
            transform.SetParent(parent.transform);
        }
	}
}
