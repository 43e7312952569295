/*
 * Checks whether a URL answers a HEAD request, so no response body is downloaded.
 */
using System;
using System.Net;
using System.Windows;
using System.Windows.Threading;
using System.IO;
using SelectDesktop.SoftwareUpdateService;
using FileReader;
using SelectConfiguration;
using System.Xml.Serialization;
using DataManager;

namespace SelectDesktop.Tools
{
    public static class WebMethods
    {
        /// <summary>
        /// Returns true only if GetResponse succeeds within 1200 ms; a timeout, an unreachable host
        /// or, for HTTP, an error status throws, which is shown in a MessageBox and gives false.
        /// </summary>
        public static bool URLExists(string url)
        {
            bool result = false;

            WebRequest webRequest = WebRequest.Create(url);
            webRequest.Timeout = 1200; // miliseconds
            webRequest.Method = "HEAD";

            HttpWebResponse webResponse = null;
            try
            {
                webResponse = (HttpWebResponse)webRequest.GetResponse();
                result = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            finally
            {
                if (webResponse != null) webResponse.Close();
            }

            return result;
        }


    }
}
