using CalraNor.Common.Bean;
using CalraNor.Common.Utils;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Net;
using System.Globalization;
using CalraNor.Common.Log;

namespace TorviTro.Views.Common
{
    /// <summary>
    /// 针对一个路径下的文件，进行ftp操作
    /// </summary>
    public class FtpUtil
    {
        private string ip;
        private string username;
        private string password;

        /// <summary>
        /// Holds the request made by the latest Connect call; each listing or download replaces it
        /// before use.
        /// </summary>
        private FtpWebRequest ftp = null;

        public FtpUtil(string ip, string username, string password)
        {
            this.ip = ip;
            this.username = username;
            this.password = password;
        }


        /// <summary>
        /// 连接ftp，设置ftp基本信息
        /// </summary>
        /// <param name="path"></param>
        /// <param name="username"></param>
        /// <param name="password"></param>
        private void Connect(string path, string username, string password)
        {
            // Must run before the caller sets ftp.Method or calls GetResponse, because it replaces
            // the ftp field. Binary mode keeps downloaded bytes unchanged, and the debug line logs
            // user, path and ip but not the password.
            ftp = (FtpWebRequest)WebRequest.Create(new System.Uri(path));
            ftp.UseBinary = true;
            ftp.Credentials = new NetworkCredential(username, password);
            Logger.LogDebug("FtpUtil", "Ftp Connect: username:" + username + " path: " + path + " ip: " + ip);
        }

        /// <summary>
        /// 更加格式化字符串 判断字符串是否可以装换为指定格式的日期
        /// </summary>
        /// <param name="str"></param>
        /// <param name="format"></param>
        /// <returns></returns>
        public static bool IsDate(string str, string format)
        {
            // Succeeds only when the whole string matches the single format exactly, with
            // invariant culture and no surrounding spaces allowed: two-digit month-day-year fields
            // pass, while a permission string like "drwxr-xr-x" fails.
            DateTime dt;
            string[] formats = { format };
            if (DateTime.TryParseExact(str, formats, CultureInfo.InvariantCulture, DateTimeStyles.None, out dt))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 跳过前面的属性字段，返回剩余部分作为文件名（文件名可能含空格）
        /// </summary>
        private static string GetListName(string line, int skip)
        {
            // With skip 3 and a line "a  b  c  My Docs", each pass trims leading spaces and cuts
            // off one word, leaving "  My Docs", which is returned as "My Docs" with its inner
            // space intact. If the line has fewer words than skip, the last word reached is
            // returned: "a b" with skip 3 gives "b".
            string rest = line;
            for (int i = 0; i < skip; i++)
            {
                rest = rest.TrimStart(' ');
                int idx = rest.IndexOf(' ');
                if (idx < 0)
                {
                    return rest;
                }
                rest = rest.Substring(idx);
            }
            return rest.TrimStart(' ');
        }

        /// <summary>
        /// 获取文件详情（以列表的方式）
        /// </summary>
        /// <param name="path">传入的文件的路径</param>
        /// <returns></returns>
        private List<FileBean> DoGetFileDetailsList(string path)
        {
            // Created before the try so the catch can return it: an unreachable path or denied
            // access gives an empty list, and a failure partway through reading gives the entries
            // parsed so far.
            List<FileBean> fileDetailList = new List<FileBean>();
            try
            {
                Connect(path, username, password);                //从这里进入对应的方法

                //规定执行的方法（可上网查看这些方法的含义）
                ftp.Method = "LIST";                                //LIST 是文件名，目录名，相关信息包括权限，大小，日期等

                ////获取FTP服务器的相应
                FtpWebResponse ftpRespons = (FtpWebResponse)ftp.GetResponse();
                Stream responseStream = ftpRespons.GetResponseStream();
                //将流转换为StreamReader类型的文件
                StreamReader reader = new StreamReader(responseStream, System.Text.Encoding.Default);
                //按行读取流中以回车换行为分隔符的数据源
                string line = reader.ReadLine();
                //逐行遍历文件属性
                while (!Util.IsNull(line))
                {
                    line.Trim('/');
                    // Only the first field is tested. Splitting on single spaces means a line that
                    // begins with a space has an empty first field, which is not a date and does
                    // not start with "-", so it is typed dir.
                    string[] temrr = line.Split(' ');                              //文件属性前面部分属性是通过空格分隔开的
                    // Windows-style lines put the name after three fields (date, time, and <DIR>
                    // or size), so 3 are skipped. Unix-style lines have 8 fields before the name:
                    // permissions, links, owner, group, size and three date parts.
                    FileBean fileDetails = new FileBean(GetListName(line, IsDate(temrr[0], "MM-dd-yy") ? 3 : 8));
                    if (IsDate(temrr[0], "MM-dd-yy"))
                    {
                        if (line.Contains("<DIR>"))
                        {
                            //目录
                            fileDetails.Type = "dir";
                        }
                        else
                        {
                            //文件
                            fileDetails.Type = "file";
                        }
                    }
                    else
                    {
                        // Unix permission strings begin with "-" for regular files; any other
                        // first character, such as "d" or "l", is treated as a directory.
                        if (temrr[0].StartsWith("-"))
                        {
                            //文件
                            fileDetails.Type = "file";
                        }
                        else
                        {
                            //目录
                            fileDetails.Type = "dir";
                        }
                    }
                    //文件名放在最后，以为文件名有可能有空格

                    fileDetailList.Add(fileDetails);                               //添加该文件详情对象

                    line = reader.ReadLine();                                     //读下一行
                }
                reader.Close();
                ftpRespons.Close();
                return fileDetailList;

            }
            catch (Exception)
            {
                return fileDetailList;                          //无访问权限也返回一个列表，只不过里面没有文件信息
            }
        }

        /// <summary>
        /// 下载文件  通过open流的方式
        /// </summary>
        /// <param name="filePath">写出的本地文件的文件夹目录</param>
        /// <param name="fileName">服务器上的文件目录</param>
        public bool Download(string filePath, string fileName, out string errorinfo)
        {
            try
            {
                // Only the last path segment names the local file: "in/sub/a.txt" is saved as
                // filePath\a.txt, while the full fileName goes into the server URL.
                string shortfilename = Path.GetFileName(fileName);

                string file = filePath + "\\" + shortfilename;

                if (!Directory.Exists(filePath)) //如果改路径的文件夹不存在，则创建
                {
                    Directory.CreateDirectory(filePath);
                }
                // An existing local file is never overwritten; the call fails with a message
                // before any network access.
                if (File.Exists(file))
                {
                    errorinfo = string.Format("本地文件{0}已存在,无法下载", file);
                    return false;
                }

                string url = "ftp://" + ip + "/" + fileName;    //路径有两种，一种带ip端口的路径，一种是带你上一个路径之后的路径

                // No Method is set, so the request keeps FtpWebRequest's default, which downloads
                // the file.
                Connect(url, username, password);                   //连接

                ftp.Credentials = new NetworkCredential(username, password);
                FtpWebResponse ftpWebResponse = (FtpWebResponse)ftp.GetResponse();

                Stream stream = ftpWebResponse.GetResponseStream();
                long esize = ftpWebResponse.ContentLength;
                int bytesRead = 0;              //读取长度
                byte[] buffer = new byte[2048]; //缓冲大小
                // The first chunk is read before the local file is created, so a failure while
                // opening the transfer leaves no empty file behind.
                bytesRead = stream.Read(buffer, 0, 2048);       //开始读取文件流

                FileStream outputStream = new FileStream(file, FileMode.Create);
                try
                {
                    // Copies up to 2048 bytes per pass until Read returns 0 at the end of the
                    // stream.
                    while (bytesRead > 0)                           //当读取大小大于0
                    {
                        outputStream.Write(buffer, 0, bytesRead);   //写入流文件
                        bytesRead = stream.Read(buffer, 0, 2048);   //重新开始读取文件流
                    }
                }
                catch
                {
                    // On a read or write failure the partial file is closed and deleted, and the
                    // exception is rethrown to the outer catch, which turns it into errorinfo and
                    // false; finally still closes all three resources.
                    outputStream.Close();
                    File.Delete(file);
                    throw;
                }
                finally
                {
                    stream.Close();                                 //关闭流文件资源
                    outputStream.Close();
                    ftpWebResponse.Close();
                }

                errorinfo = "";
                return true;
            }
            catch (Exception ex)
            {
                errorinfo = string.Format("因{0},无法下载", ex.Message);
                return false;
            }

        }


        /// <summary>
        /// 获取当前目录下的详细文件
        /// </summary>
        /// <returns></returns>
        public List<FileBean> GetFilesDetailList()
        {
            return DoGetFileDetailsList("ftp://" + ip + "/");          //这里是另一种路径
        }

        public List<FileBean> GetFilesDetailList(string path)
        {
            return DoGetFileDetailsList("ftp://" + ip + "/" + path);          //这里是另一种路径
        }
    }
}
