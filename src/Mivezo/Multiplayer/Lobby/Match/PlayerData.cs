/*
 * Holds the player profile that is sent over the network as JSON. Short JSON keys keep the string
 * small. A slug's type and level are copied from a SlugItem. A null item gives SlugType.None with
 * level 0, which IsEmpty reports. ToJson and FromJson convert the whole profile with
 * Newtonsoft.Json.
 */
using UnityEngine;
using Mivezo.Configuration;
using Mivezo.Domain.Shops;
using Mivezo.Domain.Account;
using Newtonsoft.Json;

namespace Mivezo.Multiplayer.Lobby.Match{
	public struct PlayerDataSlug{
		[JsonProperty("S")] 
		public SlugType Slug;
		
		[JsonProperty("L")] 
		public byte Level;

		public PlayerDataSlug(SlugItem slug){
			Slug    = SlugType.None;
			Level   = 0;
			if(slug != null){
				Slug  = slug.Type;
				Level = (byte)slug.Level;
			}
		}

		public bool IsEmpty(){
			return Slug == SlugType.None;
		}
	}

	public class PlayerData{
		[JsonProperty("N")]
		public string Name;

		[JsonProperty("R")] 
		public int Rank;

		[JsonProperty("A")] 
		public byte AvatarId;

		[JsonProperty("AS")] 
		public PlayerDataSlug AttackSlug;
		
		[JsonProperty("CS")] 
		public PlayerDataSlug ControlSlug;
		
		[JsonProperty("SS")] 
		public PlayerDataSlug SpecialSlug;

		public PlayerData(){

		}

		public string ToJson()
		{
			return JsonConvert.SerializeObject(this);
		}

		public static PlayerData FromJson(string value)
		{
			return JsonConvert.DeserializeObject<PlayerData>(value);
		}
	}
}
