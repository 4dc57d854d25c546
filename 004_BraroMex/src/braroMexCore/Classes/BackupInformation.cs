/*
 * Stores an address string and a value string; each property reads and writes its private field
 * unchanged, with no checks.
 */
namespace braroMex.braroMexCore.Classes
{
    public class BackupInformation
    {
        private string _address;

        public string address
        {
            get { return _address; }
            set { _address = value; }
        }

        private string _value;

        public string value
        {
            get { return _value; }
            set { _value = value; }
        }
    }
}
