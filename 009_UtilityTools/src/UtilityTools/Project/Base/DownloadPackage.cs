/*
 * Holds a package's name, display name and item list, created empty so callers can add items
 * directly.
 */
using System.Collections.Generic;

namespace UtilityTools.Project.Base
{
    public class DownloadPackage
    {
        public string PanelShowName;
        public string Name;
        public List<DownloadItem> DownloadItems;

        public DownloadPackage()
        {
            DownloadItems = new List<DownloadItem>();
        }
    }
}
