using UnityEngine;

/// <summary>
/// Removes its object destroyTime seconds after it starts running.
/// </summary>
public class destroySound : MonoBehaviour
{
	public float destroyTime=5f;

	void Start()
	{
		Invoke("removeObject", destroyTime);
	}

	void removeObject()
	{
		Destroy(gameObject);
	}
}
