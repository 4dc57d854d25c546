/*
 * Groups eight string values in one holder: three source values, three destination values with
 * matching names, plus type and Dependent. Every property passes straight through to its private
 * field with no validation, so any value, null included, is stored as given.
 */
namespace braroMex.braroMexCore.Classes
{
    public class CustomFormulaSheet
    {
        /// <summary>
        /// Each of these three source fields pairs by name with a destination field declared below:
        /// sheet, primary and dimension.
        /// </summary>
        private string _SourceSheet;
        private string _SourcePrimary;
        private string _SourceDimension;

        private string _DestinationSheet;
        private string _DestinationPrimary;
        private string _DestinationDimension;

        /// <summary>
        /// Both this field and its property are lowercase, so callers must write type, not Type, to
        /// reach this value.
        /// </summary>
        private string _type;
        private string _Dependent;

        public string SourceSheet
        {
            get
            {
                return _SourceSheet;
            }
            set
            {
                _SourceSheet = value;
            }
        }

        public string SourcePrimary
        {
            get
            {
                return _SourcePrimary;
            }
            set
            {
                _SourcePrimary = value;
            }
        }
        public string SourceDimension
        {
            get
            {
                return _SourceDimension;
            }
            set
            {
                _SourceDimension = value;
            }
        }

        public string DestinationSheet
        {
            get
            {
                return _DestinationSheet;
            }
            set
            {
                _DestinationSheet = value;
            }
        }
        public string DestinationPrimary
        {
            get
            {
                return _DestinationPrimary;
            }
            set
            {
                _DestinationPrimary = value;
            }
        }
        public string DestinationDimension
        {
            get
            {
                return _DestinationDimension;
            }
            set
            {
                _DestinationDimension = value;
            }
        }
        public string type
        {
            get
            {
                return _type;
            }
            set
            {
                _type = value;
            }
        }

        /// <summary>
        /// Dependent is an ordinary string with no link to any other member here; nothing in this
        /// class reads or checks it.
        /// </summary>
        public string Dependent
        {
            get
            {
                return _Dependent;
            }
            set
            {
                _Dependent = value;
            }
        }

        /// <summary>
        /// The empty constructor sets nothing, so every property reads null until assigned; there
        /// is no default sheet, primary or dimension.
        /// </summary>
        public CustomFormulaSheet()
        {
        }
    }
}
