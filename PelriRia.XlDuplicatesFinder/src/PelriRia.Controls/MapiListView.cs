using System.Windows.Forms;

namespace PelriRia.Controls
{
    /// <summary>
    /// The list view the column and row choice uses; a plain ListView.
    /// </summary>
    public class MapiListView : ListView
    {
    }
}
