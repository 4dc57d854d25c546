/*
 * Carries one existence check's settings: an If and a Then element name, a context flag with a
 * context-match string, and a zero flag, each a plain field behind a get/set pair with no checks.
 */
namespace braroMex.braroMexCore.Classes
{
    public class CheckElementExist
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
        string contextMatch;

        public string ContextMatch
        {
            get { return contextMatch; }
            set { contextMatch = value; }
        }
        /// <summary>
        /// Like every field here, this stays false until set, since nothing initializes it.
        /// </summary>
        bool isIgnoreZero;

        public bool IsIgnoreZero
        {
            get { return isIgnoreZero; }
            set { isIgnoreZero = value; }
        }
    }
}
