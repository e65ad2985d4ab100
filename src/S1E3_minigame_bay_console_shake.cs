using UnityEngine;

/// <summary>
/// Relays a shake request to the bay console script.
/// </summary>
public class S1E3_minigame_bay_console_shake : MonoBehaviour
{
    public GameObject cameraScriptShakeObj;

	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}

    /// <summary>
    /// Meant to be called from an animation event.
    /// </summary>
    public void shakeCamera()
    {
        cameraScriptShakeObj.GetComponent<S1E3_minigame_bay_console>().enableCameraShake();
    }
}
