/*
 * Holds the same If element, Then element and context flag as CheckElementExist, without its
 * context-match string or zero flag; all are unchecked pass-through properties.
 */
namespace braroMex.braroMexCore.Classes
{
    public class CheckElementNotExists
    {
        string ifElement;

        public string IfElement
        {
            get { return ifElement; }
            set { ifElement = value; }
        }
        string thenElement;

        public string ThenElement
        {
            get { return thenElement; }
            set { thenElement = value; }
        }
        bool toCheckContext;

        public bool ToCheckContext
        {
            get { return toCheckContext; }
            set { toCheckContext = value; }
        }
    }
}
