using System.Windows.Forms;
using PelriRia.XlDuplicatesFinder.Resources;

using ToolTip = System.Windows.Forms.ToolTip;

namespace PelriRia.XlDuplicatesFinder.Controls
{
    public partial class SuperToolTip {
    /// <summary>
    /// List of color themes for a superTooltip
    /// </summary>
    public enum Theme
    {
        /// <summary>
        /// WindowsClassic Style
        /// </summary>
        WindowsClassic,

        /// <summary>
        /// XP Blue Style
        /// </summary>
        XPBlue,

        /// <summary>
        /// XP Green Style
        /// </summary>
        XPGreen,

        /// <summary>
        /// XP Silver Style
        /// </summary>
        XPSilver
    }
    }
}
