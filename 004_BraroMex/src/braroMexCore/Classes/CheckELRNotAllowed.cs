/*
 * Holds two string lists and one string as settable properties, with no logic of its own. The
 * constructor starts both lists empty, so a fresh instance can be filled with Add calls, while
 * MatchType stays null until it is assigned.
 */
using System.Collections.Generic;

namespace braroMex.braroMexCore.Classes
{
    public class CheckELRNotAllowed
    {
        private List<string> _ELR_Part;
        private string _MatchType;
        private List<string> _ExcludeElement;



        public List<string> ELR_Part
        {
            get
            {
                return _ELR_Part;
            }
            set
            {
                _ELR_Part = value;
            }
        }

        public string MatchType
        {
            get
            {
                return _MatchType;
            }
            set
            {
                _MatchType = value;
            }
        }

        public List<string> ExcludeElement
        {
            get
            {
                return _ExcludeElement;
            }
            set
            {
                _ExcludeElement = value;
            }
        }

        /// <summary>
        /// Both lists start empty rather than null, but assigning through the setters can still
        /// replace either of them with null.
        /// </summary>
        public CheckELRNotAllowed()
        {
            ELR_Part = new List<string>();
            ExcludeElement = new List<string>();
        }

    }
}
