/*
 * Colours and animates the connecting path meshes on the map menu to match the progress status of
 * one level at a time. A caller passes a LevelItem to UpdateView, which reads its Status and,
 * chosen by its Name, sets two things on each related path object: the enabled flag of its
 * AnimateMoveShader component and the material of its MeshRenderer. Each path between two levels
 * is written by two cases, as the outgoing path of one level and the incoming path of the next, so
 * the last call to touch a path decides its look. Side paths toward daily missions also query
 * AppController.Instance.Model for the mission's own LevelItem.
 */
using CytaVan.Core;
using Mivezo.App;
using Mivezo.Scene.Game;
using UnityEngine;
using Mivezo.Domain.Game.UI;
using Mivezo.Scene;

namespace Mivezo.UI.MapMenu
{
	/// <summary>
	/// MonoBehaviour that holds Inspector-assigned materials and path objects; it keeps no state of
	/// its own between calls beyond what it writes onto those objects.
	/// </summary>
	public class MapScenePathView : MonoBehaviour
	{
		/// <summary>
		/// Five path materials: default for a path not yet reachable, unlock for a path leading to
		/// a reachable level, complete for a path whose far level is finished, and separate unlock
		/// materials for paths to daily missions and to the arena.
		/// </summary>
		[SerializeField] Material	defaultPathMaterial;
		[SerializeField] Material	completePathMatetial;
		[SerializeField] Material	unlockDailyMissionPathMatetial;
		[SerializeField] Material	unlockPathMaterial;
		[SerializeField] Material	unlockArenaPathMatetial;

		/// <summary>
		/// Path objects named by the two map nodes they join; each one assigned here must carry
		/// both an AnimateMoveShader and a MeshRenderer, since UpdateView calls GetComponent for
		/// both and uses the results without a null check.
		/// </summary>
		[SerializeField] GameObject path_1_1_to_2_1;
		[SerializeField] GameObject path_2_1_to_2_2;
		[SerializeField] GameObject path_2_2_to_Arena;
		[SerializeField] GameObject path_2_2_to_2_3;
			
		[SerializeField] GameObject path_2_3_to_Arena;
		[SerializeField] GameObject path_2_3_to_2_4;

		[SerializeField] GameObject path_2_4_to_2_5;
		[SerializeField] GameObject path_2_5_to_Arena;
		[SerializeField] GameObject path_2_5_to_3_1;
		

		/// <summary>
		/// Paths toward daily missions; where a level has two of them they are suffixed 0 and 1 and
		/// each is tied to a different mission type in UpdateView.
		/// </summary>
		[SerializeField] GameObject path_3_1_to_Daily;
		[SerializeField] GameObject path_3_1_to_3_2;

		[SerializeField] GameObject path_3_2_to_Daily;
		[SerializeField] GameObject path_3_2_to_3_3;

		[SerializeField] GameObject path_3_3_to_Daily0;
		[SerializeField] GameObject path_3_3_to_Daily1;
		
		[SerializeField] GameObject path_3_3_to_Arena;
		[SerializeField] GameObject path_3_3_to_4_1;
		
		[SerializeField] GameObject path_4_1_to_Daily;
		[SerializeField] GameObject path_4_1_to_4_2;
		
		[SerializeField] GameObject path_4_2_to_Daily;
		[SerializeField] GameObject path_4_2_to_4_3;

		[SerializeField] GameObject path_4_3_to_Daily0;
		[SerializeField] GameObject path_4_3_to_Daily1;
		
		[SerializeField] GameObject path_4_3_to_Arena;
		[SerializeField] GameObject path_4_3_to_5_1;

		
		[SerializeField] GameObject path_5_1_to_Daily0;
		[SerializeField] GameObject path_5_1_to_Daily1;
		[SerializeField] GameObject path_5_1_to_5_2;

		[SerializeField] GameObject path_5_2_to_Daily0;
		[SerializeField] GameObject path_5_2_to_Daily1;
		[SerializeField] GameObject path_5_2_to_6_1;

		[SerializeField] GameObject path_6_1_to_6_2;
		[SerializeField] GameObject path_6_2_to_6_3;
		[SerializeField] GameObject path_6_3_to_Arena;
		
		
		
		/// <summary>
		/// Refreshes only the paths touching the given level and leaves all others as they were, so
		/// the whole map is up to date only after this has been called for every level. A null
		/// levelItem throws at the first Status read, and a Name not matched by any case changes
		/// nothing, since the switch has no default branch.
		/// </summary>
		public void UpdateView (LevelItem levelItem)
		{
				
			// Any status other than Unlocked or Completed counts as locked here: both flags stay
			// false.
			bool isLevelUnlocked = levelItem.Status == LevelStatus.Unlocked;
			bool isLevelCompleted = levelItem.Status == LevelStatus.Completed;
			// Incoming paths use this combined flag, so they animate as soon as the level can be
			// played, while outgoing paths below wait for isLevelCompleted alone.
			bool isLevelOpenedOrCompleted =  isLevelUnlocked || isLevelCompleted;

				
			// Example for "2.2": when Unlocked, path_2_1_to_2_2 animates with unlockPathMaterial
			// while path_2_2_to_2_3 and path_2_2_to_Arena stay still with defaultPathMaterial;
			// when Completed, the incoming path switches to completePathMatetial and both outgoing
			// paths animate, the arena one with unlockArenaPathMatetial.
			switch (levelItem.Name)
			{
				// The first level has no incoming path, so only its outgoing path is set here, and
				// it lights up as soon as 1.1 is unlocked rather than waiting for completion; the
				// "2.1" case writes the same object, so whichever of the two calls runs later
				// leaves its material in place.
				case "1.1":
					
					path_1_1_to_2_1.GetComponent<AnimateMoveShader>().enabled		= isLevelOpenedOrCompleted;
					path_1_1_to_2_1.GetComponent<MeshRenderer>().material			= isLevelOpenedOrCompleted ? unlockPathMaterial : defaultPathMaterial;
					
					break;
				// Incoming side of the path that the "1.1" case also writes; a completed 2.1 turns
				// it to the complete material.
				case "2.1":

					path_1_1_to_2_1.GetComponent<AnimateMoveShader>().enabled		= isLevelOpenedOrCompleted;
					path_1_1_to_2_1.GetComponent<MeshRenderer>().material			= isLevelCompleted ? completePathMatetial : unlockPathMaterial;	

					// Outgoing path stays on the default material and unanimated until this level
					// is completed.
					path_2_1_to_2_2.GetComponent<AnimateMoveShader>().enabled		= isLevelCompleted;
					path_2_1_to_2_2.GetComponent<MeshRenderer>().material			= isLevelCompleted ? unlockPathMaterial : defaultPathMaterial;					
					
					break;
				case "2.2":

					path_2_1_to_2_2.GetComponent<AnimateMoveShader>().enabled		= isLevelOpenedOrCompleted;
					path_2_1_to_2_2.GetComponent<MeshRenderer>().material			= isLevelCompleted ? completePathMatetial : unlockPathMaterial;

					path_2_2_to_2_3.GetComponent<AnimateMoveShader>().enabled		= isLevelCompleted;
					path_2_2_to_2_3.GetComponent<MeshRenderer>().material			= isLevelCompleted ? unlockPathMaterial : defaultPathMaterial;

					// Arena branches use their own unlock material and, like other outgoing paths,
					// appear only once the level before them is completed.
					path_2_2_to_Arena.GetComponent<AnimateMoveShader>().enabled		= isLevelCompleted;
					path_2_2_to_Arena.GetComponent<MeshRenderer>().material			= isLevelCompleted ? unlockArenaPathMatetial : defaultPathMaterial;
					
					break;
				case "2.3":
					
					path_2_2_to_2_3.GetComponent<AnimateMoveShader>().enabled		= isLevelOpenedOrCompleted;
					path_2_2_to_2_3.GetComponent<MeshRenderer>().material			= isLevelCompleted ? completePathMatetial : unlockPathMaterial;

					path_2_3_to_2_4.GetComponent<AnimateMoveShader>().enabled		= isLevelCompleted;
					path_2_3_to_2_4.GetComponent<MeshRenderer>().material			= isLevelCompleted ? unlockPathMaterial : defaultPathMaterial;

					path_2_3_to_Arena.GetComponent<AnimateMoveShader>().enabled		= isLevelCompleted;
					path_2_3_to_Arena.GetComponent<MeshRenderer>().material			= isLevelCompleted ? unlockArenaPathMatetial : defaultPathMaterial;
					
					break;
				
				case "2.4":	

					path_2_3_to_2_4.GetComponent<AnimateMoveShader>().enabled		= isLevelOpenedOrCompleted;
					path_2_3_to_2_4.GetComponent<MeshRenderer>().material			= isLevelCompleted ? completePathMatetial : unlockPathMaterial;

					path_2_4_to_2_5.GetComponent<AnimateMoveShader>().enabled		= isLevelCompleted;
					path_2_4_to_2_5.GetComponent<MeshRenderer>().material			= isLevelCompleted ? unlockPathMaterial : defaultPathMaterial;	
					
					break;
				case "2.5":
					
					path_2_4_to_2_5.GetComponent<AnimateMoveShader>().enabled		= isLevelOpenedOrCompleted;
					path_2_4_to_2_5.GetComponent<MeshRenderer>().material			= isLevelCompleted ? completePathMatetial : unlockPathMaterial;

					path_2_5_to_3_1.GetComponent<AnimateMoveShader>().enabled		= isLevelCompleted;
					path_2_5_to_3_1.GetComponent<MeshRenderer>().material			= isLevelCompleted ? unlockPathMaterial : defaultPathMaterial;	

					path_2_5_to_Arena.GetComponent<AnimateMoveShader>().enabled		= isLevelCompleted;
					path_2_5_to_Arena.GetComponent<MeshRenderer>().material			= isLevelCompleted ? unlockArenaPathMatetial : defaultPathMaterial;	
					
					break;
				case "3.1":

					path_2_5_to_3_1.GetComponent<AnimateMoveShader>().enabled		= isLevelOpenedOrCompleted;
					path_2_5_to_3_1.GetComponent<MeshRenderer>().material			= isLevelCompleted ? completePathMatetial : unlockPathMaterial;

					path_3_1_to_3_2.GetComponent<AnimateMoveShader>().enabled		= isLevelCompleted;
					path_3_1_to_3_2.GetComponent<MeshRenderer>().material			= isLevelCompleted ? unlockPathMaterial : defaultPathMaterial;
					
					break;
				case "3.2":

					path_3_1_to_3_2.GetComponent<AnimateMoveShader>().enabled		= isLevelOpenedOrCompleted;
					path_3_1_to_3_2.GetComponent<MeshRenderer>().material			= isLevelCompleted ? completePathMatetial : unlockPathMaterial;

					path_3_2_to_3_3.GetComponent<AnimateMoveShader>().enabled		= isLevelCompleted;
					path_3_2_to_3_3.GetComponent<MeshRenderer>().material			= isLevelCompleted ? unlockPathMaterial : defaultPathMaterial;
					
					// The daily-mission path is driven from level 3.2's case although its name
					// starts at 3.1; its animation follows this level being open, while its
					// material follows the mission's own completion status, read from the shared
					// model by mission type.
					var isMissionCompleted = AppController.Instance.Model.GetLevelItem(typeof(DailyMission_01_Assault_01)).Status == LevelStatus.Completed;
					
					// Daily paths never fall back to defaultPathMaterial: they show either the
					// complete material or the daily unlock material, even while the level is
					// locked, and only their animation is turned off then.
					path_3_1_to_Daily.GetComponent<AnimateMoveShader>().enabled		= isLevelOpenedOrCompleted;
					path_3_1_to_Daily.GetComponent<MeshRenderer>().material			= isMissionCompleted ? completePathMatetial : unlockDailyMissionPathMatetial;
					
					break;
					
				case "3.3":

					path_3_2_to_3_3.GetComponent<AnimateMoveShader>().enabled		= isLevelOpenedOrCompleted;
					path_3_2_to_3_3.GetComponent<MeshRenderer>().material			= isLevelCompleted ? completePathMatetial : unlockPathMaterial;

					path_3_3_to_4_1.GetComponent<AnimateMoveShader>().enabled		= isLevelCompleted;
					path_3_3_to_4_1.GetComponent<MeshRenderer>().material			= isLevelCompleted ? unlockPathMaterial : defaultPathMaterial;

					path_3_3_to_Arena.GetComponent<AnimateMoveShader>().enabled		= isLevelCompleted;
					path_3_3_to_Arena.GetComponent<MeshRenderer>().material			= isLevelCompleted ? unlockArenaPathMatetial : defaultPathMaterial;

					// Same pattern as 3.2, with a different mission type deciding the colour of
					// the daily path that starts at 3.2.
					var isMissionCompleted1 = AppController.Instance.Model.GetLevelItem(typeof(DailyMission_02_Defence)).Status == LevelStatus.Completed;
					
					path_3_2_to_Daily.GetComponent<AnimateMoveShader>().enabled		= isLevelOpenedOrCompleted;
					path_3_2_to_Daily.GetComponent<MeshRenderer>().material			= isMissionCompleted1 ? completePathMatetial : unlockDailyMissionPathMatetial;
					
					break;

				case "4.1":

					path_3_3_to_4_1.GetComponent<AnimateMoveShader>().enabled		= isLevelOpenedOrCompleted;
					path_3_3_to_4_1.GetComponent<MeshRenderer>().material			= isLevelCompleted ? completePathMatetial : unlockPathMaterial;

					path_4_1_to_4_2.GetComponent<AnimateMoveShader>().enabled		= isLevelCompleted;
					path_4_1_to_4_2.GetComponent<MeshRenderer>().material			= isLevelCompleted ? unlockPathMaterial : defaultPathMaterial;

					// One local serves both daily paths of this case: it holds the first mission's
					// status here and is overwritten below, so each path must be written before
					// the following reassignment.
					var isMissionCompleted3 = AppController.Instance.Model.GetLevelItem(typeof(DailyMission_03_Assault_01)).Status == LevelStatus.Completed;
					
					path_3_3_to_Daily0.GetComponent<AnimateMoveShader>().enabled	= isLevelOpenedOrCompleted;
					path_3_3_to_Daily0.GetComponent<MeshRenderer>().material		= isMissionCompleted3 ? completePathMatetial : unlockDailyMissionPathMatetial;
					// Second lookup replaces the first mission's result; path_3_3_to_Daily1 is
					// coloured by this mission only.
					isMissionCompleted3 = AppController.Instance.Model.GetLevelItem(typeof(DailyMission_04_Escort)).Status == LevelStatus.Completed;

					
					path_3_3_to_Daily1.GetComponent<AnimateMoveShader>().enabled	= isLevelOpenedOrCompleted;
					path_3_3_to_Daily1.GetComponent<MeshRenderer>().material		= isMissionCompleted3 ? completePathMatetial : unlockDailyMissionPathMatetial;
					
					
					break;
				
				case "4.2":
					
					path_4_1_to_4_2.GetComponent<AnimateMoveShader>().enabled		= isLevelOpenedOrCompleted;
					path_4_1_to_4_2.GetComponent<MeshRenderer>().material			= isLevelCompleted ? completePathMatetial : unlockPathMaterial;

					path_4_2_to_4_3.GetComponent<AnimateMoveShader>().enabled		= isLevelCompleted;
					path_4_2_to_4_3.GetComponent<MeshRenderer>().material			= isLevelCompleted ? unlockPathMaterial : defaultPathMaterial;
					
					// Daily path from 4.1 is set when level 4.2 is updated, with its colour taken
					// from its own mission type.
					var isMissionCompleted4 = AppController.Instance.Model.GetLevelItem(typeof(DailyMission_01_Defence_01)).Status == LevelStatus.Completed;
					
					path_4_1_to_Daily.GetComponent<AnimateMoveShader>().enabled		= isLevelOpenedOrCompleted;
					path_4_1_to_Daily.GetComponent<MeshRenderer>().material			= isMissionCompleted4 ? completePathMatetial : unlockDailyMissionPathMatetial;
					
					break;

				case "4.3":

					path_4_2_to_4_3.GetComponent<AnimateMoveShader>().enabled		= isLevelOpenedOrCompleted;
					path_4_2_to_4_3.GetComponent<MeshRenderer>().material			= isLevelCompleted ? completePathMatetial : unlockPathMaterial;

					path_4_3_to_5_1.GetComponent<AnimateMoveShader>().enabled		= isLevelCompleted;
					path_4_3_to_5_1.GetComponent<MeshRenderer>().material			= isLevelCompleted ? unlockPathMaterial : defaultPathMaterial;

					// Arena path out of 4.3 follows the same completion rule as the other arena
					// branches.
					path_4_3_to_Arena.GetComponent<AnimateMoveShader>().enabled     = isLevelCompleted;
					path_4_3_to_Arena.GetComponent<MeshRenderer>().material         = isLevelCompleted ? unlockArenaPathMatetial : defaultPathMaterial;
					
					// The 4.2 daily path's colour comes from this mission's status, independent of
					// whether level 4.3 is completed.
					var isMissionCompleted5 = AppController.Instance.Model.GetLevelItem(typeof(DailyMission_02_Escort)).Status == LevelStatus.Completed;
					
					path_4_2_to_Daily.GetComponent<AnimateMoveShader>().enabled		= isLevelOpenedOrCompleted;
					path_4_2_to_Daily.GetComponent<MeshRenderer>().material			= isMissionCompleted5 ? completePathMatetial : unlockDailyMissionPathMatetial;
					
					break;
				
				case "5.1":

					path_4_3_to_5_1.GetComponent<AnimateMoveShader>().enabled		= isLevelOpenedOrCompleted;
					path_4_3_to_5_1.GetComponent<MeshRenderer>().material			= isLevelCompleted ? completePathMatetial : unlockPathMaterial;

					path_5_1_to_5_2.GetComponent<AnimateMoveShader>().enabled		= isLevelCompleted;
					path_5_1_to_5_2.GetComponent<MeshRenderer>().material			= isLevelCompleted ? unlockPathMaterial : defaultPathMaterial;
					
					// Two daily paths from 4.3 are refreshed through level 5.1, reusing one local
					// in the same order-dependent way as in the "4.1" case.
					var isMissionCompleted6 = AppController.Instance.Model.GetLevelItem(typeof(DailyMission_03_Assault_02)).Status == LevelStatus.Completed;
					
					path_4_3_to_Daily0.GetComponent<AnimateMoveShader>().enabled	= isLevelOpenedOrCompleted;
					path_4_3_to_Daily0.GetComponent<MeshRenderer>().material		= isMissionCompleted6 ? completePathMatetial : unlockDailyMissionPathMatetial;
					// From here the variable describes the second mission, used only for
					// path_4_3_to_Daily1.
					isMissionCompleted6 = AppController.Instance.Model.GetLevelItem(typeof(DailyMission_04_Defence)).Status == LevelStatus.Completed;
					
					path_4_3_to_Daily1.GetComponent<AnimateMoveShader>().enabled	= isLevelOpenedOrCompleted;
					path_4_3_to_Daily1.GetComponent<MeshRenderer>().material		= isMissionCompleted6 ? completePathMatetial : unlockDailyMissionPathMatetial;
					
					break;

				case "5.2":

					path_5_1_to_5_2.GetComponent<AnimateMoveShader>().enabled		= isLevelOpenedOrCompleted;
					path_5_1_to_5_2.GetComponent<MeshRenderer>().material			= isLevelCompleted ? completePathMatetial : unlockPathMaterial;
					
					path_5_2_to_6_1.GetComponent<AnimateMoveShader>().enabled		= isLevelCompleted;
					path_5_2_to_6_1.GetComponent<MeshRenderer>().material			= isLevelCompleted ? unlockPathMaterial : defaultPathMaterial;
					
					// Level 5.2 updates both daily paths that start at 5.1, each tied to a
					// separate mission type.
					var isMissionCompleted7 =  AppController.Instance.Model.GetLevelItem(typeof(DailyMission_01_Escort_01)).Status == LevelStatus.Completed;
					
					path_5_1_to_Daily0.GetComponent<AnimateMoveShader>().enabled	= isLevelOpenedOrCompleted;
					path_5_1_to_Daily0.GetComponent<MeshRenderer>().material		= isMissionCompleted7 ? completePathMatetial : unlockDailyMissionPathMatetial;
					// Overwrites the first mission's result; only path_5_1_to_Daily1 below uses
					// this value.
					isMissionCompleted7 = AppController.Instance.Model.GetLevelItem(typeof(DailyMission_02_Assault)).Status == LevelStatus.Completed;
					
					path_5_1_to_Daily1.GetComponent<AnimateMoveShader>().enabled	= isLevelOpenedOrCompleted;
					path_5_1_to_Daily1.GetComponent<MeshRenderer>().material		= isMissionCompleted7 ? completePathMatetial : unlockDailyMissionPathMatetial;
						
					break;

				case "6.1":

					path_5_2_to_6_1.GetComponent<AnimateMoveShader>().enabled		= isLevelOpenedOrCompleted;
					path_5_2_to_6_1.GetComponent<MeshRenderer>().material			= isLevelCompleted ? completePathMatetial : unlockPathMaterial;

					path_6_1_to_6_2.GetComponent<AnimateMoveShader>().enabled		= isLevelCompleted;
					path_6_1_to_6_2.GetComponent<MeshRenderer>().material			= isLevelCompleted ? unlockPathMaterial : defaultPathMaterial;
					
					// Level 6.1 refreshes the two daily paths from 5.2, again sharing one local
					// across two lookups.
					var isMissionCompleted8 = AppController.Instance.Model.GetLevelItem(typeof(DailyMission_03_Defence)).Status == LevelStatus.Completed;

					
					path_5_2_to_Daily0.GetComponent<AnimateMoveShader>().enabled	= isLevelOpenedOrCompleted;
					path_5_2_to_Daily0.GetComponent<MeshRenderer>().material		= isMissionCompleted8 ? completePathMatetial : unlockDailyMissionPathMatetial;
					// Second mission status, read after path_5_2_to_Daily0 has already taken the
					// first one.
					isMissionCompleted8 = AppController.Instance.Model.GetLevelItem(typeof(DailyMission_04_Assault)).Status == LevelStatus.Completed;
					
					path_5_2_to_Daily1.GetComponent<AnimateMoveShader>().enabled	= isLevelOpenedOrCompleted;
					path_5_2_to_Daily1.GetComponent<MeshRenderer>().material		= isMissionCompleted8 ? completePathMatetial : unlockDailyMissionPathMatetial;

					
					break;

				// Plain link between 6.1 and 6.2 and on to 6.3, with no daily or arena branch in
				// this case.
				case "6.2":

					path_6_1_to_6_2.GetComponent<AnimateMoveShader>().enabled		= isLevelOpenedOrCompleted;
					path_6_1_to_6_2.GetComponent<MeshRenderer>().material			= isLevelCompleted ? completePathMatetial : unlockPathMaterial;
					
					path_6_2_to_6_3.GetComponent<AnimateMoveShader>().enabled		= isLevelCompleted;
					path_6_2_to_6_3.GetComponent<MeshRenderer>().material			= isLevelCompleted ? unlockPathMaterial : defaultPathMaterial;
					
					break;

				// Last handled level; it has no following level path, only the arena branch.
				case "6.3":

					path_6_2_to_6_3.GetComponent<AnimateMoveShader>().enabled		= isLevelOpenedOrCompleted;
					path_6_2_to_6_3.GetComponent<MeshRenderer>().material			= isLevelCompleted ? completePathMatetial : unlockPathMaterial;

					// Completing 6.3 unlocks only the arena path, shown with the arena unlock
					// material and animation.
					path_6_3_to_Arena.GetComponent<AnimateMoveShader>().enabled		= isLevelCompleted;
					path_6_3_to_Arena.GetComponent<MeshRenderer>().material			= isLevelCompleted ? unlockArenaPathMatetial : defaultPathMaterial;

					break;
			}

			
		}
		
		
		
	}
}
