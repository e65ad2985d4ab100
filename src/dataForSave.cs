using System;

/// <summary>
/// A saved game slot (saveLoad.Save/Load): the quest variables and the task list.
/// </summary>
[Serializable]
public class dataForSave
{
	public int[] globalQuestVariables;
	public string[] tasks;
}
