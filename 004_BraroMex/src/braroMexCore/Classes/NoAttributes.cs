/*
 * Carries a link string and four independent flags as plain get/set properties with no logic or
 * validation. A new instance has a null extededLink and every flag false, the C# defaults. Nothing
 * ties the flags to one another, so a combination such as IsCustomdate set while IsDate is false
 * is accepted.
 */
namespace braroMex.braroMexCore.Classes
{
    public class NoAttributes
    {
        private string _extededLink;
        private bool _IsDate;
        private bool _IsRestated;
        private bool _IsConsolidated;
        private bool _IsCustomdate;

        public string extededLink
        {
            set { _extededLink = value; }
            get { return _extededLink; }
        }
        public bool IsDate
        {
            set { _IsDate = value; }
            get { return _IsDate; }
        }

        public bool IsRestated
        {
            set { _IsRestated = value; }
            get { return _IsRestated; }
        }
        public bool IsConsolidated
        {
            set { _IsConsolidated = value; }
            get { return _IsConsolidated; }
        }
        public bool IsCustomdate
        {
            set { _IsCustomdate = value; }
            get { return _IsCustomdate; }
        }
    }

}
