/*
 * Gives group-membership checks for the current Windows user, access to environment data through
 * one EnvironmentInformation instance, and a raw SendMessage import. Both checks build a
 * WindowsPrincipal from the current identity and answer false whenever that throws.
 */
using System;
using System.Runtime.InteropServices;
using System.Security.Principal;

namespace melleria.Tools {

    public class AdminTools {

        // =====================================================================
        #region Attribute
        // -----------------------------
        private EnvironmentInformation _EnvironmentInformation = new EnvironmentInformation();

        #endregion


        // =====================================================================
        #region Construction
        // ----------------------------------------------------------------------
        public AdminTools() {
        }

        #endregion


        // =====================================================================
        #region Properties

        public EnvironmentInformation EnvironmentInformation {
            get { return _EnvironmentInformation; }
        }

        public EnvironmentInformation.sSpecialFolder SpecialFolder {
            get {
                // The struct is returned by value, so each read gives a copy of the folder paths.
                return _EnvironmentInformation.SpecialFolder;
            }
        }

        #endregion


        // =====================================================================
        #region Public Methods

        /// <summary>
        /// check if user is in the admin group
        /// </summary>
        public bool IsAdministrator() {
            try {
                // The identity is taken from the current process token. Under User Account
                // Control, a non-elevated process of an administrator account therefore reports
                // false.
                WindowsIdentity identity = WindowsIdentity.GetCurrent();
                WindowsPrincipal principal = new WindowsPrincipal(identity);

                bool result = principal.IsInRole(WindowsBuiltInRole.Administrator);

                return result;
            }
            catch {
                // Any exception is turned into false rather than passed on.
                return false;
            }
        }


        /// <summary>
        /// check if user is in the user group
        /// </summary>        
        public bool IsUser() {
            try {
                WindowsIdentity identity = WindowsIdentity.GetCurrent();
                WindowsPrincipal principal = new WindowsPrincipal(identity);

                // Membership is checked on the same process token as in IsAdministrator.
                return principal.IsInRole(WindowsBuiltInRole.User);
            }
            catch {
                return false;
            }
        }

        #endregion


        // =====================================================================
        #region WinAPI

        /// <summary>
        /// Calls into user32.dll. Mono on Linux maps it to libMonoSupportW, whose SendMessage only
        /// prints the call; where no library answers, the call throws DllNotFoundException.
        /// </summary>
        public static class WinAPIWrapper {
            /// <summary>
            /// CharSet.Auto selects the Unicode entry point on Unicode platforms. SendMessage
            /// returns only after the target window has handled the message, and its result is
            /// passed back as it is.
            /// </summary>
            [DllImport("user32.dll", CharSet = CharSet.Auto)]
            public static extern IntPtr SendMessage(IntPtr hWnd, uint Msg, IntPtr wParam, IntPtr lParam);
        }

        #endregion
    }

}
