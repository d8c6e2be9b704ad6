/*
 * Holds a list of ArmorConfig entries, which is empty whenever a new instance is built.
 */
using System.Collections.Generic;



namespace Mivezo.Configuration
{

    public class Armors
    {
        public List<ArmorConfig> armorsData = new List<ArmorConfig>();


        public Armors()
        {
            this.armorsData = new List<ArmorConfig>();
        }
    }

}
