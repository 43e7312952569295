/*
 * Downloads update files or images over FTP while this window is shown, then closes with
 * DialogResult true. A one-second timer fires once and picks a path by updatetype. "version" walks
 * the version rows, downloads every remote file of each row newer than the installed order number,
 * runs its SQL script, copies the files over the application folder and records the new version.
 * "img" downloads each listed image into the product or customer image folder and deletes its
 * pending row. The fields carry the FTP connection data and the current version name, which all
 * helpers read to build remote and local paths.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Net;
using System.IO;
using System.Threading;
using System.Net.Mail;
using Application = System.Windows.Forms.Application;
using System.Windows.Threading;

namespace AccountingProject.View
{
   public partial class WaitWindowVersionUpdate : Window
    {
        DispatcherTimer dispatcherTimer = new DispatcherTimer();
        string ftpipadress = "";
        string ftpuser = "";
        string ftppwd = "";
        string ftpversionpath = "";
        string ftplastversion = "";
        /// <summary>
        /// Installed version order number; rows whose VersiyonSirasi is larger count as newer.
        /// </summary>
        int sysversionsirasi = 0;
        System.Data.DataTable dtprjversion = null;
        string updatetype = "";

        public WaitWindowVersionUpdate()
        {
            InitializeComponent();
        }

        public WaitWindowVersionUpdate(string ftpid, string ftpusr, string ftppass, string ftpvrspath, string ftplstvrs,
            int sistemversionsira, System.Data.DataTable dtprojectversion,string updtype)
        {
            InitializeComponent();
            ftpipadress = ftpid;
            ftpuser = ftpusr;
            ftppwd = ftppass;
            ftpversionpath = ftpvrspath;
            ftplastversion = ftplstvrs;
            sysversionsirasi = sistemversionsira;
            dtprjversion = dtprojectversion;
            updatetype = updtype;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            dispatcherTimer.Tick += new EventHandler(dispatcherTimer_Tick);
            dispatcherTimer.Interval = new TimeSpan(0, 0, 1);
            dispatcherTimer.Start();
        }

        private void dispatcherTimer_Tick(object sender, EventArgs e)
        {
          // Stopped before the work so the one-second timer acts only once.
          dispatcherTimer.Stop();
         if (updatetype == "version")
         {
             VersionUpdate();
         }
         else if (updatetype == "img")
         {
             FTPdenDosyaIndirForImg();
         }
         // DialogResult is set to true whatever the chosen path did, and any updatetype other than
         // the two values just closes the window.
         Thread.Sleep(200);
         this.DialogResult = true;
         this.Close();
        }

        private void VersionUpdate()
        {
            bool ok = false;
            // Rows are handled in table order, and the installed number is not raised inside the
            // loop, so every row above it is downloaded, applied and recorded in turn.
            foreach (System.Data.DataRow item in dtprjversion.Rows)
            {
                int ftpversionsira = Convert.ToInt32(item["VersiyonSirasi"]);
                if (ftpversionsira > sysversionsirasi) // son sürüm daha yeni demek sistemdeki sürümden
                {
                    // This field is read by getFileList, FTPdenDosyaIndir and UpdateVersionFiles,
                    // so it must be set before they run for this row.
                    ftplastversion = item["Versiyon"].ToString(); // yeni sürüm
                    // An empty sub_path lists the root of the remote folder for this version.
                    List<string> extflist = getFileList("");
                    if (extflist != null)
                    {
                        string sonuc = "";
                        bool tumuOk = true;
                        foreach (var extfitem in extflist)
                        {
                            sonuc = FTPdenDosyaIndir(extfitem);
                            // A failed download is treated as a sign that the entry is a
                            // subfolder, so its own listing is fetched and each entry in it is
                            // downloaded.
                            if (sonuc != "ok")
                            {
                                List<string> flist = getFileList(extfitem);
                                foreach (var itemf in flist)
                                {
                                    sonuc = FTPdenDosyaIndir(itemf);
                                    if (sonuc != "ok") tumuOk = false;
                                }
                                if (sonuc != "ok") tumuOk = false;
                            }
                        }

                        // The downloaded files are applied, and the version recorded, only when
                        // tumuOk stayed true through the loop above.
                        if (tumuOk)
                        {
                            ok = UpdateVersionFiles();
                            if (ok )
                            {
                                // The new version name and order are saved only after
                                // UpdateVersionFiles returned true.
                                AccountingProject.Facade.C1Settings_Provider.UpdateSettingsSystemVersion(ftplastversion, ftpversionsira);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns "ok" on success or the exception message on failure; callers compare against
        /// "ok". The file is written to StartupPath\Version\&lt;version&gt;\&lt;filename&gt;.
        /// </summary>
        public string FTPdenDosyaIndir(string filename)
        {
            FileStream fs = null;
            FtpWebResponse response = null;
            string localfile = Application.StartupPath + "\\Version\\" + ftplastversion + "/" + filename;
            try
            {
                System.Net.FtpWebRequest request;
                string fpath = Application.StartupPath + "\\Version\\" + ftplastversion;
                // CreateDirectory does nothing when the folder already exists.
                Directory.CreateDirectory(fpath);
                string requestUriString = "ftp://" + ftpipadress + "/" + ftpversionpath + "/" + ftplastversion + "/" + filename;
                // The local file is created before the request, so on failure the catch closes it
                // and deletes it, leaving no empty file behind.
                fs = File.Create(localfile);
                request = (FtpWebRequest)WebRequest.Create(requestUriString);
                request.Method = System.Net.WebRequestMethods.Ftp.DownloadFile;
                request.KeepAlive = false;
                request.UseBinary = true;
                // Active-mode FTP: passive mode is turned off for both downloads and listings.
                request.UsePassive = false;
                request.Credentials = new System.Net.NetworkCredential(ftpuser, ftppwd);
                response = (FtpWebResponse)request.GetResponse();
                Stream responseStream = response.GetResponseStream();

                int readBytesSize = 2048;
                byte[] buffer = new byte[readBytesSize];
                // Copies in 2048-byte chunks until Read returns 0 at end of stream.
                int bytesCounter = responseStream.Read(buffer, 0, readBytesSize); //burdan.başlıyor, kopya
                while (bytesCounter > 0)
                {
                    fs.Write(buffer, 0, bytesCounter);
                    bytesCounter = responseStream.Read(buffer, 0, readBytesSize);
                }
                fs.Close();
                responseStream.Close();
                response.Close();
                return "ok";
            }
            catch (Exception ex)
            {
                // Cleanup errors are swallowed so the original download error message is what gets
                // returned.
                try
                {
                    if (fs != null)
                    {
                        fs.Close();
                        File.Delete(localfile);
                    }
                    if (response != null) response.Close();
                }
                catch
                {
                }
                return ex.Message;
            }
        }

        /// <summary>
        /// Returns one name per line of the FTP directory listing. On any error it returns whatever
        /// lines were read before the failure, so the result may be empty but is never null.
        /// </summary>
        private List<string> getFileList(string sub_path)
        {
            List<string> ffilesondosyalist = new List<string>();
            try
            {
                string requestUriString = "";
                if (sub_path != "")
                {
                    requestUriString = "ftp://" + ftpipadress + "/" + ftpversionpath + "/" + ftplastversion + "/" + sub_path;
                }
                else
                {
                    requestUriString = "ftp://" + ftpipadress + "/" + ftpversionpath + "/" + ftplastversion;
                }
                System.Net.FtpWebRequest request = (FtpWebRequest)WebRequest.Create(requestUriString);
                request.Method = System.Net.WebRequestMethods.Ftp.ListDirectory;
                request.Credentials = new System.Net.NetworkCredential(ftpuser, ftppwd);
                request.UsePassive = false;
                request.UseBinary = true;
                request.KeepAlive = false;
                System.Net.FtpWebResponse response = (FtpWebResponse)request.GetResponse();
                Stream responseStream = response.GetResponseStream();
                System.IO.StreamReader reader = new System.IO.StreamReader(responseStream);
                while (!reader.EndOfStream)
                {
                    ffilesondosyalist.Add(reader.ReadLine());
                }
                reader.Close();
                responseStream.Close();
                response.Close();
            }
            catch (Exception)
            {

            }
            return ffilesondosyalist;
        }


        /// <summary>
        /// Runs the version's SQL script first, then copies each file from the local version folder
        /// to the same path with the \Version\&lt;version&gt; segment removed. For example,
        /// StartupPath\Version\2.1\App.exe goes to StartupPath\App.exe. An existing .exe or .pdb
        /// there is first renamed aside, as App_&lt;ticks&gt;.exe, before the copy overwrites.
        /// </summary>
        private bool UpdateVersionFiles()
        {
            bool ok = false;
            try
            {
                string fpath = Application.StartupPath + "\\Version\\" + ftplastversion;
                ReadAndExecuteSql(fpath + "\\ftp_sql.txt");
                // One tick stamp is shared by every file renamed in this call.
                string randomfilename = DateTime.Now.Ticks.ToString();
                if (System.IO.Directory.Exists(fpath))
                {
                    // GetFiles lists only files directly in the folder, not in its subfolders.
                    string[] files = System.IO.Directory.GetFiles(fpath);
                    foreach (var filename in files)
                    {
                        try
                        {
                            string str2 = "\\Version\\" + ftplastversion;
                            string filenamex = filename.Replace(str2, "");
                            //eski ad+.exe varsa değiştiriliyor 
                            if (filenamex.Contains(".exe"))
                            {
                                string oldpath = filenamex.Replace(".exe", "_");
                                oldpath = oldpath + randomfilename + ".exe";
                                if (System.IO.File.Exists(filenamex)) System.IO.File.Move(filenamex, oldpath);
                            }
                            else if (filenamex.Contains(".pdb"))
                            {
                                string oldpath = filenamex.Replace(".pdb", "_");
                                oldpath = oldpath + randomfilename + ".pdb";
                                if (System.IO.File.Exists(filenamex)) System.IO.File.Move(filenamex, oldpath);
                            }
                            System.IO.File.Copy(filename, filenamex, true);
                        }
                        catch
                        {
                            // An exception raised inside this handler reaches the outer catch, so
                            // the method returns false and the version is not recorded.
                            string str2 = "\\Version\\" + ftplastversion;
                            string sub_str = filename.Replace(str2, "");
                            string[] files_sut = System.IO.Directory.GetFiles(sub_str);
                            foreach (var itemsutb in files_sut)
                            {
                                string str2ibr = "\\Version\\" + ftplastversion;
                                string filenamex = itemsutb.Replace(str2ibr, "");
                                //eski ad+.exe varsa değiştiriliyor 
                                if (filenamex.Contains(".exe"))
                                {
                                    string oldpath = filenamex.Replace(".exe", "_");
                                    oldpath = oldpath + randomfilename + ".exe";
                                    if (System.IO.File.Exists(filenamex)) System.IO.File.Move(filenamex, oldpath);
                                }
                                else if (filenamex.Contains(".pdb"))
                                {
                                    string oldpath = filenamex.Replace(".pdb", "_");
                                    oldpath = oldpath + randomfilename + ".pdb";
                                    if (System.IO.File.Exists(filenamex)) System.IO.File.Move(filenamex, oldpath);
                                }
                                System.IO.File.Copy(itemsutb, filenamex, true);
                            }
                        }
                    }
                }
                // Reached when the folder is missing or when every per-file error was handled
                // above.
                ok = true;
            }
            catch (Exception)
            {
                ok = false;
            }
            return ok;
        }

        /// <summary>
        /// Splits the script at '#' and runs each non-empty piece as its own command, in order.
        /// "A#B#" runs A and then B, and the trailing empty piece is skipped. Text without '#' runs
        /// as a single command, and a missing or empty file runs nothing.
        /// </summary>
        private void ReadAndExecuteSql(string txtpath)
        {
            if (System.IO.File.Exists(txtpath))
            {
                string updatecmd = Readtxt(txtpath);
                if (updatecmd != "")
                {
                    if (updatecmd.Contains('#'))
                    {
                        var values = updatecmd.Split('#');
                        foreach (var item in values)
                        {
                            if (item != "")
                            {
                                AccountingProject.Facade.SqlExecute_Provider.SqlExecute(item);
                            }
                        }
                    }
                    else
                    {
                        if (updatecmd != "")
                        {
                            AccountingProject.Facade.SqlExecute_Provider.SqlExecute(updatecmd);
                        }
                    }
                }
            }
        }

        private string Readtxt(string txtpath)
        {
            // OpenText reads the file as UTF-8.
            System.IO.StreamReader leader = System.IO.File.OpenText(txtpath);
            string info = leader.ReadToEnd();
            leader.Close();
            return info;
        }

        /// <summary>
        /// For each row, the remote URL is built from the path exactly as stored. A "StdImages/" or
        /// "SSImages/" prefix picks the product or customer image folder, and the prefix and the
        /// database name are removed to form the local file name. For example, "StdImages/x.jpg"
        /// becomes ProductImgPath\x.jpg. Any error skips that row silently and leaves it in place.
        /// </summary>
        public void FTPdenDosyaIndirForImg()
        {
            for (int i = 0; i < dtprjversion.Rows.Count; i++)
            {
                string iurl = dtprjversion.Rows[i]["ImgDownloadPath"].ToString();
                int rid = Convert.ToInt32(dtprjversion.Rows[i]["ID"]);
                try
                {
                    System.Net.FtpWebRequest request;

                    // The remote URL is built before iurl is edited below, so it keeps the prefix
                    // and database name.
                    string requestUriString = "ftp://files.example/Images/" + iurl;
                    string storagepath = "";
                    // The settings are read again for each row.
                    AccountingProject.Entity.C1Settings cset = AccountingProject.Facade.C1Settings_Provider.GetAllC1Settings();
                    if (cset != null)
                    {
                        if (iurl.Contains("StdImages/"))
                        {
                            storagepath = cset.ProductImgPath;
                            iurl = iurl.Replace("StdImages/", "");
                        }
                        else if (iurl.Contains("SSImages/"))
                        {
                            storagepath = cset.CustomerImgPath;
                            iurl = iurl.Replace("SSImages/", "");
                        }
                        iurl = iurl.Replace(AccountingProject.Facade.Tools.CnnDBName, "");
                    }
                    
                    FileStream fs = File.Create(storagepath + "\\" + iurl);
                    request = (FtpWebRequest)WebRequest.Create(requestUriString);
                    request.Method = System.Net.WebRequestMethods.Ftp.DownloadFile;
                    request.KeepAlive = false;
                    request.UseBinary = true;
                    request.UsePassive = false;
                    request.Credentials = new System.Net.NetworkCredential(ftpuser, ftppwd);

                    FtpWebResponse response = (FtpWebResponse)request.GetResponse();
                    Stream responseStream = response.GetResponseStream();

                    int readBytesSize = 2048;
                    byte[] buffer = new byte[readBytesSize];
                    int bytesCounter = responseStream.Read(buffer, 0, readBytesSize); //burdan.başlıyor, kopya
                    while (bytesCounter > 0)
                    {
                        fs.Write(buffer, 0, bytesCounter);
                        bytesCounter = responseStream.Read(buffer, 0, readBytesSize);
                    }
                    fs.Close();
                    responseStream.Close();
                    response.Close();
                    // The pending row is deleted only after the whole file has been written, so
                    // failed images stay listed.
                    AccountingProject.Facade.AccountingWebDownloadImages_Provider.DeleteAccountingWebDownloadImages(rid);
                }
                catch
                {
                }
            }

        }


    }
}
