/*
 * Wraps an Excel interop Shape COM object, reading Name and calling Select by member name through
 * InvokeMemberHelper. Disposal follows the same pattern as Range, where Dispose() releases the COM
 * reference once and clears it.
 */
namespace PelriRia.Tools.ExcelInvoke
{
    using System;
    using System.Runtime.InteropServices;
    using Excel = Microsoft.Office.Interop.Excel;

    public class Shape : IDisposable
    {// Implements the manual disposing of this object per the .NET Framework.

        public Excel.Shape XlObj { get; private set; }

        public Shape(Excel.Shape shapeObj)
        {
            this.XlObj = shapeObj;
        }

        /// <summary>
        /// A repeated call finds XlObj null and skips the release, and the finalizer path releases
        /// nothing.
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

        ~Shape()
        {
            this.Dispose(false);
        }

        public string Name
        {
            get
            {
                return (string)InvokeMemberHelper.GetPropertyInternational(XlObj, "Name");
            }
        }

        public void Select(bool replace)
        {
            // The replace flag is forwarded as the only argument to the Select member.
            InvokeMemberHelper.InvokeMethodInternational(XlObj, "Select", replace);
        }
    }
}
