/*
 * Holds one layout's settings as plain get/set properties over private fields, with no validation,
 * so each value is whatever the caller last assigned. The constructor creates the two date lists
 * empty, while domTags and domArcs stay null until assigned. Each date entry is a DatesAttribute,
 * which pairs a date string with two flags.
 */
using System.Collections.Generic;

namespace braroMex.braroMexCore.Classes
{
    public class LayoutCustomProperties
    {
        private int _lytIndex;
        private bool _IsRoot;
        private string _lytID;
        private string _hycName;
        private string _lytDimPos;
        private List<string> _domTags;
        /// <summary>
        /// Maps a string key to a list of strings; nothing here ties its keys or entries to
        /// domTags.
        /// </summary>
        private Dictionary<string, List<string>> _domArcs;
        /// <summary>
        /// groupDates and compDates are separate lists, and neither is null after construction
        /// unless a caller assigns null.
        /// </summary>
        private List<DatesAttribute> _groupDates;
        private List<DatesAttribute> _compDates;
        private bool _IsConsolidated;
        private bool _IsShowCompCol;
        private bool _IsShowSrnoteCol;
        private bool _IsSkip;

        public int lytIndex
        {
            set { _lytIndex = value; }
            get { return _lytIndex; }
        }
        public bool IsRoot
        {
            set { _IsRoot = value; }
            get { return _IsRoot; }
        }
        public string lytID
        {
            set { _lytID = value; }
            get { return _lytID; }
        }
        public string hycName
        {
            set { _hycName = value; }
            get { return _hycName; }
        }
        public string lytDimPos
        {
            set { _lytDimPos = value; }
            get { return _lytDimPos; }
        }
        public List<string> domTags
        {
            set { _domTags = value; }
            get { return _domTags; }
        }
        public Dictionary<string, List<string>> domArcs
        {
            set { _domArcs = value; }
            get { return _domArcs; }
        }
        public List<DatesAttribute> groupDates
        {
            set { _groupDates = value; }
            get { return _groupDates; }
        }
        public List<DatesAttribute> compDates
        {
            set { _compDates = value; }
            get { return _compDates; }
        }
        public bool IsConsolidated
        {
            set { _IsConsolidated = value; }
            get { return _IsConsolidated; }
        }
        public bool IsShowCompCol
        {
            set { _IsShowCompCol = value; }
            get { return _IsShowCompCol; }
        }
        public bool IsShowSrnoteCol
        {
            set { _IsShowSrnoteCol = value; }
            get { return _IsShowSrnoteCol; }
        }
        public bool IsSkip
        {
            set { _IsSkip = value; }
            get { return _IsSkip; }
        }
        /// <summary>
        /// Because the date lists exist from the start, callers can add entries straight away;
        /// setting either property replaces the list reference rather than merging entries.
        /// </summary>
        public LayoutCustomProperties()
        {
            groupDates = new List<DatesAttribute>();
            compDates = new List<DatesAttribute>();
        }
    }
    /// <summary>
    /// A plain holder for a date string with custom-date and restated flags, both false by default.
    /// </summary>
    public class DatesAttribute
    {
        /// <summary>
        /// Kept as a string; nothing here parses the date or checks its format.
        /// </summary>
        private string _strDate;
        private bool _IsCustomDate;
        private bool _IsRestated;

        public string strDate
        {
            set { _strDate = value; }
            get { return _strDate; }
        }
        public bool IsCustomDate
        {
            set { _IsCustomDate = value; }
            get { return _IsCustomDate; }
        }
        public bool IsRestated
        {
            set { _IsRestated = value; }
            get { return _IsRestated; }
        }
    }
}
