/*
 * Stores four strings for one element, ElNs, ElID, ElHref and RefContextID, each exposed through a
 * plain get/set property with no checks.
 */
namespace braroMex.braroMexCore.Classes
{
    public class PresentationElrElement
    {
        /// <summary>
        /// Nothing is initialized, so all four properties return null until they are set.
        /// </summary>
        public PresentationElrElement()
        {
        }

        public string ElNs
        {
            get
            {
                return _ElNs;
            }
            set
            {
                _ElNs = value;
            }
        }

        public string ElID
        {
            get
            {
                return _ElID;
            }
            set
            {
                _ElID = value;
            }
        }

        public string ElHref
        {
            get
            {
                return _ElHref;
            }
            set
            {
                _ElHref = value;
            }
        }

        public string RefContextID
        {
            get
            {
                return _RefContextID;
            }
            set
            {
                _RefContextID = value;
            }
        }
        /// <summary>
        /// The backing fields are declared after the properties; their position in the class does
        /// not change behavior.
        /// </summary>
        private string _ElNs;
        private string _ElID;
        private string _ElHref;
        private string _RefContextID;

    }
}
