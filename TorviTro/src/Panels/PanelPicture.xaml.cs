/*
 * Searches an FTP directory tree for files whose names contain the given conditions, downloads the
 * matches into a temp folder owned by this panel and shows them in the embedded PanelImage.
 * SearchPacture locks the panel and queues DoSearchFileTask on the thread pool. That task collects
 * remote paths with GetFile, empties the temp folder and downloads. It then returns control to the
 * UI thread through DoOtherThreadTask, which runs ReadImageByLocal or UnLock. While this runs,
 * isLock keeps the download and re-search buttons idle. The folder is emptied and removed when the
 * control unloads.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Threading;
using CalraNor.Common.Bean;
using CalraNor.Common.Utils;

namespace TorviTro.Views.Panels
{
    /// <summary>
    /// PanelPicture.xaml 的交互逻辑
    /// </summary>
    public partial class PanelPicture : UserControl
    {
        public const string BASE_TEMP_DIR = "temp/";

        /// <summary>
        /// PANEL_NAME is static, so each panel built with a name overwrites it; "SortPicture" plus
        /// "A" gives "SortPictureA".
        /// </summary>
        private static string PANEL_NAME_BASE = "SortPicture";
        public static string PANEL_NAME = PANEL_NAME_BASE;
        /// <summary>
        /// Per panel, so each panel keeps its own folder.
        /// </summary>
        private string TEMP_DIR;

        private List<string> downloadList;

        private List<string> conditions;

        private TorviTro.Views.Common.FtpUtil ftp = null;
        private string path;

        /// <summary>
        /// Read by SearchPactureByPath. Only BtnRigour_Click assigns it, setting it to false;
        /// SearchPacture's isGlobal argument leaves it unchanged.
        /// </summary>
        private bool isGlobal;

        private delegate void DelDoOtherThreadTask(UIElement element, string key, string value);

        private bool isLock;
        private DelDoOtherThreadTask delDoOtherThreadTask;

        public string Path
        {
            get { return path; }
        }

        /// <summary>
        /// The delegate must exist before any search, because the worker re-enters
        /// DoOtherThreadTask through it. TEMP_DIR gets a 20-character random segment under temp/,
        /// relative to the working directory.
        /// </summary>
        public PanelPicture(string panelName)
        {
            InitializeComponent();
            if (!Util.IsNull(panelName))
            {
                PANEL_NAME = PANEL_NAME_BASE + panelName;
            }
            delDoOtherThreadTask = DoOtherThreadTask;
            TEMP_DIR = BASE_TEMP_DIR + GenerateCheckCode(20) + "/";
            Init();
        }

        /// <summary>
        /// Off the UI thread it re-invokes itself with Dispatcher.Invoke, which blocks the worker
        /// until the UI step finishes. On the UI thread it runs the step named by key; any other
        /// key does nothing.
        /// </summary>
        private void DoOtherThreadTask(UIElement element, string key, string value)
        {
            if (!this.CheckAccess())
            {
                this.Dispatcher.Invoke(delDoOtherThreadTask, new object[] { element, key, value });
            }
            else
            {
                switch (key)
                {
                    case "ShowImage":
                        ReadImageByLocal();
                        break;
                    case "UnLock":
                        UnLock();
                        break;
                }
            }
        }

        public void Init()
        {
            downloadList = new List<string>();
        }

        private void GetImage(string remotePath, string localPath)
        {
            ThreadPool.QueueUserWorkItem(new WaitCallback(DoSearchFileTask), new string[] { remotePath, localPath });
        }

        /// <summary>
        /// Runs on a pool thread with {remotePath, localPath}. vague is false, so a file must
        /// contain every condition. With no matches the panel is only unlocked, and the image
        /// hidden by Lock reappears unchanged.
        /// </summary>
        private void DoSearchFileTask(object command)
        {
            string[] paths = command as string[];
            this.GetFile(paths[0].ToString(), false);
            if (downloadList.Count < 1)
            {
                DoOtherThreadTask(null, "UnLock", null);
            }
            else
            {
                try
                {
                    // Emptying the folder first makes the list built afterwards hold only this
                    // search's files. If that fails, nothing is downloaded.
                    bool clear = ClearImageDir();
                    if(!clear)
                    {
                        DoOtherThreadTask(null, "UnLock", null);
                        return;
                    }
                    string downloadResult = "error";
                    foreach (string path in downloadList)
                    {
                        this.ftp.Download(paths[1], path, out downloadResult);
                    }
                }
                catch (Exception e)
                {
                }
                // Reached after the loop or after any exception in it, so files that did arrive
                // are still listed.
                DoOtherThreadTask(null, "ShowImage", null);
            }
        }
        /// <summary>
        /// showLoading hides the image while work runs. isClear also empties the image and the file
        /// list. UnLock undoes only the hiding.
        /// </summary>
        private void Lock(bool showLoading,bool isClear)
        {
             isLock = true;
            if (showLoading)
            {
                ImgShow.Visibility = Visibility.Hidden;
            }
            if (isClear)
            {
                ImgShow.Clear();
                FileList.Children.Clear();
                FileList.Visibility = Visibility.Hidden;
            }
        }
        private void UnLock()
        {
            isLock = false;
            ImgShow.Visibility = Visibility.Visible;
        }
        /// <summary>
        /// Adds one clickable entry per file and shows the first file in place of the previous
        /// image. UnLock runs afterwards even if listing fails.
        /// </summary>
        private void ReadImageByLocal()
        {
            try
            {
                DirectoryInfo directory = new DirectoryInfo(TEMP_DIR);
                if (!directory.Exists)
                {
                    UnLock();
                    return;
                }
                // Emptying the image makes the null test below pick the first file that GetFiles
                // returns.
                ImgShow.Clear();
                foreach (FileInfo info in directory.GetFiles())
                {
                    Border border = new Border()
                    {
                        BorderThickness = new Thickness(0, 0, 0, 1),
                        BorderBrush = Brushes.Gray
                    };
                    TextBlock block = new TextBlock();
                    block.Text = info.Name;
                    block.Padding = new Thickness(5);
                    // The full path travels in Tag so that Image_MouseDown can load the file.
                    block.Tag = info.FullName;
                    block.Margin = new Thickness(5);
                    block.MouseDown += Image_MouseDown;
                    border.Child = block;
                    FileList.Children.Add(border);
                    if (ImgShow.GetImageSource() == null)
                    {
                        ImgShow.SetImageSource(info.Name, info.FullName);
                    }
                }
                // The list is shown only for two or more files; a single file is shown by the
                // image alone.
                if (directory.GetFiles().Length < 2)
                {
                    FileList.Visibility = Visibility.Hidden;
                }
                else
                {
                    FileList.Visibility = Visibility.Visible;
                }
            }
            catch (Exception e)
            {

            }
            UnLock();
        }

        private void Image_MouseDown(object sender, MouseButtonEventArgs e)
        {
            TextBlock block = sender as TextBlock;
            if (block == null) return;
            this.ImgShow.SetImageSource(block.Text, block.Tag.ToString());
        }

        /// <summary>
        /// Deletes only the top-level files of TEMP_DIR and creates the folder when it is missing.
        /// Any exception gives false.
        /// </summary>
        private bool ClearImageDir()
        {
            try
            {
                DirectoryInfo directory = new DirectoryInfo(TEMP_DIR);
                if (directory.Exists)
                {
                    foreach (FileInfo info in directory.GetFiles())
                    {
                        info.Delete();
                    }
                }
                else
                {
                    directory.Create();
                }
                return true;
            }
            catch (Exception e)
            {
                return false;
            }
        }

        /// <summary>
        /// Walks the remote tree depth first from filePath, listing the root when the path is
        /// empty. Entries whose Type lacks "file" are searched as folders. Paths are joined with
        /// "/", so a root search yields "/name".
        /// </summary>
        private void GetFile(string filePath, bool vague)
        {
            List<FileBean> fileBeanList;
            if (Util.IsNull(filePath))
            {
                fileBeanList = ftp.GetFilesDetailList();
            }
            else
            {
                fileBeanList = ftp.GetFilesDetailList(filePath);
            }
            if (fileBeanList == null)
            {
                return;
            }
            foreach (FileBean bean in fileBeanList)
            {
                if (bean.Type.Contains("file"))
                {
                    bool contains = false;
                    try
                    {
                        string[] values = bean.Name.Split(new char[] { '_' });
                        // When vague, the loop stops at the first hit; otherwise it stops at the
                        // first miss. With conditions A and B and name A_1, strict mode sees A
                        // true, then B false, and rejects; vague mode stops at A and accepts.
                        foreach (string con in conditions)
                        {
                            contains = bean.Name.Contains(con);
                            if (vague)
                            {
                                if (contains)
                                {
                                    break;
                                }
                            }
                            else
                            {
                                if (!contains)
                                {
                                    break;
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                    }
                    if ((vague && (contains)) || (!vague && (contains)))
                    {
                        downloadList.Add(filePath + "/" + bean.Name);
                    }
                }
                else
                {
                    GetFile(filePath + "/" + bean.Name, vague);
                }
            }
        }

        /// <summary>
        /// Resets the previous search's list before a new one. The shown image stays.
        /// </summary>
        private void Clear()
        {
            downloadList.Clear();
            FileList.Children.Clear();
            FileList.Visibility = Visibility.Hidden;
        }

        public void SetTestImage(string path)
        {
            ImgShow.Visibility = Visibility.Visible;
            ImgShow.SetImageSource("测试", path);
        }

        /// <summary>
        /// Repeats the last search under newPath with the stored FTP client, conditions and
        /// isGlobal. Before any search, conditions is null, so this does nothing.
        /// </summary>
        public void SearchPactureByPath(string newPath)
        {
            this.SearchPacture(ftp, conditions, newPath, isGlobal);
        }

        /// <summary>
        /// Returns unchanged when conditions is null or empty. Otherwise it locks, stores the
        /// arguments for reruns and starts the background search. When isGlobal is true the search
        /// starts from the root, though path is still stored.
        /// </summary>
        public void SearchPacture(TorviTro.Views.Common.FtpUtil ftp, List<string> conditions, string path, bool isGlobal)
        {
            if (conditions == null || conditions.Count < 1)
            {
                return;
            }
            Lock(true,false);
            Clear();
            this.path = path;
            this.conditions = conditions;
            this.ftp = ftp;
            if (!isGlobal)
            {
                GetImage(path, TEMP_DIR);
            }
            else
            {
                GetImage("", TEMP_DIR);
            }
        }

        /// <summary>
        /// Copies every temp file into a folder the user picks, overwriting files of the same name.
        /// A cancelled dialog, an empty folder or any exception all end at UnLock.
        /// </summary>
        private void BtnDownLoad_Click(object sender, RoutedEventArgs e)
        {
            if (isLock) return;
            Lock(false,false);
            try
            {
                System.Windows.Forms.FolderBrowserDialog folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
                if (folderBrowserDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    if (Util.IsNull(folderBrowserDialog.SelectedPath))
                    {
                        UnLock();
                        return;
                    }
                    string m_Dir = folderBrowserDialog.SelectedPath; //文件夹路径  

                    DirectoryInfo directoryInfo = new DirectoryInfo(TEMP_DIR);
                    if (directoryInfo.Exists)
                    {
                        if (directoryInfo.GetFiles().Length != 0)
                        {
                            DirectoryInfo toDirectoryInfo = new DirectoryInfo(m_Dir);
                            if (!toDirectoryInfo.Exists) toDirectoryInfo.Create();
                            foreach (FileInfo file in directoryInfo.GetFiles())
                            {
                                File.Copy(file.FullName, m_Dir + "\\" + file.Name,true);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }
            UnLock();
        }

        /// <summary>
        /// Reruns the stored search limited to path and leaves isGlobal false for
        /// SearchPactureByPath.
        /// </summary>
        private void BtnRigour_Click(object sender, RoutedEventArgs e)
        {
            if (isLock) return;
            isGlobal = false;
            SearchPacture(ftp, conditions, path, isGlobal);
        }
        /// <summary>
        /// Each character is a digit when the random number is even, otherwise an uppercase letter.
        /// For example, 1234 gives '4', and 1235 % 26 = 13 gives 'A' + 13 = 'N'.
        /// </summary>
        public static string GenerateCheckCode(int codeCount)
        {
            int iSeed = 0;
            string str = string.Empty;
            long tick = (System.DateTime.Now.Ticks + iSeed);
            iSeed++;
            // iSeed is 1 here, so the seed is the tick's low 32 bits ORed with the tick shifted
            // right by one, truncated to int.
            System.Random random = new Random((int)((tick & 0xffffffffL) | (tick >> iSeed)));
            for (int i = 0; i < codeCount; i++)
            {
                char ch;
                int num2 = random.Next();
                if ((num2 % 2) == 0)
                {
                    ch = (char)(0x30 + ((ushort)(num2 % 10)));
                }
                else
                {
                    ch = (char)(0x41 + ((ushort)(num2 % 0x1a)));
                }
                str = str + ch.ToString();
            }
            return str;
        }

        /// <summary>
        /// ClearImageDir creates the folder if it is missing, so there is always one to delete. The
        /// non-recursive Delete fails if subfolders remain, and that failure is ignored.
        /// </summary>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            this.ClearImageDir();
            try
            {
                DirectoryInfo directory = new DirectoryInfo(TEMP_DIR);
                if (directory.Exists)
                {
                    directory.Delete();
                }
            }
            catch (Exception ee)
            {

            }
        }

        /// <summary>
        /// Rotates the Image element inside the embedded PanelImage.
        /// </summary>
        private void BtnRotate_Click(object sender, RoutedEventArgs e)
        {
            ImgShow.RotateRight(ImgShow.ImgShow);
        }
    }
}
