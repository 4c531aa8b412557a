/*
 * Exception for failed page restores, with messages that are localized texts under a key prefix
 * specific to restore errors.
 */
using Calrara.Fx.Utilities;

namespace Calrara.WebContentManagement.Fx.Exceptions
{
    public class RestorePageException : System.Exception
    {
        private static readonly string Namespace =
            "WCM.Editor.Editor.PageArchive.SystemMessages.RestoreErrorMessages";

        internal RestorePageException(string errMsg) : base(errMsg)
        {
        }

        internal RestorePageException(string errMsg, System.Exception internalException)
            : base(errMsg, internalException)
        {
        }

        /// <summary>
        /// An existing RestorePageException is returned as is. Any other exception becomes the
        /// inner exception of the localized RestoreFailed message, so callers get a single
        /// exception type.
        /// </summary>
        public static RestorePageException Ensure(System.Exception ex)
        {
            if (ex is RestorePageException rpe)
            {
                return rpe;
            }

            return new RestorePageException(CommonUtils.GetLocalizedText($"{Namespace}.RestoreFailed"), ex);
        }
    }
}
