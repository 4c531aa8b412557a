/*
 * Exception for a missing page. Besides the standard constructors, one takes a numeric page id for
 * the message.
 */
using System;

namespace Calrara.WebContentManagement.Fx.Exceptions
{
    public class PageNotFoundException : Exception
    {
        public PageNotFoundException()
        {
        }

        public PageNotFoundException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// For example, a pageId of 42 gives "Page with id 42 was not found".
        /// </summary>
        public PageNotFoundException(int pageId) : base($"Page with id {pageId} was not found")
        {
        }

        public PageNotFoundException(string message, Exception inner)
            : base(message, inner)
        {
        }
    }
}
