using System;
using Mivezo.Configuration;
using UnityEngine;

namespace Mivezo.Game
{
    /// <summary>
    /// Who dealt a hit and with what: the attacking unit's transform, the weapon's type, the slug fired
    /// (None for no slug) and how the hit landed. The unit's type its callers give is not kept, as
    /// nothing reads it.
    /// </summary>
    public class Attacker
    {
        public Transform transform;
        public Type weaponType;
        public SlugType slugType;
        public DamageType damageType;

        public Attacker(Type unitType, Transform transform, Type weaponType, SlugType slugType, DamageType damageType)
        {
            this.transform = transform;
            this.weaponType = weaponType;
            this.slugType = slugType;
            this.damageType = damageType;
        }
    }
}
