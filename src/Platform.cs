/*
 * Answers platform questions from one cached value. The first read of Current replaces Undefined,
 * and because the second assignment wins, Current is Android. Every other flag derives from
 * Current, except AllowDebugElements and IsEditor.
 */
using UnityEngine;

//Needed or we cannot do Platform.Current
public class Platform : MonoBehaviour
{
	public static PlatformType Current
	{
		get
		{
			if (_current == PlatformType.Undefined)
			{
				_current = PlatformType.PC;
				
				_current = PlatformType.Android; //FOR CD (not working rihg now)
			}

			return _current;
		}
	}

	public static bool AllowDebugElements
	{
		get
		{
			return Debug.isDebugBuild;			//Turns true with development build enabled, false with release configuration
		}
	}
	
	public static bool IsTouchOnly
	{
		get
		{
			// With Current as Android, this returns true while IsStandalone and
			// IsStationaryConsole return false.
			if (Current == PlatformType.Android || Current == PlatformType.iOS)
			{
				return true;
			}

			return false;
		}
	}

	public static bool IsStandalone
	{
		get
		{
			if (Current == PlatformType.PC || Current == PlatformType.Mac || Current == PlatformType.Linux)
			{
				return true;
			}

			return false;
		}
	}

	public static bool IsStationaryConsole
	{
		get
		{
			if (Current == PlatformType.PS4 || Current == PlatformType.XBOX)
			{
				return true;
			}

			return false;
		}
	}

	public static bool IsEditor
	{
		get
		{
			// Returns false on every platform.
			return false;
		}
	}

	public static bool SupportsWebBrowser
	{
		get
		{
			// Only Nintendo and AppleTV return false.
			if (Current == PlatformType.Nintendo || Current == PlatformType.AppleTV)
			{
				return false;
			}
			
			return true;
		}
	}

	public static bool SupportsUnityAnalytics
	{
		get
		{
			// Only Nintendo and PS4 return false here and in SupportsExternalServerCalls.
			if (Current == PlatformType.Nintendo || Current == PlatformType.PS4)
			{
				return false;
			}

			return true;
		}
	}

	public static bool SupportsExternalServerCalls
	{
		get
		{
			if (Current == PlatformType.Nintendo || Current == PlatformType.PS4)
			{
				return false;
			}

			return true;
		}
	}
	
	//Backing fields
	private static PlatformType _current = PlatformType.Undefined;
}
