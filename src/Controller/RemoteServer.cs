/*
 * Fetches update data over HTTP from the base address in the UpdateServerUrl setting: a version
 * string from a folder's latest.txt, a JSON file listing from list.json, and raw file bytes. Each
 * fetch uses a new WebClient and turns any failure into a fixed value instead of throwing: an
 * error string, an empty list or an empty array. GetFileInfo builds a setup file's name and folder
 * from a version string without contacting the server. Its Path ends with a slash, which suits
 * Download, since Download joins folder and file with nothing between them.
 */
using System.Collections.Generic;
using static ElreTec.Model.Library;
using System.Threading.Tasks;
using Newtonsoft.Json;
using System.Net;
using System.Text;
namespace ElreTec.Controller
{
    public class RemoteServer
    {

        public async Task<string> LatestVersion(string folder)
        {
            // Failure is not raised to the caller. An unreachable server or bad response yields
            // this exact text, so callers must compare against it.
            string retval = "Error getting version...";

            try
            {
                using (WebClient client = new WebClient())
                {
                    byte[] buf = client.DownloadData(Properties.Settings.Default.UpdateServerUrl + folder + "/latest.txt");
                    retval = Encoding.UTF8.GetString(buf, 0, buf.Length);
                    return retval;
                }
            }
            catch
            {
                retval = "Error getting version...";
            }
            return retval;
        }

        public async Task<FileInfo> GetFileInfo(string version)
        {
            FileInfo retval = new FileInfo();
            retval.IsFolder = false;
            retval.Name = "AlnoTor Software-"+version+"-setup.exe";
            retval.Path = "software/" + version + "/";
            return retval;
        }
        /// <summary>
        /// Reads the folder's listing, a JSON array of FileInfo in list.json. Any failure gives an
        /// empty list.
        /// </summary>
        public async Task<List<FileInfo>> ListFolder(string folder)
        {
            List<FileInfo> retval = new List<FileInfo>();
            try
            {
                using (WebClient client = new WebClient())
                {
                    string json = Encoding.UTF8.GetString(client.DownloadData(Properties.Settings.Default.UpdateServerUrl + folder + "/list.json"));
                    // A JSON body of null deserializes to null, and the ?? keeps the empty list in
                    // that case.
                    retval = JsonConvert.DeserializeObject<List<FileInfo>>(json) ?? retval;
                }
            }
            catch
            {
                retval = new List<FileInfo>();
            }
            return retval;
        }

        public byte[] Download(string folder, string file)
        {
            byte[] retval = new byte[0];
            try
            {
                using (WebClient client = new WebClient())
                {
                    retval = client.DownloadData(Properties.Settings.Default.UpdateServerUrl + folder + file);
                    return retval;
                }
            }
            catch
            {
                retval = new byte[0];
            }
            return retval;
        }

        public class FileInfo
        {
            public bool IsFolder { get; set; }
            public string Name { get; set; }
            public string Path { get; set; }
        }
    }
}
