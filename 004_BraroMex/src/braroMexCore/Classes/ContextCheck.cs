/*
 * Pairs a dimension id with the element ids it requires; the constructor starts that list empty.
 */
using System.Collections.Generic;

namespace braroMex.braroMexCore.Classes
{
    public class ContextCheck
    {
        public string DimensionId { get; set; }
        public List<string> RequiredElementIds { get; set; }
        public ContextCheck()
        {
            RequiredElementIds = new List<string>();
        }
    }
}
