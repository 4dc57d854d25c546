/*
 * Holds a DomHref and a DomLabel in plain read-write properties with no further logic; the default
 * constructor leaves both null.
 */
namespace braroMex.braroMexCore.Classes
{
    class DynDom
    {
        string domHref;
        string domLabel;
        public DynDom()
        {
        }
        public string DomHref
        {
            get
            {
                return domHref;
            }
            set
            {
                domHref = value;
            }
        }
        public string DomLabel
        {
            get
            {
                return domLabel;
            }
            set
            {
                domLabel = value;
            }
        }
    }
}
