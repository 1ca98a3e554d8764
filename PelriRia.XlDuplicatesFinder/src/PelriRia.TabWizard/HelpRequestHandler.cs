using System;

namespace PelriRia.TabWizard
{
    /// <summary>
    /// Handles a wizard's request to show help.
    /// </summary>
    public delegate void HelpRequestHandler(object sender, EventArgs e);
}
