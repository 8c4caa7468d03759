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
        /// <summary>
        /// Appends one line, the padded source, the indent and the text, to debug.log in homepath.
        /// tab 1 indents the lines after this one, -1 ends an indent before it, -3 does both, and
        /// 0 or 3 keep the indent. popup also shows the text in a message box.
        /// </summary>
        public static void Post(string source, string text, bool popup, bool output_to_selected, int tab)
        {
            if (tab == -1 || tab == -3) UnTab();
            System.IO.File.AppendAllText(homepath + "debug.log", FormatSource(source) + tabString + text + Environment.NewLine);
            if (tab == 1 || tab == -3)
            {
                tabCnt++;
                tabString += "\t";
            }
            if (popup) Popup(text);
        }
        // Apart from Post, so that Post also runs where WPF can't be loaded, as in the tests.
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void Popup(string text)
        {
            MessageBox.Show(text);
        }
    }
}
