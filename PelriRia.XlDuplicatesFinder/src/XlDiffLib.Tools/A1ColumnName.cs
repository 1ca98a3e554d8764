namespace XlDiffLib.Tools
{
    /// <summary>
    /// Column letters of the A1 notation.
    /// </summary>
    public static class A1ColumnName
    {
        /// <summary>
        /// 1 gives A, 26 Z, 27 AA, 703 AAA.
        /// </summary>
        public static string GetName(int n)
        {
            string name = "";
            for (; n > 0; n = (n - 1) / 26)
                name = (char)('A' + (n - 1) % 26) + name;
            return name;
        }
    }
}
