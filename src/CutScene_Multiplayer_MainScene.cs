/*
 * Decides at scene start whether to run a multiplayer tutorial step, and if so locks the menu down
 * to one button. It runs when the multiplayer tutorial flag is unset and either the shop tutorial
 * flag is set or level QuietLawn_2_3 is completed. All tk2dButtons are then disabled except those
 * under a parent named "btnMultiplayer" and those targeting listed popups, and after a delay a
 * hand pointer appears beside the multiplayer button.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using CytaVan.Core;

public class CutScene_Multiplayer_MainScene : MonoBehaviour
{
	public GameObject hand2dFlip;
	public Vector3 offsetflip;
	
	private tk2dButton btmCurrent;
	private tk2dButton[] btnMission;
	private int i;

	bool TutorialMapSceneComplete2 = true;
	bool TutorialMapSceneComplete3 = true;
	void Start()
	{
		TutorialMapSceneComplete3 = true;
		TutorialMapSceneComplete2 = true;

		// PlayerPrefs.GetInt returns 0 for a missing key, so an unset flag counts as not yet done.
		int a = PlayerPrefs.GetInt("Tutor_CutMegaShopScene");
		if (a == 0) 
		{
			if(MonoSingleton<Mivezo.App.AppController>.Instance.Model.GetLevelItem (typeof(Mivezo.Scene.Game.QuietLawn_2_3)).Status != Mivezo.Domain.Game.UI.LevelStatus.Completed)
			{
				TutorialMapSceneComplete2 = false;
			} 
		} 

		int b = PlayerPrefs.GetInt("Tutor_Multiplayer");
		if (b == 0) 
		{
			TutorialMapSceneComplete3 = false;
		} 
		if(TutorialMapSceneComplete2==true && TutorialMapSceneComplete3==false)
		{
			AfterStart ();
		} 
	}
	
	void AfterStart() 
	{
		btnMission = GameObject.FindObjectsOfType<tk2dButton>();
		for(i=0; i<btnMission.Length;i++)
		{
			if (btnMission [i].transform.parent.name == "btnMultiplayer") 
			{
				btmCurrent = btnMission[i];
				// Each coroutine reads btmCurrent when it fires, so with several matches the hand
				// goes to the last one.
				StartCoroutine(ShowHandFlip(1f));					
			}
			else
			{
				btnMission[i].enabled = false;

			}
		}		
		// This pass runs after the disabling pass so that popup buttons turned off there become
		// usable again.
		for(i=0; i<btnMission.Length;i++)
		{			
			if (btnMission[i].targetObject!=null && btnMission[i].targetObject.name == "PopupDailyBonus"||
			    btnMission[i].targetObject!=null && btnMission[i].targetObject.name == "PopupConfirm"||
			    btnMission[i].targetObject!=null && btnMission[i].targetObject.name == "PopupAdFeedback"||
			    btnMission[i].targetObject!=null && btnMission[i].targetObject.name == "PopupFacebookGoals") 
			{
				btnMission[i].enabled = true;
			} 
		}
	}
	
	IEnumerator ShowHandFlip(float weit)
	{
		yield return new WaitForSeconds(weit);
		hand2dFlip.transform.position = btmCurrent.transform.position + offsetflip;
		hand2dFlip.SetActive(true);
	}
}
