/*
 * Exception for a page version in an unexpected state. Its constructors only forward the message
 * and inner exception to the base class.
 */
using System;

namespace Calrara.WebContentManagement.Fx.Exceptions
{
    public class PageVersionStateException : Exception
    {
        public PageVersionStateException()
        {
        }

        public PageVersionStateException(string message)
            : base(message)
        {
        }

        public PageVersionStateException(string message, Exception inner)
            : base(message, inner)
        {
        }
    }
}
