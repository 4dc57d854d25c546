/*
 * Holds the settings of one check as seven independent properties: an If group and a Then group,
 * each with element, constant and operator strings, plus a context flag. Nothing here reads or
 * validates them, and every accessor just passes its private field through.
 */
namespace braroMex.braroMexCore.Classes
{
    public class CheckElement
    {
        string ifElement;

        public string IfElement
        {
            get { return ifElement; }
            set { ifElement = value; }
        }
        string ifConstant;

        public string IfConstant
        {
            get { return ifConstant; }
            set { ifConstant = value; }
        }
        string ifOperator;

        public string IfOperator
        {
            get { return ifOperator; }
            set { ifOperator = value; }
        }
        string thenElement;

        public string ThenElement
        {
            get { return thenElement; }
            set { thenElement = value; }
        }
        string thenConstant;

        public string ThenConstant
        {
            get { return thenConstant; }
            set { thenConstant = value; }
        }
        string thenOperator;

        public string ThenOperator
        {
            get { return thenOperator; }
            set { thenOperator = value; }
        }
        /// <summary>
        /// Defaults to false, and unset string fields stay null, so code that reads them must
        /// handle null rather than empty.
        /// </summary>
        bool toCheckContext;

        public bool ToCheckContext
        {
            get { return toCheckContext; }
            set { toCheckContext = value; }
        }
    }
}
