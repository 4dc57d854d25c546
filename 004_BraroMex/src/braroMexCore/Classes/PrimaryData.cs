/*
 * Carries one value, strVal, with its href, start and end date strings, restated and consolidated
 * flags, a column string, a row number and optional footnote and text-block objects. Each property
 * reads and writes its own backing field directly, with no checks. Unset strings and FootNotes are
 * therefore null, flags are false and Row is zero.
 */
namespace braroMex.braroMexCore.Classes
{
    public class PrimaryData
    {
        private string _primaryHrf;
        private string _startDate;
        private string _endDate;
        private bool _IsRestated;
        private bool _IsConsolidated;
        private string _Col;
        private int _Row;
        private string _strVal;

        // need to capture footnote
        private bool _IsFootNote;
        /// <summary>
        /// Nothing in this class links _IsFootNote to this field; setting one leaves the other
        /// unchanged, so readers should check both.
        /// </summary>
        private FootNotes _footNote;

        private bool _IsTextBlock;
        /// <summary>
        /// Uses the same FootNotes type as _footNote and, like it, is kept apart from its flag
        /// _IsTextBlock.
        /// </summary>
        private FootNotes _textBlock;

        private string _Rangename;


        public string primaryHref
        {
            get { return _primaryHrf; }
            set { _primaryHrf = value; }
        }

        public string starDate
        {
            get { return _startDate; }
            set { _startDate = value; }
        }

        public string endDate
        {
            get { return _endDate; }
            set { _endDate = value; }
        }

        public bool IsRestated
        {
            get { return _IsRestated; }
            set { _IsRestated = value; }
        }

        public bool IsConsolidated
        {
            get { return _IsConsolidated; }
            set { _IsConsolidated = value; }
        }

        public string strCol
        {
            get { return _Col; }
            set { _Col = value; }
        }

        /// <summary>
        /// Row is a plain int with no range enforced, so zero or negative values are kept as set.
        /// </summary>
        public int Row
        {
            get { return _Row; }
            set { _Row = value; }
        }

        public string strVal
        {
            get { return _strVal; }
            set { _strVal = value; }
        }

        // need to capture footnote
        public bool IsFootNote
        {
            get { return _IsFootNote; }
            set { _IsFootNote = value; }
        }
        public FootNotes footNote
        {
            get { return _footNote; }
            set { _footNote = value; }
        }

        public bool IsTextBlock
        {
            get { return _IsTextBlock; }
            set { _IsTextBlock = value; }
        }

        public FootNotes textBlock
        {
            get { return _textBlock; }
            set { _textBlock = value; }
        }
        public string Rangename
        {
            get { return _Rangename; }
            set { _Rangename = value; }
        }

    }
}
