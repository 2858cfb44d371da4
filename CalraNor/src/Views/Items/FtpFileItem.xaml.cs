/*
 * A list item control for one FTP file entry, built from a name, a path and an icon that it keeps
 * and returns through getters. The constructor stores the three values first, then Init copies the
 * icon and the name into the XAML image and text block.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using CalraNor.Common.Utils;
using CalraNor.Views.Common;

namespace CalraNor.Views.Items
{
    /// <summary>
    /// CalraNor.Views.Items.FtpFileItem
    /// </summary>
    public partial class FtpFileItem : UserControl
    {
        private string filePath;
        private string fileName;
        private BitmapImage fileIcon;
        private FtpFileItem parent;
        private List<FtpFileItem> childrens;

        public FtpFileItem(string name, string path, BitmapImage icon)
        {
            InitializeComponent();
            fileName = name;
            filePath = path;
            fileIcon = icon;
            // Init runs after the fields are assigned because it reads them.
            Init();
        }

        private void Init()
        {
            // With no icon, or with a name that Util.IsNull rejects, neither control is filled,
            // but the values stay stored and the getters still return them.
            if (fileIcon == null || Util.IsNull(fileName))
            {
                return;
            }
            ImgFileIcon.Source = fileIcon;
            TbFileName.Text = fileName;
        }

        /// <summary>
        /// 获得文件路径
        /// </summary>
        public string GetPath()
        {
            return filePath;
        }

        /// <summary>
        /// 获得文件名
        /// </summary>
        public string GetName()
        {
            return fileName;
        }

        /// <summary>
        /// 获得文件图标
        /// </summary>
        public BitmapImage GetIcon()
        {
            return fileIcon;
        }

        /// <summary>
        /// 获得父节点
        /// </summary>
        public FtpFileItem GetParent()
        {
            return parent;
        }

        /// <summary>
        /// 获得子节点
        /// </summary>
        public List<FtpFileItem> GetChildrens()
        {
            return childrens;
        }
    }
}
