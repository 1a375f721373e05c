/*
 * Keeps three fixed strings in a list that the constructor fills and GetThumbList returns.
 */
using System.Collections.Generic;

namespace WebScanCapture_PostInstallCA
{
    class ThumbListClass
    {
        private List<string> tList;

        /// <summary>
        /// Returns the shared list itself, so caller edits persist across calls.
        /// </summary>
        public List<string> GetThumbList()
        {
            return tList;
        }
        public ThumbListClass()
        {
            tList = new List<string>();
            tList.Add("9f2601cdd7ba5460d0658a375ca03cf56b3a148f");
            tList.Add("5d239a3ac1e4a51f64317ee069f8ed1abc8e1eb0");
            tList.Add("4dbc405fdbbfc721f91818221340ab99f884f19e");
        }
    }
}
