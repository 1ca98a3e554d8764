/*
 * Wraps an Excel interop Range COM object and exposes a subset of its members, reading each
 * property and calling each method by name through InvokeMemberHelper rather than through the
 * typed interface. Each property that returns a range or worksheet wraps the returned COM object
 * in a new Range or Worksheet on every access, so the caller owns each wrapper and must dispose
 * it. Dispose() releases the held COM reference once and clears it, while finalization releases
 * nothing.
 */
namespace PelriRia.Tools.ExcelInvoke
{
    using System;
    using System.Collections;
    using System.Runtime.InteropServices;
    using Microsoft.Office.Interop.Excel;
    using Excel = Microsoft.Office.Interop.Excel;

    public class Range : IDisposable, IEnumerable
    {// Implements the manual disposing of this object per the .NET Framework.

        public Excel.Range XlObj { get; private set; }

        public Range(Excel.Range rangeObj)
        {
            this.XlObj = rangeObj; 
        }

        /// <summary>
        /// Only the Dispose() path releases the COM reference; clearing XlObj means a second call
        /// skips the release because of the null check.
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
            // After explicit disposal the finalizer would only run Dispose(false), which does
            // nothing, so it is suppressed.
            GC.SuppressFinalize(this);
        }

        ~Range()
        {
            this.Dispose(false);
        }
        public IEnumerator GetEnumerator()
        {
            // The cast requires the invoked member to return an IEnumerator; any other returned
            // type throws InvalidCastException.
            return (IEnumerator)InvokeMemberHelper.InvokeMethodInternational(XlObj, "GetEnumerator");
        }

        public string Formula
        {
            get
            {
                return (string)InvokeMemberHelper.GetPropertyInternational(XlObj, "Formula");
            }
        }

        public string Comment
        {
            get
            {
                return (string)InvokeMemberHelper.GetPropertyInternational(XlObj, "Comment");
            }
        }

        public string Text
        {
            get
            {
                return (string)InvokeMemberHelper.GetPropertyInternational(XlObj, "Text");
            }
        }

        public int Row
        {
            get
            {
                // Unboxing needs a boxed int exactly, so a value boxed as double would throw
                // InvalidCastException rather than convert.
                return (int)InvokeMemberHelper.GetPropertyInternational(XlObj, "Row");
            }
        }

        public int Column
        {
            get
            {
                return (int)InvokeMemberHelper.GetPropertyInternational(XlObj, "Column");
            }
        }

        public void Select()
        {
            InvokeMemberHelper.InvokeMethodInternational(XlObj, "Select");
        }

        public Range Cells
        {
            get
            {
                // A new wrapper is built per read, so reading Cells twice yields two objects that
                // must each be disposed.
                return new Range((Excel.Range)InvokeMemberHelper.GetPropertyInternational(XlObj, "Cells"));
            }
        }

        public Range Columns
        {
            get
            {
                return new Range((Excel.Range)InvokeMemberHelper.GetPropertyInternational(XlObj, "Columns"));
            }
        }

        public Range GetItem(int RowIndex, int ColumnIndex)
        {
            // The row and column indices are passed as extra arguments to the Item property, after
            // the member name.
            return new Range((Excel.Range)InvokeMemberHelper.GetPropertyInternational(XlObj, "Item", RowIndex, ColumnIndex));
        }

        public string GetAddress(object RowAbsolute, object ColumnAbsolute, XlReferenceStyle ReferenceStyle, object External, object RelativeTo)
        {
            // All five arguments are forwarded in this order to the Address property.
            return (string)InvokeMemberHelper.GetPropertyInternational(XlObj, "Address", RowAbsolute, ColumnAbsolute, ReferenceStyle, External, RelativeTo);
        }

        public Range GetEnd(XlDirection Direction)
        {
            // The direction is forwarded as the single argument to the End property, and the
            // resulting range gets its own wrapper.
            return new Range((Excel.Range)InvokeMemberHelper.GetPropertyInternational(XlObj, "End", Direction));
        }

        public Worksheet Worksheet
        {
            get
            {
                return new Worksheet((Excel.Worksheet)InvokeMemberHelper.GetPropertyInternational(XlObj, "Worksheet"));
            }
        }

        public Range Selection
        {
            get 
            {
                return new Range((Excel.Range)InvokeMemberHelper.GetPropertyInternational(XlObj, "Selection"));
            }
        }
        public bool HasArray
        {
            get
            {
                return (bool)InvokeMemberHelper.GetPropertyInternational(XlObj, "HasArray");
            }
        }
        public Range CurrentArray
        {
            get
            {
                return new Range((Excel.Range)InvokeMemberHelper.GetPropertyInternational(XlObj, "CurrentArray"));
            }
        }
    }
}
