/*
 * Holds the list of files that need updating as one static list shared by the whole application.
 */
using System.Collections.Generic;

namespace AutoUpdaterV2
{
    public class Temp
    {
        //需要升级的文件列表
        public static List<Files> listneedupdatefiles = new List<Files>();
    }
}
