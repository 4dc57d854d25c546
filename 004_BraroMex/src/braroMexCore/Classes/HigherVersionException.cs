/*
 * Internal exception type with a parameterless constructor and one that passes a message to
 * Exception.
 */
using System;

namespace braroMex.braroMexCore.Classes
{
    internal class HigherVersionException : Exception
    {
        public HigherVersionException()
        {
        }

        public HigherVersionException(string message)
            : base(message)
        {
        }
    }
}
