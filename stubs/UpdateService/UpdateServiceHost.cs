// Stand-in for the Select update services (DatabaseUpdateService and SoftwareUpdateService): a small
// SOAP 1.1 server on this machine only, answering the operations the program's generated clients
// call from the files of a folder. Under <folder>\<build type>\ a data package is "<version>.<revision>.zip"
// (for example 851.13.zip) and an installer is "<major>.<minor>.<build>.msi"; the newest one above
// the caller's version is offered.
// Start: UpdateService.exe <folder> [port], port 8733 by default (the program's App.config).
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Linq;

namespace UpdateService
{
    public class UpdateServiceHost : IDisposable
    {
        private static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";
        private static readonly XNamespace Tempuri = "http://tempuri.org/";

        private readonly string _folder;
        private readonly HttpListener _listener = new HttpListener();

        public UpdateServiceHost(string folder, int port)
        {
            _folder = folder;
            _listener.Prefixes.Add("http://localhost:" + port + "/");
        }

        public static void Main(string[] args)
        {
            using (var host = new UpdateServiceHost(args[0], args.Length > 1 ? int.Parse(args[1]) : 8733))
            {
                host.Start();
                Console.WriteLine("Update services on port {0}, serving {1}; Enter stops.", args.Length > 1 ? args[1] : "8733", args[0]);
                Console.ReadLine();
            }
        }

        public void Start()
        {
            _listener.Start();
            _listener.BeginGetContext(OnRequest, null);
        }

        private void OnRequest(IAsyncResult request)
        {
            HttpListenerContext context;
            try
            {
                context = _listener.EndGetContext(request);
            }
            catch (Exception)
            {
                return; // stopped
            }
            _listener.BeginGetContext(OnRequest, null);
            try
            {
                Answer(context);
            }
            catch (Exception ex)
            {
                // A request that fails is answered no further; the server goes on.
                Console.Error.WriteLine(ex.Message);
            }
        }

        public void Dispose()
        {
            _listener.Close();
        }

        private void Answer(HttpListenerContext context)
        {
            XElement operation;
            using (var reader = new StreamReader(context.Request.InputStream))
                operation = XDocument.Parse(reader.ReadToEnd()).Root.Element(Soap + "Body").Elements().First();
            bool software = context.Request.Url.AbsolutePath.IndexOf("Software", StringComparison.OrdinalIgnoreCase) >= 0;
            string name = operation.Name.LocalName;
            Func<string, string> arg = n => (string)operation.Element(Tempuri + n);

            object result;
            if (name == "GetAvailableDownloadId")
                result = Newest(arg("buildType"), software, software
                    ? new Version(int.Parse(arg("major")), int.Parse(arg("minor")), int.Parse(arg("build")))
                    : new Version(int.Parse(arg("dataVersion")), int.Parse(arg("dataRevision"))));
            else
            {
                var id = new Guid(arg("downloadId"));
                var file = Directory.GetFiles(_folder, "*", SearchOption.AllDirectories).FirstOrDefault(f => IdOf(f) == id);
                if (file == null)
                    result = name == "GetDownloadSize" ? (object)0L : null;
                else if (name == "GetDownloadSize")
                    result = new FileInfo(file).Length;
                else if (name == "GetDownloadInfo")
                {
                    var version = VersionOf(file);
                    result = software ? version.ToString() : version.Major + " / " + version.Minor;
                }
                else if (name == "GetDownloadHash")
                    using (var sha1 = SHA1.Create())
                    using (var stream = File.OpenRead(file))
                        result = BitConverter.ToString(sha1.ComputeHash(stream)).Replace("-", string.Empty);
                else
                    using (var stream = File.OpenRead(file))
                    {
                        // Only the bytes asked for are read, from the start index on.
                        stream.Seek(long.Parse(arg("startIndex")), SeekOrigin.Begin);
                        var chunk = new byte[Math.Max(0, Math.Min(int.Parse(arg("length")), stream.Length - stream.Position))];
                        int read = 0;
                        while (read < chunk.Length)
                            read += stream.Read(chunk, read, chunk.Length - read);
                        result = Convert.ToBase64String(chunk);
                    }
            }

            var response = new XElement(Tempuri + (name + "Response"));
            if (result != null)
                response.Add(new XElement(Tempuri + (name + "Result"), result));
            byte[] body = Encoding.UTF8.GetBytes(new XDocument(new XElement(Soap + "Envelope", new XElement(Soap + "Body", response))).ToString(SaveOptions.DisableFormatting));
            context.Response.ContentType = "text/xml; charset=utf-8";
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }

        /// <summary>The newest package of the build type above the caller's version, or Guid.Empty.</summary>
        private Guid Newest(string buildType, bool software, Version current)
        {
            string folder = Path.Combine(_folder, buildType);
            if (!Directory.Exists(folder))
                return Guid.Empty;
            var newest = Directory.GetFiles(folder, software ? "*.msi" : "*.zip")
                .Where(f => VersionOf(f) > current)
                .OrderByDescending(VersionOf)
                .FirstOrDefault();
            return newest == null ? Guid.Empty : IdOf(newest);
        }

        private static Version VersionOf(string file)
        {
            Version version;
            return Version.TryParse(Path.GetFileNameWithoutExtension(file), out version) ? version : new Version();
        }

        private static Guid IdOf(string file)
        {
            using (var md5 = MD5.Create())
                return new Guid(md5.ComputeHash(Encoding.UTF8.GetBytes(Path.GetFullPath(file).ToUpperInvariant())));
        }
    }
}
