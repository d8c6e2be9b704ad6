/*
 * Sets two inspector-assigned groups of objects to opposite active states, so one group is
 * switched on and the other off by each Swap call.
 */
using UnityEngine;

public class SwapGameObjectsState : MonoBehaviour
{
    [SerializeField] GameObject[] firstGameObjectsGroup;
    [SerializeField] GameObject[] secondGameObjectsGroup;

	/// <summary>
	/// By default the first group is shown; Swap(false) shows the second group instead. Empty slots
	/// in either array are skipped.
	/// </summary>
	public void Swap (bool enablefirstGroup = true)
	{

	    for (int i = 0; i < firstGameObjectsGroup.Length; i++)
	    {
	        if (firstGameObjectsGroup[i] != null)
	        {
	            firstGameObjectsGroup[i].SetActive(enablefirstGroup);
	        }
	    }

	    for (int i = 0; i < secondGameObjectsGroup.Length; i++)
	    {
	        if (secondGameObjectsGroup[i] != null)
	        {
	            secondGameObjectsGroup[i].SetActive(!enablefirstGroup);
	        }
	    }

	}
}
