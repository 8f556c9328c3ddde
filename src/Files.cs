namespace AutoUpdaterV2
{
    /// <summary>
    /// 升级文件: 相对路径及其MD5
    /// </summary>
    public class Files
    {
        public string FilePath { get; set; }
        public string FileMd5 { get; set; }
    }
}
