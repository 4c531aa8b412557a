/*
 * Exception for an invalid navigation position, with three constructors that only pass the message
 * and inner exception to the base class.
 */
using System;

namespace Calrara.WebContentManagement.Fx.Exceptions
{
    public class InvalidNavigationPositionException : Exception
    {
        public InvalidNavigationPositionException()
        {
        }

        public InvalidNavigationPositionException(string message)
            : base(message)
        {
        }

        public InvalidNavigationPositionException(string message, Exception inner)
            : base(message, inner)
        {
        }
    }
}
