/*
 * Holds a process id, a name and a full file path as settable properties; processId defaults to 0
 * and both strings to null until assigned.
 */
namespace braroMex.braroMexCore.Classes
{
    public class ProcessDetails
    {
        private int _processId;
        private string _processName;
        private string _processFullFilePath;
        public int processId { get { return _processId; } set { _processId = value; } }
        public string processName { get { return _processName; } set{ _processName = value; } }
        public string processFullFilePath { get { return _processFullFilePath; } set{ _processFullFilePath = value; } }

    }
}
