/*
 * Holds one Excel worksheet's COM object for its owner to release through Dispose. Name reads the
 * sheet's name by a late-bound call.
 */
namespace PelriRia.Tools.ExcelInvoke
{
    using System;
    using System.Runtime.InteropServices;
    using Excel = Microsoft.Office.Interop.Excel;

    /// <summary>
    /// Wraps one Excel worksheet and owns its COM reference; dispose it to release the reference.
    /// </summary>
    public class Worksheet : IDisposable
    {
        public Excel.Worksheet XlObj { get; private set; }

        public Worksheet(Excel.Worksheet worksheetObj)
        {
            this.XlObj = worksheetObj;
        }

        /// <summary>
        /// Only disposing true releases the reference and nulls XlObj. The finalizer's false call
        /// does nothing, and a repeated call skips on null.
        /// </summary>
        public void Dispose(bool disposing)
        {
            if (disposing && this.XlObj != null)
            {
                Marshal.ReleaseComObject(this.XlObj);
                this.XlObj = null;
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        ~Worksheet()
        {
            this.Dispose(false);
        }

        public string Name
        {
            get
            {
                // Needs XlObj. After Dispose it is null and this call throws.
                return (string)InvokeMemberHelper.GetPropertyInternational(XlObj, "Name");
            }
        }
    }
}
