using CalraNor.Common.Bean;
using CalraNor.Common.Log;
using CalraNor.Views.Items;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Windows.Media.Imaging;

namespace CalraNor.Common.Utils
{
    public class FtpUtil
    {
        /// <summary>
        /// ip address
        /// </summary>
        private string ip;

        /// <summary>
        /// username
        /// </summary>
        private string username;

        /// <summary>
        /// password
        /// </summary>
        private string password;

        /// <summary>
        /// current ftp request
        /// </summary>
        private FtpWebRequest ftp;

        /// <summary>
        /// set the ftp info
        /// </summary>
        /// <param name="ip">ftp server ip address</param>
        /// <param name="username">ftp server username</param>
        /// <param name="password">ftp server password</param>
        public FtpUtil(string ip, String username, String password)
        {
            this.ip= ip;
            this.username = username;
            this.password = password;
        }
        
        /// <summary>
        /// set ftp
        /// </summary>
        /// <param name="path"></param>
        void Connect(String path) 
        {
            ftp = (FtpWebRequest)WebRequest.Create(new Uri(path));
            ftp.UseBinary = true;
            ftp.Credentials = new NetworkCredential(username, password);
        }

        /// <summary>
        /// get the file list from ftp
        /// </summary>
        /// <param name="path">the file path list</param>
        /// <returns></returns>
        private List<FileBean> DoGetFileList(string path)
        {
            List<FileBean> fileBeans = new List<FileBean>();
            try
            {
                Connect(path);
                ftp.Method = WebRequestMethods.Ftp.ListDirectory;
                var response = ftp.GetResponse();
                StreamReader stream = new StreamReader(response.GetResponseStream(), Encoding.Default);
                string filename=stream.ReadLine();
                while(filename!=null)
                {
                    filename.Trim(new char[] { '/' });
                    if (filename.Contains("/"))
                    {
                        filename = filename.Split(new char[] { '/' })[1];
                    }
                    fileBeans.Add(new FileBean(filename));
                    filename = stream.ReadLine();
                }
                stream.Close();
                response.Close();
                return fileBeans;
            }
            catch (Exception ex)
            {
                DialogTools.ShowPromptDialog(ex.Message);
            }
            return fileBeans;
        }

        /// <summary>
        /// get the file detail list
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        private List<FileBean> DoGetFileDetailsList(string path)
        {
            List<FileBean> fileBeans = new List<FileBean>();
            try
            {
                Connect(path);
                ftp.Method = WebRequestMethods.Ftp.ListDirectoryDetails;
                var response = ftp.GetResponse();
                StreamReader stream = new StreamReader(response.GetResponseStream(), Encoding.Default);
                string data = stream.ReadLine();
                while (!Util.IsNull(data))
                {
                    data.Trim(new char[] { '/' });
                    string[] dataArray = data.Split(new char[] { ' ' });
                    dataArray = data.Split(new char[] { ' ' }, Util.IsDate(dataArray[0]) ? 4 : 9, StringSplitOptions.RemoveEmptyEntries);
                    FileBean fileBean = new FileBean(dataArray[dataArray.Length - 1]);
                    if (Util.IsDate(dataArray[0]))
                    {
                        if (data.Contains("<DIR>"))
                        {
                            fileBean.Type = "dir";
                        }
                        else
                        {
                            fileBean.Type = "file";
                        }
                    }
                    else
                    {
                        if (dataArray[0].StartsWith("-"))
                        {
                            fileBean.Type = "file";
                        }
                        else
                        {
                            fileBean.Type = "dir";
                        }
                    }
                    fileBeans.Add(fileBean);
                    data = stream.ReadLine();
                }
                stream.Close();
                response.Close();
                return fileBeans;
            }
            catch (Exception ex)
            {
                DialogTools.ShowPromptDialog(ex.Message);
            }
            return fileBeans;
        }

        /// <summary>
        /// get the file list in the path you are seting
        /// </summary>
        /// <param name="path">FTP search path</param>
        /// <returns>file list</returns>
        public List<FileBean> GetFileList(string path)
        {
            return DoGetFileList("ftp://" + ip + "/" + path);
        }

        /// <summary>
        /// get the list in the root directory
        /// </summary>
        /// <returns>file list</returns>
        public List<FileBean> GetFileList()
        {
            return DoGetFileList("ftp://" + ip + "/");
        }

        /// <summary>
        /// ftp upload file
        /// </summary>
        /// <param name="filename">file fullname have filepath</param>
        /// <param name="directory">upload directory</param>
        /// <param name="newFileName">file new name</param>
        /// <returns>true once the file is sent, false when the upload failed</returns>
        public bool Upload(string filename,string directory,string newFileName) 
        {
            FileInfo fileLength = new FileInfo(filename);

            string uri = "ftp://" + ip +"/"+directory+"/"+newFileName;

            if(!DirectoryIsExist(directory))
            {
                MakeDir(directory);
            }

            Connect(uri);
            ftp.KeepAlive = false;
            ftp.Method = WebRequestMethods.Ftp.UploadFile;
            ftp.ContentLength = fileLength.Length;
            
            int bufferSize = 2048;
            byte[] btye = new byte[bufferSize];
            int contentlen;
            FileStream stream = fileLength.OpenRead();
            try
            {
                Stream streamResponse = ftp.GetRequestStream();
                contentlen = stream.Read(btye, 0, bufferSize);
                while (contentlen != 0)
                {
                    streamResponse.Write(btye, 0, contentlen);
                    contentlen = stream.Read(btye, 0, bufferSize);
                }
                streamResponse.Close();
                stream.Close();
                return true;
            }
            catch (Exception ex)
            {
                Logger.LogError("Error","upload to ftp error:" + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// ftp下载文件
        /// </summary>
        /// <param name="filePath">本地路径</param>
        /// <param name="fileName">文件名</param>
        /// <param name="errorinfo">存储错误信息</param>
        /// <returns></returns>
        public bool Download(string filePath, string fileName, out string errorinfo)
        {
            try
            {
                string name = Path.GetFileName(fileName);
                string path = filePath + "\\" + name;
                if(!Directory.Exists(filePath))
                {
                    Directory.CreateDirectory(filePath);
                }
                if (File.Exists(path))   //检查本地目录是否存在将要下载的文件
                {
                    errorinfo = string.Format("本地文件{0}已存在,无法下载", path);
                    return false;   //本地目录有此文件，提前终止此次下载，返回false
                }
                string url = "ftp://" + ip + "/" + fileName;   //远程的ftp文件目录
                Connect(url);
                ftp.Credentials = new NetworkCredential(username, password);


                //下载文件
                FtpWebResponse response = (FtpWebResponse)ftp.GetResponse();
                Stream ftpStream = response.GetResponseStream();
                long cl = response.ContentLength;
                int bufferSize = 2048;
                int readCount;
                byte[] buffer = new byte[bufferSize];

                readCount = ftpStream.Read(buffer, 0, bufferSize);

                FileStream outputStream = new FileStream(path, FileMode.Create);  //创建流
                try
                {
                    while (readCount > 0)
                    {
                        outputStream.Write(buffer, 0, readCount);
                        readCount = ftpStream.Read(buffer, 0, bufferSize);
                    }
                }
                catch
                {
                    outputStream.Close();
                    File.Delete(path);
                    throw;
                }
                finally
                {
                    ftpStream.Close();
                    outputStream.Close();
                    response.Close();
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
        /// get file info
        /// </summary>
        /// <param name="path">file path include fliename</param>
        /// <returns></returns>
        public string GetFileIconPath(string path)
        {
            return "ftp://" + username + ":" + password + "@" + ip +"/" + path;
        }

        /// <summary>
        /// get file icon
        /// </summary>
        /// <param name="path">file current path</param>
        /// <returns>file bitmap image</returns>
        public BitmapImage GetFileIcon(string path)
        {
            BitmapImage bmp = new BitmapImage();
            if(!string.IsNullOrEmpty(path))
            {
                string url = "ftp://" + ip + "/" + path;   //远程的ftp文件目录

                Connect(url);
                ftp.Credentials = new NetworkCredential(username, password);
                ftp.Method = WebRequestMethods.Ftp.DownloadFile;
                ftp.UseBinary = true;

                FtpWebResponse ftpWebResponse = (FtpWebResponse)ftp.GetResponse();
                Stream responseStream = ftpWebResponse.GetResponseStream();

                MemoryStream memoryStream = new MemoryStream();
                responseStream.CopyTo(memoryStream);
                memoryStream.Position = 0;
                int count = (int)memoryStream.Length;
                byte[] bytes = new byte[count];
                memoryStream.Read(bytes, 0, count);
                memoryStream.Close();
                responseStream.Close();
                ftpWebResponse.Close();

                MemoryStream picstream = new MemoryStream(bytes);
                bmp.BeginInit();
                bmp.CacheOption = BitmapCacheOption.OnLoad;
                picstream.Seek(0, SeekOrigin.Begin);
                bmp.StreamSource = picstream;
                bmp.EndInit();

                bmp.Freeze();
                picstream.Close();
            }
            return bmp; 
        }

        /// <summary>
        /// delete file
        /// </summary>
        /// <param name="fileName"></param>
        public void DeleteFileName(string fileName)
        {
            try
            {
                FileInfo info = new FileInfo(fileName);
                String uri = "ftp://" + ip +"/" + info.Name;
                Connect(uri);
                ftp.KeepAlive = false;
                ftp.Method = WebRequestMethods.Ftp.DeleteFile;
                FtpWebResponse response = (FtpWebResponse)ftp.GetResponse();
                response.Close();

            }
            catch(Exception ex)
            {
                
                Logger.LogError("ftp error","delete error:" + ex.Message);
            }
 
        }

        /// <summary>
        /// create the dirctory
        /// </summary>
        /// <param name="dirName"></param>
        public void MakeDir(string dirName)
        {
            try
            {
                String uri = "ftp://" + ip + "/" +dirName;
                Connect(uri);
                ftp.Method = WebRequestMethods.Ftp.MakeDirectory;
                FtpWebResponse response = (FtpWebResponse)ftp.GetResponse();
                response.Close();

            }
            catch (Exception ex)
            {

                Logger.LogError("ftp error","mkdir error:" + ex.Message);
            }
        }

        /// <summary>
        /// delete the directory
        /// </summary>
        /// <param name="dirName"></param>
        public void delDir(string dirName)
        {
            try
            {
                String uri = "ftp://" + ip +"/" + dirName;
                Connect(uri);
                ftp.Method = WebRequestMethods.Ftp.RemoveDirectory;
                FtpWebResponse response = (FtpWebResponse)ftp.GetResponse();
                response.Close();

            }
            catch (Exception ex)
            {

                Logger.LogError("ftp error","delete dir:" + ex.Message);
            }
        }

        /// <summary>
        /// get file size
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        public long GetFileSize(string filename)
        {
            long fileSize = 0;
            try
            {
                FileInfo file = new FileInfo(filename);
                String uri = "ftp://" + ip +"/" + file.Name;

               Connect(uri);
               ftp.Method = WebRequestMethods.Ftp.GetFileSize;
               FtpWebResponse response = (FtpWebResponse)ftp.GetResponse();
                fileSize = response.ContentLength;
                response.Close();

            }
            catch (Exception ex)
            {

                Logger.LogError("ftp error","get file size error" + ex.Message);
            }

            return fileSize;
        }
        /// <summary>
        /// Rename the file
        /// </summary>
        /// <param name="currentFilename"></param>
        /// <param name="newFilename"></param>
        public void Rename(string currentFilename ,string newFilename)
        {
            try
            {
                FileInfo info = new FileInfo(currentFilename);
                String uri = "ftp://" + ip +"/" + info.Name;

                Connect(uri);
                ftp.Method = WebRequestMethods.Ftp.Rename;
                ftp.RenameTo = newFilename;

                FtpWebResponse response = (FtpWebResponse)ftp.GetResponse();
                response.Close();

            }
            catch (Exception ex)
            {

                Logger.LogError("ftp error","Rename error: " + ex.Message);
            }
        }

        /// <summary>
        /// get the file detail list form ftp server in the root dirctory
        /// </summary>
        /// <returns>the detail list</returns>
        public List<FileBean> GetFilesDetailList()
        {
            return DoGetFileDetailsList("ftp://" + ip + "/");
        }

        /// <summary>
        /// Gets the detail list in the current directory
        /// </summary>
        /// <param name="path">FTP absolute path</param>
        /// <returns>the file detail list</returns>
        public List<FileBean> GetFilesDetailList(string path)
        {
            return DoGetFileDetailsList("ftp://" + ip + "/" + path);
        }
        
        /// <summary>
        /// judge the path is exist on ftp sever
        /// </summary>
        /// <param name="dirName">the path is surround</param>
        /// <returns>true or false</returns>
        public bool DirectoryIsExist(string dirName)
        {
            List<FileBean> fileList = GetFileList(dirName);
            if(fileList==null || fileList.Count == 0)
            {
                return false;
            }
            return true;
        }

    }
}
