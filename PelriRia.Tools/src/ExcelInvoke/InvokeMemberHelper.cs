namespace PelriRia.Tools.ExcelInvoke
{
    using System.Globalization;
    using System.Reflection;

    /// <summary>
    /// Late-bound calls on Excel objects. They are made under en-US, as late-bound Excel calls are
    /// made culture-independent, so numbers and dates do not depend on the user's locale.
    /// </summary>
    public static class InvokeMemberHelper
    {
        private static readonly CultureInfo Culture = new CultureInfo("en-US");

        /// <summary>
        /// Reads a property; Excel's properties with arguments (Address, End) bind as methods, so
        /// methods are tried first, then properties.
        /// </summary>
        public static object GetPropertyInternational(object target, string name, params object[] args)
        {
            return target.GetType().InvokeMember(name, BindingFlags.InvokeMethod | BindingFlags.GetProperty, null, target, args, Culture);
        }

        public static object InvokeMethodInternational(object target, string name, params object[] args)
        {
            return target.GetType().InvokeMember(name, BindingFlags.InvokeMethod, null, target, args, Culture);
        }
    }
}
