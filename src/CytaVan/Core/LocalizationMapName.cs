/*
 * Supplies the text key for the scene title: the key from the scene controller's survival
 * description attribute if it has one, else the level description found by the controller's type
 * name.
 */
namespace CytaVan.Core
{
	using System;
	using UnityEngine;

	public class LocalizationMapName : LocalizationTextMesh
	{
		protected override string GetKey()
		{
			return GetLevelDesc();
		}

		string GetLevelDesc()
		{
			string title = string.Empty;

			Scene.SceneController sceneController = FindObjectOfType<Scene.SceneController>();
			if (sceneController != null)
			{
				var attributes = Attribute.GetCustomAttributes(sceneController.GetType());
				var found = Array.Find(attributes, a => a is Scene.SurvivalDescriptionAttribute );
				if (found != null)
				{
					return ((found as Scene.SurvivalDescriptionAttribute).TitleKey);
				}else
				{
					return Mivezo.Configuration.GameConfiguration.Instance.LevelsConfigurationManager.GetLevelDesc (sceneController.GetType().Name);
				}
			}

			// Reached only when the scene has no scene controller, so the key is an empty string.
			return title;
		}	
	}
}
