using UnityEngine;
using System.Reflection;

/// <summary>
/// A button of a scene: a click goes to the checkButton of the first scene script on the button or
/// above it, with buttonType, or with the button itself where checkButton takes a GameObject
/// (bartonHandIngame).
/// </summary>
public class buttonHandler : MonoBehaviour
{
	public string buttonType=string.Empty;

	void OnMouseDown()
	{
		for(Transform t=transform; t!=null; t=t.parent)
		{
			foreach(MonoBehaviour script in t.gameObject.GetComponents<MonoBehaviour>())
			{
				MethodInfo check=script.GetType().GetMethod("checkButton");
				if(check==null)
				{
					continue;
				}

				if(check.GetParameters()[0].ParameterType==typeof(GameObject))
				{
					check.Invoke(script, new object[]{gameObject});
				}
				else
				{
					check.Invoke(script, new object[]{buttonType});
				}
				return;
			}
		}
	}
}
