/*
 * Groups a strDom string and a component label with a list of PrimaryData entries.
 */
using System.Collections.Generic;
namespace braroMex.braroMexCore.Classes
{
    public class TypedDimLayoutData
    {
        private string _strDom;
        private string _compLabel;
        private List<PrimaryData> _primData;

        /// <summary>
        /// The list starts empty so entries can be added at once, but the setter can still replace
        /// it with another list or null.
        /// </summary>
        public TypedDimLayoutData()
        {
            _primData = new List<PrimaryData>();
        
        }
        public string strDom
        {
            get { return _strDom; }
            set { _strDom = value; }
        }

        public string compLabel
        {
            get { return _compLabel; }
            set { _compLabel = value; }
        }

        public List<PrimaryData> primData
        {
            get { return _primData; }
            set { _primData = value; }
        }
    }
}
