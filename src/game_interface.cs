using UnityEngine;

/// <summary>
/// The in-game interface: the state the scenes read, its objects and the task list.
/// </summary>
public class game_interface : MonoBehaviour
{
	public static game_interface Instance;

	public bool textOnScreen;
	public bool falseClickCheck;
	public bool inventoryObjectSelected;
	public GameObject currentInventoryActiveObject;
	public GameObject inventoryObject;
	public GameObject screenShiftObject;
	public bool bartonHandisOn;

	/// <summary>
	/// Task ids; empty slots are skipped where the tasks are listed.
	/// </summary>
	public string[] tasks=new string[10];

	void Awake()
	{
		Instance=this;
	}
}
