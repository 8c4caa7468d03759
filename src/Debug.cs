using System;
using System.Windows;
using System.Windows.Media.TextFormatting;


namespace WpfApplication2
{
    /// <summary>
    /// Indentation state for log output; tabCnt never drops below zero, and tabString is rebuilt to
    /// hold exactly tabCnt tab characters.
    /// </summary>
    class Debug
    {
        private static int tabCnt = 0;
        private static string tabString = "";
        private static string homepath = AppDomain.CurrentDomain.BaseDirectory;

        public static void UnTab()
        {
            if (tabCnt > 0)
            {
                tabCnt--;
                tabString = "";
                for (int a = 0; a < tabCnt; a++) tabString += "\t";
            }
        }
        /// <summary>
        /// Pads a source label with spaces to at least 16 characters so log columns line up; longer
        /// labels are left as they are.
        /// </summary>
        private static string FormatSource(String str)
        {
            while (str.Length < 16) str += " ";
            return str;
        }
        public static void Post(string source, string text, bool popup, bool output_to_selected, int tab)
        {
        }
    }
}
