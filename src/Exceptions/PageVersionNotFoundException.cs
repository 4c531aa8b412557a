/*
 * Exception for a page version that cannot be found. Its constructors only forward the message and
 * inner exception to the base class.
 */
using System;

namespace Calrara.WebContentManagement.Fx.Exceptions
{
    public class PageVersionNotFoundException : Exception
    {
        public PageVersionNotFoundException()
        {
        }

        public PageVersionNotFoundException(string message)
            : base(message)
        {
        }

        public PageVersionNotFoundException(string message, Exception inner)
            : base(message, inner)
        {
        }
    }
}
