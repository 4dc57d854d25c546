using System;

namespace TaxonomyLoader
{
    [Serializable]
    public class PrefNs//this class is used to make a json file which will contain list of prefixes and namespaces
    {
        /// <summary>
        /// Both values stay null until set; setters accept null or empty strings without checks.
        /// </summary>
        private string pref;

        public string Pref
        {
            get { return pref; }
            set { pref = value; }
        }
        private string namesp;

        public string Namesp
        {
            get { return namesp; }
            set { namesp = value; }
        }
    }
}
