/*
 * Holds a label string, an href string and two flags, each kept in a private field behind a plain
 * get/set property with no checks, so any value, null included, is stored as given.
 */
namespace braroMex.braroMexCore.Classes
{
    public class LabelHref
    {
        private string _Label;
        private string _Href;
        private bool _IsTyped;
        private bool _IsNumeric;
        public string strLabel
        {
            get { return _Label; }
            set { _Label = value; }
        }

        public string strHref
        {
            get { return _Href; }
            set { _Href = value; }
        }

        public bool IsTyped
        {
            get { return _IsTyped; }
            set { _IsTyped = value; }
        }

        public bool IsNumeric
        {
            get { return _IsNumeric; }
            set { _IsNumeric = value; }
        }


    }
}
