using System.Drawing;

namespace torneTec.SystemDesk.Components
{
    /// <summary>
    /// Settings that are made in Preferences application.
    /// </summary>
    public struct Settings
    {
        /// <summary>
        /// Size of the dialogs when they are opened for the first time.
        /// </summary>
        public Size DefaultSize;

        /// <summary>
        /// Selected tab page of all new dialogs.
        /// </summary>
        public int SelectedTab;
    }
}
