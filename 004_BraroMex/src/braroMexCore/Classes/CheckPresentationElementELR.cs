/*
 * Carries two string lists, ElrNames and ElrSkips, plus two strings, IfElementID and IfConstant,
 * as a plain settable holder with no checks. Only the two lists get values at construction.
 */
using System.Collections.Generic;

namespace braroMex.braroMexCore.Classes
{
    public class CheckPresentationElementELR
    {
        private List<string> _ElrName;
        private List<string> _ElrSkip;
        private string _IfElementID;
        private string _IfConstant;

        

        /// <summary>
        /// The public name ElrNames differs from its backing field _ElrName, but both refer to the
        /// same list; ElrSkips and _ElrSkip pair the same way.
        /// </summary>
        public List<string> ElrNames
        {
            get
            {
                return _ElrName;
            }
            set
            {
                _ElrName = value;
            }
        }

        public List<string> ElrSkips
        {
            get
            {
                return _ElrSkip;
            }
            set
            {
                _ElrSkip = value;
            }
        }

        public string IfElementID
        {
            get
            {
                return _IfElementID;
            }
            set { _IfElementID = value; }
        }

        public string IfConstant
        {
            get
            {
                return _IfConstant;
            }
            set { _IfConstant = value; }
        }

        /// <summary>
        /// IfElementID and IfConstant are left null here, so code reading them must handle a
        /// missing value.
        /// </summary>
        public CheckPresentationElementELR()
        {
            ElrNames = new List<string>();
            ElrSkips = new List<string>();
        }

    }
}
