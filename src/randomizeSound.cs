using UnityEngine;

/// <summary>
/// Kept on a scene object with several sources: the source played last, and whether they play in
/// turn.
/// </summary>
public class randomizeSound : MonoBehaviour
{
	public int lastAudio;
	public bool playInOrder;
}
