/*
 * Builds exceptions for failed page archiving, with messages that are localized texts looked up by
 * key under one shared prefix. Each factory method picks its own key. Ensure lets a catch block
 * turn any exception into this type.
 */
using Calrara.WebContentManagement.Models.Pages;
using Calrara.Fx.Utilities;

namespace Calrara.WebContentManagement.Fx.Exceptions
{
    public class ArchivePageException : System.Exception
    {
        /// <summary>
        /// Key prefix for every message. Each factory appends a suffix: for example,
        /// PermissionChanged reads the text at this prefix plus ".PermissionChanged".
        /// </summary>
        private static readonly string Namespace =
            "WCM.Editor.Editor.PageArchive.SystemMessages.ArchiveErrorMessages";

        internal ArchivePageException(string errMsg) : base(errMsg)
        {
        }

        internal ArchivePageException(string errMsg, System.Exception internalException) : base(errMsg,
            internalException)
        {
        }

        public static ArchivePageException ContentStructureChanged()
        {
            return new ArchivePageException(CommonUtils.GetLocalizedText($"{Namespace}.ContentStructureChanged"));
        }

        public static ArchivePageException NumberOfPagesChanged()
        {
            return new ArchivePageException(CommonUtils.GetLocalizedText($"{Namespace}.NumberOfPagesChanged"));
        }

        public static ArchivePageException PermissionChanged()
        {
            return new ArchivePageException(CommonUtils.GetLocalizedText($"{Namespace}.PermissionChanged"));
        }

        public static ArchivePageException HiddenChanged()
        {
            return new ArchivePageException(CommonUtils.GetLocalizedText($"{Namespace}.HiddenChanged"));
        }

        public static ArchivePageException PageTypeInUse()
        {
            return new ArchivePageException(
                CommonUtils.GetLocalizedText($"{Namespace}.PageTypeInUse"));
        }

        /// <summary>
        /// An existing ArchivePageException is returned unchanged, so it is not wrapped twice. Any
        /// other exception becomes the inner exception of the generic ArchiveFailed message.
        /// </summary>
        public static ArchivePageException Ensure(System.Exception ex)
        {
            if (ex is ArchivePageException ape)
            {
                return ape;
            }

            return new ArchivePageException(CommonUtils.GetLocalizedText($"{Namespace}.ArchiveFailed"), ex);
        }
    }
}
