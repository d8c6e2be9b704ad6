/*
 * Loads bot ids and display names from a JSON resource and hands out a random name. Initialize
 * deserializes the file into MobNames and copies it into an id-to-name dictionary.
 * GetRandomMobName builds an id from a random index and looks it up, falling back to a fixed
 * string.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json;
using CytaVan.Core;
using CytaVan.Core.Configuration;
using Mivezo.Domain.Shared;


namespace Mivezo.Configuration
{
	public class MobNamesProperties
	{
		public string Id = string.Empty;
		public string Name = string.Empty;
	}

	public class MobNames
	{
		public List<MobNamesProperties> mobNamesProperties = new List<MobNamesProperties>();

		public MobNames ()
		{
			mobNamesProperties = new List<MobNamesProperties> ();
		}
	}

	public class MobNamesConfiguration
	{
		private MobNames mobNames;

		private Dictionary<string, string> mobsByName = new Dictionary<string, string> ();
		
		public MobNamesConfiguration ()
		{
			
		}


		public void Initialize ()
		{
			TextAsset configFile = Resources.Load ("Configs/Multiplayer/MobNames", typeof(TextAsset)) as TextAsset;

			if (configFile != null) {
				// When the resource is missing, mobNames keeps its previous value, so the table is
				// rebuilt from that value or left empty.
				mobNames = JsonConvert.DeserializeObject<MobNames> (configFile.text);
			} 

			mobsByName = new Dictionary<string, string> ();
			if (mobNames != null && mobNames.mobNamesProperties != null) {
				for (int i = 0; i < mobNames.mobNamesProperties.Count; i++) {
					// Dictionary.Add throws on a repeated Id, so ids in the file must be unique.
					mobsByName.Add (mobNames.mobNamesProperties [i].Id, mobNames.mobNamesProperties [i].Name);
				}
			}
		}


		public string GetRandomMobName ()
		{
			string name = "ouups!";
			if (mobsByName != null) {
				// The int overload excludes the upper bound, so with 5 entries the index runs from
				// 0 to 4, and with no entries it is 0.
				int randIndex = UnityEngine.Random.Range (0, mobsByName.Count);
				// The #000 format pads to three digits, so 7 gives bot007 and 42 gives bot042;
				// lookups succeed only if the ids run from bot000 upward without gaps, otherwise
				// the fallback string is returned.
				string id = "bot" + randIndex.ToString ("#000");
				string foundName;
				if (mobsByName.TryGetValue (id, out foundName)) {
					name = foundName;
				}
			}

			return name;
		}
	}
}
