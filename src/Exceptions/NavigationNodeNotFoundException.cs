/*
 * Exception for a missing navigation node. It has the standard constructors plus one that builds
 * its message from the node's Id.
 */
using System;
using Calrara.WebContentManagement.Models.Navigation;

namespace Calrara.WebContentManagement.Fx.Exceptions
{
    /// <summary>
    ///     Thrown when a navigation node can not be found
    /// </summary>
    public class NavigationNodeNotFoundException : Exception
    {
        public NavigationNodeNotFoundException()
        {
        }

        /// <summary>
        /// The message reads node.Id, so passing a null node throws a NullReferenceException here
        /// instead of creating this exception.
        /// </summary>
        public NavigationNodeNotFoundException(INavigationNode node) : base(
            $"Navigation node with id {node.Id} not found.")
        {
        }

        public NavigationNodeNotFoundException(string message)
            : base(message)
        {
        }

        public NavigationNodeNotFoundException(string message, Exception inner)
            : base(message, inner)
        {
        }
    }
}
