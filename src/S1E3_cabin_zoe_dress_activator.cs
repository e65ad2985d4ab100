/*
 * Dresses the character in the outfit chosen on a dummy, and setDress and removeDress are its
 * public entry points. dummyDress and bartonDress are parallel: item i of one matches item i of
 * the other.
 */
using UnityEngine;

public class S1E3_cabin_zoe_dress_activator : MonoBehaviour 
{
	public GameObject[] dummyDress=new GameObject[8];
	public GameObject[] bartonDress=new GameObject[8];
	public GameObject clothes;
	public GameObject objPivot;
	
	public void setDress ()
	{
		int countPoints=0;
		// Clothes ride on the character as its child until removeDress hands them back to
		// objPivot.
		clothes.transform.parent=character.Instance.gameObject.transform;
		clothes.transform.position=character.Instance.transform.position;
		for (int i=0; i<dummyDress.Length; i++)
		{
			// An item counts when its dummy Animator is in normal or objectNotUsable; the matching
			// bartonDress item then plays objectNotUsable.
			if (dummyDress[i].GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName ("normal") || dummyDress[i].GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName ("objectNotUsable"))
			{
				bartonDress[i].GetComponent<Animator>().Play ("objectNotUsable");
				if (dummyDress[i].name=="S1E3_zoe_dummy_robe")
				{
					countPoints++;
				}
			
				if (dummyDress[i].name=="S1E3_zoe_dummy_hair_blond")
				{
					countPoints++;
				}
			
				if (dummyDress[i].name=="S1E3_zoe_dummy_hat")
				{
					countPoints++;
				}
			
				if (dummyDress[i].name=="S1E3_zoe_dummy_red_cross")
				{
					countPoints++;
				}
			
				if (dummyDress[i].name=="S1E3_zoe_dummy_brooch")
				{
					countPoints++;
				}
				
				if (dummyDress[i].name=="S1E3_zoe_dummy_lipstick")
				{
					countPoints++;
				}
			}
		}
		// Six names are checked, so with distinct names every one must count.
		if (countPoints>5)
		{
			engine.Instance.globalQuestVariables[93]=1; // разблокировка достижения
		}
		
	}
	
	public void removeDress ()
	{
		clothes.transform.parent=objPivot.transform;
		for (int i=0; i<bartonDress.Length; i++)
		{
			bartonDress[i].GetComponent<Animator>().Play ("empty");
		}
	}
}
