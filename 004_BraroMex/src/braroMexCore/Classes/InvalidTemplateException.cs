/*
 * Internal exception type with a parameterless constructor and one that passes a message to
 * Exception.
 */
using System;

namespace braroMex.braroMexCore.Classes
{
    internal class InvalidTemplateException : Exception
    {
        public InvalidTemplateException()
        {
        }

        public InvalidTemplateException(string message)
            : base(message)
        {
        }
    }
}
