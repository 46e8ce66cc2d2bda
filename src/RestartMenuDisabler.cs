using UnityEngine;

/// <summary>
/// Sits on the pause menu's restart button; TurnOff makes it unusable once the level's last round
/// is solved, TurnOn makes it usable again. The state is kept until the button wakes.
/// </summary>
public class RestartMenuDisabler : MonoBehaviour
{
	private static RestartMenuDisabler _instance;
	private static bool _bDisabled;

	void Awake()
	{
		_instance = this;
		Apply();
	}

	public static void TurnOff()
	{
		_bDisabled = true;
		Apply();
	}

	public static void TurnOn()
	{
		_bDisabled = false;
		Apply();
	}

	private static void Apply()
	{
		if (_instance == null)
			return;
		// The greyed look and the disabled collider go together, as on the hint buttons.
		_instance.GetComponent<BoxCollider>().enabled = !_bDisabled;
		_instance.GetComponentInChildren<tk2dSlicedSprite>().SetSprite(_bDisabled ? 18 : 19);
	}
}
