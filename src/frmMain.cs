/*
 * Compares a server manifest with an MD5 list of local files and updates the install in two runs,
 * chosen by the startup folder. From the install folder, a background worker downloads the
 * manifest, queues new or changed files in Temp.listneedupdatefiles, downloads them into an
 * AppData temp folder, and on success starts the updater copy there and exits. From that temp
 * folder, a timer starts a second worker that copies every file back to ProgramPath, replaces its
 * local manifest, relaunches the updater there and exits. DownResult passes the check outcome to
 * the completion handler, and each step logs to both file and screen.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using System.Text;
using System.Diagnostics;
using System.Xml;
using System.Runtime.InteropServices;
using System.Net;
namespace AutoUpdaterV2
{
    public partial class frmMain : Form
    {
        private const int AW_HOR_POSITIVE = 0x00000001;
        private const int AW_HOR_NEGATIVE = 0x00000002;
        private const int AW_VER_POSITIVE = 0x00000004;
        private const int AW_VER_NEGATIVE = 0x00000008;
        private const int AW_CENTER = 0x00000010;
        private const int AW_HIDE = 0x00010000;
        private const int AW_ACTIVE = 0x00020000;
        private const int AW_SLIDE = 0x00040000;
        private const int AW_BLEND = 0x00080000;

        [DllImport("user32")]
        static extern bool AnimateWindow(IntPtr hwnd, int dwTime, int dwFlags);
        /// <summary>
        /// Set by the check worker and read by its completion handler: "DownResult" becomes
        /// "DownOver" after all downloads and "New" when nothing differs. It stays empty when the
        /// manifest download fails or a file download stops, and that leads to the error message
        /// branch.
        /// </summary>
        private string DownResult = "";

        #region 全局变量
        /// <summary>
        /// One log file per run, named by a 14-digit timestamp of startup followed by the suffix,
        /// under log/AutoUpdaterV2 in the application base directory.
        /// </summary>
        private static string LogPath = string.Format("{0:yyyyMMddHHmmss}", DateTime.Now) + "-AutoUpdaterLog.txt";
        Log log = new Log(AppDomain.CurrentDomain.BaseDirectory + "/log/AutoUpdaterV2/" + LogPath);
        #region 程序配置文件

        //程序配置文件
        int m_tipTick = 3;//升级动画取消按钮剩余时间
        /// <summary>
        /// These settings are read once, when the form is constructed, from the AutoUpdater.ini
        /// next to the running executable. In the temp-folder instance that is the downloaded ini,
        /// whose ProgramPath was rewritten to point back at the install folder.
        /// </summary>
        string AutoRun = OperateIniFile.ReadIniData("AutoRun", "AutoRun", "", Application.StartupPath + "\\AutoUpdater.ini");
        string programTitle = OperateIniFile.ReadIniData("Title", "Title", "", Application.StartupPath + "\\AutoUpdater.ini");
        string programName = OperateIniFile.ReadIniData("Name", "Name", "", Application.StartupPath + "\\AutoUpdater.ini");
        string serUrl = OperateIniFile.ReadIniData("serUrl", "serUrl", "", Application.StartupPath + "\\AutoUpdater.ini");
        string ProgramPath = OperateIniFile.ReadIniData("ProgramPath", "ProgramPath", "", Application.StartupPath + "\\AutoUpdater.ini");

        #endregion
        //升级文件列表
        List<Files> listlocalfiles = new List<Files>();
        /// <summary>
        /// Both lists hold path and MD5 pairs taken from the manifests. The copy worker reuses
        /// listlocalfiles to hold every relative file path found under the temp folder.
        /// </summary>
        List<Files> listupdatefiles = new List<Files>();

        #endregion
        public frmMain()
        {
            InitializeComponent();
            //解决多线程报错的方案
            Control.CheckForIllegalCrossThreadCalls = false;
        }

        #region Form里的函数

        /// <summary>
        /// The decision is made by comparing the startup folder with the AppData download folder.
        /// The same folder means this process is the copy started after downloading; any other
        /// folder means the normal check run.
        /// </summary>
        private void frmMain_Load(object sender, EventArgs e)
        {

            lblSoftTitle.Text = programTitle + "-在线升级";
            this.Text = programTitle + "-在线升级";

            //下载主程序的Temp文件夹
            string autoDownPath = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), "AutoUpdateDownloadTemp");

            //清理 1月前的 日志
            ClearLog();
            if (Application.StartupPath == autoDownPath)
            {
                //这里是 主程序的AUTOE更新模块 位子是"C:\Users\UserInfo\AppData\Roaming\AutoUpdateDownloadTemp"，只进行复制操作
                log.log("-升级主程序位于下载Temp文件夹里,即将开始复制文件");
                txtMsg.AppendText("\r\n\r\n" + DateTime.Now.ToString() + "-升级程序位于下载Temp文件夹里,即将开始复制文件");
                // Copying is left to the timer rather than started here. With the 1000 ms interval
                // it begins on the second tick, about two seconds after load.
                timerAutoCopy.Start();
            }
            else
            {
                // Stores the current startup folder as ProgramPath in the local ini. The field of
                // the same name was already read at construction, so this write affects later
                // runs, not this one.
                OperateIniFile.WriteIniData("ProgramPath", "ProgramPath", Application.StartupPath, Application.StartupPath + "\\AutoUpdater.ini");
                // Only the exact value "1" enables the check. Any other value leaves the form
                // showing a message and waiting for the user to exit.
                if (AutoRun == "1")
                {
                    log.log("-准备连接至服务器检查是否需要更新");
                    txtMsg.AppendText("\r\n\r\n" + DateTime.Now.ToString() + "-准备连接至服务器检查是否需要更新");
                    // The check, the downloads and the manifest work all run on the worker thread.
                    // The outcome is handled in bgwAutoCheckAndDown_RunWorkerCompleted.
                    bgwAutoCheckAndDown.RunWorkerAsync();
                }
                else
                {
                    log.log("-停用了自动更新组件");
                    txtMsg.AppendText("\r\n\r\n" + DateTime.Now.ToString() + "-停用了自动更新组件");
                    txtMsg.AppendText("\r\n\r\n" + DateTime.Now.ToString() + "-请退出更新");
                }
            }
        }
        #endregion

        #region 记录日志
        /// <summary>
        /// 清理一个月以前的 日志文件
        /// </summary>
        private void ClearLog()
        {
            // Any I/O error during the scan or a delete is swallowed, so cleanup cannot stop the
            // load handler.
            try
            {
                List<FileInfo> listFiles = new List<FileInfo>();

                if (System.IO.Directory.Exists(Path.Combine("log", "AutoUpdaterV2")))
                {
                    listFiles = GetAllFilesInDirectory(Path.Combine("log", "AutoUpdaterV2"));
                    //遍历文件夹里
                    foreach (FileInfo file in listFiles)
                    {
                        //现在时间 减去 文件最后的修改时间
                        TimeSpan ts = DateTime.Now - file.LastWriteTime;
                        // Days counts whole days only. A file last written 30 days and 23 hours
                        // ago has Days 30 and is kept; one written 31 days ago is deleted.
                        if (ts.Days > 30)
                        {
                            if (File.Exists(file.FullName))
                            {
                                File.Delete(file.FullName);
                            }
                        }
                    }
                    log.log("-日志文件清理成功");
                }
            }
            catch
            {

            }
        }
        /// <summary>
        /// 获取文件夹中文件路径
        /// </summary>
        /// <param name="strDirectory"></param>
        public List<FileInfo> GetAllFilesInDirectory(string strDirectory)
        {
            // The list returned gathers the files of strDirectory and of each of its immediate
            // subfolders.
            List<FileInfo> fArr = new List<FileInfo>();

            // 遍历  所有文件
            DirectoryInfo dInfo = new DirectoryInfo(strDirectory);
            DirectoryInfo[] dArr = dInfo.GetDirectories();        
            FileInfo[] fArr2 = dInfo.GetFiles();                  

            if (fArr2.Length > 0)
                fArr.AddRange(fArr2);                            

            foreach (DirectoryInfo d in dArr)
            {
                FileInfo[] fArr3 = d.GetFiles();             

                if (fArr3.Length > 0)
                    fArr.AddRange(fArr3);                        

                GetAllFilesInDirectory(d.FullName);             
            }

            return fArr;
        }
        #endregion

        #region 升级中函数
        /// <summary>
        /// Returns without setting DownResult when the manifest cannot be downloaded, and the
        /// completion handler reports that as a failed update.
        /// </summary>
        private void CheckIfNeedUpdate()
        {
            #region 分析本地文件列表
            if (!downXml())
            {
                return;
            }

            // Makes sure localfiles.xml exists before it is read, generating it from MD5 hashes of
            // the installed files when it is missing.
            CheckLocalXml();
            try
            {
                List<string> locFiles = new List<string>();
                List<string> updFiles = new List<string>();

                if (File.Exists("localfiles.xml"))
                {
                    XmlReader reader = XmlReader.Create("localfiles.xml");
                    listlocalfiles = new List<Files>();
                    while (reader.Read())
                    {
                        // Depth 1 elements are the children of the root element, the file entries
                        // that carry the path and ver attributes; the root itself is at depth 0.
                        if (reader.NodeType == XmlNodeType.Element && reader.Depth == 1)
                        {
                            Files file = new Files();
                            file.FilePath = reader.GetAttribute("path");
                            file.FileMd5 = reader.GetAttribute("ver");
                            locFiles.Add(file.FilePath);
                            listlocalfiles.Add(file);
                        }
                    }
                    reader.Close();
                }

                if (File.Exists("updatefiles.xml"))
                {
                    XmlReader reader = XmlReader.Create("updatefiles.xml");
                    listupdatefiles = new List<Files>();
                    while (reader.Read())
                    {
                        //表示该节点是属性节点，且为1级节点
                        if (reader.NodeType == XmlNodeType.Element && reader.Depth == 1)
                        {
                            Files file = new Files();
                            file.FilePath = reader.GetAttribute("path");
                            file.FileMd5 = reader.GetAttribute("ver");
                            updFiles.Add(file.FilePath);
                            listupdatefiles.Add(file);
                        }
                    }
                    reader.Close();
                }

                // First pass: each server path that is not listed locally is queued with only its
                // path set.
                foreach (string s1 in updFiles)
                {
                    if (!locFiles.Contains(s1))
                    {
                        Files file = new Files();
                        file.FilePath = s1;
                        Temp.listneedupdatefiles.Add(file);
                    }
                }
                // Second pass: a path present in both manifests is queued when the ver values
                // differ. For example, local a.dll with ver X and server a.dll with ver Y queue
                // a.dll, while equal ver values on both sides are skipped.
                foreach (Files f1 in listupdatefiles)
                {
                    foreach (Files f2 in listlocalfiles)
                    {
                        if (f1.FilePath == f2.FilePath && f1.FileMd5 != f2.FileMd5)
                        {
                            Temp.listneedupdatefiles.Add(f1);
                        }
                    }
                }


                // The three fixed entries are appended only when something else changed, so the
                // logged count includes them: two changed files give a count of 5. Downloading
                // updatefiles.xml here gives the copy stage the manifest it installs as
                // localfiles.xml.
                if (Temp.listneedupdatefiles.Count > 0)
                {
                    //把AUTOE更新模块也加到 要升级的里面 主要是 对比 updatefiles 
                    Files update = new Files();
                    update.FilePath = "MusicUpdater.exe";
                    Files autoIni = new Files();
                    autoIni.FilePath = "AutoUpdater.ini";
                    Files updateXml = new Files();
                    updateXml.FilePath = "updatefiles.xml";
                    Temp.listneedupdatefiles.Add(update);
                    Temp.listneedupdatefiles.Add(autoIni);
                    Temp.listneedupdatefiles.Add(updateXml);

                    log.log("-共有" + Temp.listneedupdatefiles.Count.ToString() + "个文件需要升级!");
                    txtMsg.AppendText("\r\n\r\n" + DateTime.Now.ToString() + "-共有" + Temp.listneedupdatefiles.Count.ToString() + "个文件需要升级");

                    //下载文件
                    AutoDownLoadFiles();
                }
                else
                {
                    log.log("-已经是最新版本,无需升级");
                    txtMsg.AppendText("\r\n\r\n" + DateTime.Now.ToString() + "-已经是最新版本, 无需升级");
                    DownResult = "New";
                }
            }
            catch
            {
                // An exception while reading or comparing returns with DownResult unchanged, which
                // the completion handler treats as a failure.
                return;
            }
            #endregion
        }
        private void AutoDownLoadFiles()
        {

            try
            {
                string autoDownPath = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), "AutoUpdateDownloadTemp");
                // The download folder is deleted and recreated, so only files from this update
                // reach the copy stage, which copies everything it finds there.
                if (Directory.Exists(autoDownPath))
                {
                    Directory.Delete(autoDownPath, true);
                }
                Directory.CreateDirectory(autoDownPath);
                int i = 0;
                //对下载的文件重新创建文件夹并且下载文件           
                try
                {
                    foreach (Files file in Temp.listneedupdatefiles)
                    {
                        // An entry whose path would resolve outside the download folder stops the
                        // whole download. DownResult stays unset and the completion handler shows
                        // the failure message.
                        if (!IsUnderFolder(autoDownPath, autoDownPath + @"\" + file.FilePath))
                        {
                            log.log("-" + file.FilePath + "下载失败");
                            txtMsg.AppendText("\r\n\r\n" + DateTime.Now.ToString() + "-" + file.FilePath + "下载失败");
                            return;
                        }
                        string filePath = autoDownPath + @"\" + file.FilePath;
                        // The parent folder is everything before the last backslash. A path such
                        // as lib\x\a.dll therefore creates lib\x inside the download folder before
                        // the file is written.
                        string dirName = filePath.Substring(0, filePath.LastIndexOf("\\"));
                        if (!Directory.Exists(dirName))
                        {
                            Directory.CreateDirectory(dirName);
                        }

                        //下载文件
                        string filesUrl = serUrl + "\\" + file.FilePath;

                        // The server URL and the relative path are joined with a backslash. The
                        // first failed download ends the method without marking success.
                        if (!downFiles(filesUrl, filePath))
                        {
                            log.log("-" + file.FilePath + "下载失败");
                            txtMsg.AppendText("\r\n\r\n" + DateTime.Now.ToString() + "-" + file.FilePath + "下载失败");
                            return;
                        }
                        i++;
                        log.log("-成功下载第 " + i.ToString() + "个：" + file.FilePath);
                        txtMsg.AppendText("\r\n\r\n" + DateTime.Now.ToString() + "-成功下载第 " + i +
                                          "个：" + file.FilePath);
                    }
                }
                catch (Exception ex)
                {

                }
                //下载完成更新本地文件列表，把 updatefiles.xml 复制一份就可以
                if (File.Exists(autoDownPath + "\\localfiles.xml"))
                {
                    // Runs only when a localfiles.xml was among the downloaded files, and
                    // overwrites it with the server manifest.
                    File.Copy(autoDownPath + "\\updatefiles.xml", autoDownPath + "\\localfiles.xml", true);
                }

                //重置一下本地路径
                OperateIniFile.WriteIniData("ProgramPath", "ProgramPath", Application.StartupPath, autoDownPath + "\\AutoUpdater.ini");

                log.log("-所有更新下载完成");
                txtMsg.AppendText("\r\n\r\n" + DateTime.Now.ToString() + "-所有更新下载完成");
                // Success marker read by the completion handler, which then starts the updater
                // from the download folder.
                DownResult = "DownOver";
            }
            catch
            {

            }
        }

        /// <summary>
        /// Both paths are resolved with GetFullPath, and the root gets exactly one trailing
        /// separator, so a sibling such as C:\TempX is not matched by C:\Temp. Example: C:\T plus
        /// ..\x.dll resolves to C:\x.dll, which does not start with C:\T\, so the result is false.
        /// The comparison ignores case, and an exception from an invalid path also returns false.
        /// </summary>
        private static bool IsUnderFolder(string folder, string path)
        {
            try
            {
                string root = Path.GetFullPath(folder).TrimEnd('\\', '/') + Path.DirectorySeparatorChar;
                string full = Path.GetFullPath(path);
                return full.StartsWith(root, StringComparison.OrdinalIgnoreCase);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Saves the server manifest as updatefiles.xml beside the executable. Any exception, from
        /// the network or the file system, is logged and returned as false.
        /// </summary>
        private bool downXml()
        {
            try
            {
                WebClient client = new WebClient();
                client.DownloadFile(serUrl + "\\updatefiles.xml", Application.StartupPath + "\\updatefiles.xml");
                log.log("-升级文件清单下载完成，正在分析是否需要更新");
                txtMsg.AppendText("\r\n\r\n" + DateTime.Now.ToString() + "-升级文件清单下载完成，正在分析是否需要更新");
                return true;
            }
            catch (Exception err)
            {
                log.log("-错误,下载升级文件清单错误:" + err.Message);
                txtMsg.AppendText("\r\n\r\n" + DateTime.Now.ToString() + "-错误,下载升级文件清单错误:" + err.Message);
                return false;
            }
        }

        /// <summary>
        /// Returns true only when DownloadFile completes without throwing. The error text goes to
        /// the log and the target path goes to the screen.
        /// </summary>
        private bool downFiles(string fileurl, string path)
        {
            bool b = false;
            try
            {
                WebClient client = new WebClient();
                client.DownloadFile(fileurl, path);
                b = true;
            }
            catch (Exception err)
            {
                b = false;
                log.log("-下载" + path + "失败:" + err.Message);
                txtMsg.AppendText("\r\n\r\n" + DateTime.Now.ToString() + "-下载失败: " + path);
            }
            return b;
        }
        #endregion

        #region 处理本地服务器文件的
        /// <summary>
        /// 检查本地MD5文件是否存在
        /// </summary>
        private void CheckLocalXml()
        {
            try
            {
                // An existing localfiles.xml is kept as it is; only a missing one is rebuilt.
                string localXmlPath = Application.StartupPath + "\\localfiles.xml";
                if (!File.Exists(localXmlPath))
                {
                    CreateLocalFilesToXML();
                }
            }
            catch { }
        }

        /// <summary>
        /// 生成本地MD5文件
        /// </summary>
        private void CreateLocalFilesToXML()
        {
            try
            {
                string path = Application.StartupPath;
                List<string> listFiles = GetFiles(path);
                // GetFiles returns full paths. Any path containing the updater executable name is
                // left out, so the updater is not listed in its own local manifest.
                for (int i = 0; i < listFiles.Count; i++)
                {
                    //筛选出  本程序之外的文件
                    if (!listFiles[i].Contains("MusicUpdater.exe"))
                    {
                        Files file = new Files();
                        file.FilePath = listFiles[i];
                        listlocalfiles.Add(file);
                    }
                }
                // Hashes are computed from the full path, and then the startup folder and its
                // separator are cut off. With StartupPath C:\App (6 characters), j is 7, so
                // C:\App\lib\a.dll becomes lib\a.dll.
                int j = path.Length + 1;
                for (int i = 0; i < listlocalfiles.Count; i++)
                {
                    listlocalfiles[i].FileMd5 = MD5CALC.GetMD5(listlocalfiles[i].FilePath);
                    listlocalfiles[i].FilePath = listlocalfiles[i].FilePath.Substring(j);
                }
                CreateXML();
                log.log("-重新生成本地文件列表成功");
                txtMsg.AppendText("\r\n\r\n" + DateTime.Now.ToString() + "-重新生成本地文件列表成功");

            }
            catch (SystemException ex)
            {
                // An exception before CreateXML is reached leaves localfiles.xml unwritten.
                log.log("-计算MD5错误，请检查文件是否正在使用，或稍候再试！");
                txtMsg.AppendText("\r\n\r\n" +DateTime.Now.ToString() + "计算MD5错误，请检查文件是否正在使用，或稍候再试");
            }
        }


        private void CreateXML()
        {
            try
            {
                // The file is first written with only an empty updatefiles root. It is then
                // reloaded, filled with one file element per entry holding ver and path, and saved
                // over itself.
                string path = Application.StartupPath + "\\localfiles.xml";
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.Encoding = Encoding.UTF8;//XML文件的编码格式
                XmlWriter writer = XmlWriter.Create(path, settings);
                #region XML格式
                //<updatefiles>
                //  <file ver="89D37058557994CB871C8F936796AFFE" path="QQUpdateDemo.vshost.exe.manifest" />
                //  <file ver="58FD80C7A903434C3F066618238ED856" path="system.data.sqlite.dll" />
                //</updatefiles>
                #endregion
                using (writer)
                {
                    writer.WriteStartElement("updatefiles");
                    writer.WriteEndElement();
                    writer.Flush();
                }
                XmlDocument doc = new XmlDocument();
                // With XmlResolver set to null, loading the document does not fetch external
                // resources.
                doc.XmlResolver = null;
                doc.Load(Application.StartupPath + "\\localfiles.xml");
                foreach (Files file in listlocalfiles)
                {
                    XmlElement file1 = doc.CreateElement("file");
                    file1.SetAttribute("ver", file.FileMd5);
                    file1.SetAttribute("path", file.FilePath);
                    doc.DocumentElement.AppendChild(file1);
                }
                doc.Save(Application.StartupPath + "\\localfiles.xml");

            }
            catch
            {

            }
        }
        #endregion

        #region 用递归复制文件及文件夹到指定盘符
        /// <summary>
        /// Returns the full paths of all files below path, recursing into every subfolder. An
        /// exception in any folder yields an empty list for that folder and its subtree, while
        /// sibling folders still contribute their files.
        /// </summary>
        private List<string> GetFiles(string path)
        {
            try
            {
                var directs = Directory.GetDirectories(path).ToList();
                var files = Directory.GetFiles(path).ToList();

                //去除了当前PDB文件
                bool isComplete = false;
                // Removes every file whose path contains .pdb after its first character. The scan
                // restarts after each removal because RemoveAt shifts the later items.
                while (!isComplete)
                {
                    isComplete = true;
                    for (int i = 0; i < files.Count; i++)
                    {
                        if (files[i].IndexOf(".pdb") > 0)
                        {
                            files.RemoveAt(i);
                            isComplete = false;
                            break;
                        }
                    }
                }

                foreach (string direct in directs)
                {
                    files.AddRange(GetFiles(direct));
                }

                return files;
            }
            catch (Exception)
            {
                return new List<string>();
            }
        }
        #endregion

        #region 自动检测升级及升级
        private void bgwAutoCheckAndDown_DoWork(object sender, DoWorkEventArgs e)
        {
            CheckIfNeedUpdate();
        }

        /// <summary>
        /// Runs after the check worker finishes and branches on DownResult. Each branch that ends
        /// the process uses Environment.Exit, which stops the process without closing the form
        /// through the usual path.
        /// </summary>
        private void bgwAutoCheckAndDown_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {

            if (DownResult == "DownOver")
            {
                //下载完成后执行这里更新
                try
                {
                    // If the updater executable is missing from the download folder, nothing is
                    // started, but the process still exits.
                    string autoDownPath = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), "AutoUpdateDownloadTemp");

                    //判断更新模块是否已经下载
                    if (File.Exists(autoDownPath + "\\MusicUpdater.exe"))
                    {
                        //从AUTOE更新模块的 Temp 启动AUTOE更新模块
                        Process.Start(Path.Combine(autoDownPath, "MusicUpdater.exe"));
                    }
                    log.log("-即将启动覆盖更新模块,本程序将退出");
                    Environment.Exit(0);
                }
                catch { }

            }
            else if (DownResult == "New")
            {
                //此客户端已经是最新版本
                try
                {
                    // ProgramPath and programName come from the ini read at construction. When the
                    // combined path does not exist, an error box is shown and the process exits
                    // once the box is dismissed.
                    string programExe = Path.Combine(ProgramPath, programName);
                    if (File.Exists(programExe))
                    {
                        Process.Start(programExe);
                        Environment.Exit(0);
                    }
                    string showMsg = "启动主程序失败，请检查升级程序配置文件！";
                    if (MessageBox.Show(showMsg, "错误", MessageBoxButtons.OK, MessageBoxIcon.Error) == DialogResult.OK)
                    {
                        Environment.Exit(0);
                    }
                }
                catch { }
            }
            else
            {
                //由于网络问题或其他问题无法更新
                try
                {
                    // Any other DownResult, including the empty value left by a failed manifest or
                    // file download, shows this message and keeps the form open.
                    frmMsg msgForm = new frmMsg("升级过程出现问题，请稍后再试！\r\n\r\n如果一直不能正常升级，请联系开发商！", 1);
                    msgForm.Show();
                }
                catch { }
            }

        }
        #endregion

        #region 复制文件
        /// <summary>
        /// Runs in the instance started from the download folder. It lists every file under that
        /// folder as a path relative to it and copies each one to the same relative place under
        /// ProgramPath. It then overwrites the target's localfiles.xml with updatefiles.xml, starts
        /// the updater in ProgramPath and exits.
        /// </summary>
        private void bgwCopyFiles_DoWork(object sender, DoWorkEventArgs e)
        {
            #region 索引当前目录

            try
            {
                log.log("-开始复制新文件");
                txtMsg.AppendText("\r\n\r\n" + DateTime.Now.ToString() + "-开始复制新文件");

                string path = Application.StartupPath;
                // j strips the startup folder and its separator, so each stored path is relative
                // and can be joined to ProgramPath.
                int j = path.Length + 1;
                List<string> listPathFiles = GetFiles(path);
                for (int i = 0; i < listPathFiles.Count; i++)
                {
                    Files file = new Files();
                    file.FilePath = listPathFiles[i].Substring(j);
                    listlocalfiles.Add(file);
                }
                // The count covers every file found, including the updater, ini and manifest files
                // that were downloaded with the update.
                log.log("-共下载了" + listlocalfiles.Count.ToString() + "个文件");
                txtMsg.AppendText("\r\n\r\n" + DateTime.Now.ToString() + "-共下载了" + listlocalfiles.Count.ToString() + "个文件");
            }
            catch { }
            #endregion

            #region 复制
            try
            {
                foreach (Files file in listlocalfiles)
                {
                    string autoCopy = ProgramPath + "\\" + file.FilePath;
                    // Target folders are built from the part before the last backslash, so nested
                    // paths are recreated under ProgramPath before copying.
                    if (!Directory.Exists(autoCopy.Substring(0, autoCopy.LastIndexOf("\\"))))
                    {
                        Directory.CreateDirectory(autoCopy.Substring(0, autoCopy.LastIndexOf("\\")));
                    }
                    //搜索当前路径里的文件，并把要升级的文件复制过来
                    File.Copy(Application.StartupPath + "\\" + file.FilePath, autoCopy, true);
                    log.log("-正在复制：" + file.FilePath);
                    txtMsg.AppendText("\r\n\r\n" + DateTime.Now.ToString() + "-正在复制：" + file.FilePath);
                }
                // The server manifest becomes the installed local manifest, so the next check
                // compares against the versions just installed.
                File.Copy(Application.StartupPath + "\\updatefiles.xml", ProgramPath + "\\localfiles.xml", true);
                log.log("-复制完成，更新本地的文件清单完成");
                txtMsg.AppendText("\r\n\r\n" + DateTime.Now.ToString() + "-复制完成，更新本地的文件清单完成");
            }
            catch (Exception ex)
            {
                // The first failed copy ends the loop, but the launch step below still runs.
                log.log("-错误:" + ex.Message);
                txtMsg.AppendText("\r\n\r\n" + DateTime.Now.ToString() + "-更新本地的文件清单失败:" + ex.Message);
                DownResult = "下载失败";
            }
            #endregion

            #region 启动主程序目录的更新程序,重启应用程序

            try
            {
                // When the launch succeeds the process ends here. If Process.Start throws, the
                // exception is swallowed and the worker simply finishes.
                Process.Start(Path.Combine(ProgramPath, "MusicUpdater.exe"));
                log.log("-重启应用程序所在主目录的更新程序" + ProgramPath + "\\MusicUpdater.exe");
                log.log("退出Temp里的更新程序");
                Environment.Exit(0);
            }
            catch { }
            #endregion
        }

        /// <summary>
        /// m_tipTick starts at 3, so the first tick leaves 2 and the second reaches 1 and starts
        /// the copy. The timer is disabled first so that a later tick cannot call RunWorkerAsync on
        /// a busy worker, which would throw.
        /// </summary>
        private void timerAutoCopy_Tick(object sender, EventArgs e)
        {
            try
            {
                m_tipTick--;
                if (m_tipTick <= 1)
                {
                    timerAutoCopy.Enabled = false;//防止再次进入
                    bgwCopyFiles.RunWorkerAsync();
                }
            }
            catch { }
        }


        #endregion

        private void groupBox1_Enter(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Brings back the form that frmMain_FormClosing hid when the tray icon is clicked.
        /// </summary>
        private void notifyIcon1_Click(object sender, EventArgs e)
        {

            if (this.WindowState == FormWindowState.Minimized)
            {
                this.WindowState = FormWindowState.Normal;
                this.Show();
            }
        }

        /// <summary>
        /// A close requested by the user is cancelled, and the form is minimized and hidden
        /// instead, so the workers keep running; any other close reason proceeds.
        /// </summary>
        private void frmMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;                    //将退出系统的操作取消了 
                this.WindowState = FormWindowState.Minimized;
                this.Hide();
            }
        }

        /// <summary>
        /// The exit button ends the whole process at once, including any running worker.
        /// </summary>
        private void btnClose_Click(object sender, EventArgs e)
        {
            Environment.Exit(0);
        }
    }
}
