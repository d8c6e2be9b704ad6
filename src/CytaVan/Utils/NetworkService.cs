/*
 * Runs blocking HTTP work on thread-pool threads and reports results through callbacks: a POST
 * that returns the response text and a resumable file download. The public methods only queue
 * work, so every callback runs on a pool thread rather than Unity's main thread. A download first
 * learns the remote length, appends to any partial local file and requests only the missing bytes
 * with a Range header. GetUniqueID builds an ID once and keeps it in PlayerPrefs, and
 * PlayerPrefsSystem wraps the key check it uses.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

using UnityEngine;

namespace CytaVan.Utils
{
    public class NetworkService
    {
        /// <summary>
        /// Buffer size in bytes for each read from the response stream during a download.
        /// </summary>
        public const int DOWNLOAD_WINDOW = 4096;

        public NetworkService()
        {
        }

        // Methods
        public static void ProceedSimpleRequest(string apiUrl, Action<string> OnSuccess, Action<string> OnFail)
        {
            // Returns at once; the request and both callbacks run later on a pool thread.
            ThreadPool.QueueUserWorkItem(delegate (object obj) {
                SendPostRequestString(apiUrl, OnSuccess, OnFail);
            });
        }

        public static void DownloadFileWithContinue(string urlToFile, string folderToSave, string fileName, Action<string> OnSuccess, Action<string> OnFail, Action<long, long> OnProgressChanged)
        {
            ThreadPool.QueueUserWorkItem(delegate (object obj) {
                DownloadFile(urlToFile, folderToSave, fileName, OnSuccess, OnFail, OnProgressChanged);
            });
        }

        /// <summary>
        /// Sends a POST with no body and reads the whole response as text. Any exception, from
        /// creating the request to reading it, reaches OnFail as its full ToString text. An
        /// exception thrown inside OnSucceess is caught the same way and also goes to OnFail.
        /// </summary>
        private static void SendPostRequestString(string apiUrl, Action<string> OnSucceess, Action<string> OnFail)
        {
            try
            {
                WebRequest request = WebRequest.Create(apiUrl);
                request.Method = "POST";
                Stream responseStream = null;
                WebResponse webResponse = request.GetResponse();
                responseStream = webResponse.GetResponseStream();
                StreamReader responseReader = new StreamReader(responseStream);
                string ResponseString = responseReader.ReadToEnd();
                if (OnSucceess != null)
                {
                    OnSucceess(ResponseString);
                }
                responseReader.Close();
                responseStream.Close();
                webResponse.Close();
            }
            catch (Exception ex)
            {
                if (OnFail != null)
                {
                    OnFail(ex.ToString());
                }
            }
        }

        private static void DownloadFile(string urlToFile, string folderToSave, string fileName,
            Action<string> OnSuccess, Action<string> OnFail, Action<long, long> OnProgressChanged)
        {
            FileStream fs = null;
            HttpWebResponse response = null;
            try
            {
                HttpWebRequest request = WebRequest.Create(urlToFile) as HttpWebRequest;
                // This first request only reads the total length, and ContentLength is -1 when the
                // server sends none.
                HttpWebResponse respo = request.GetResponse() as HttpWebResponse;
                long ContentLength = respo.ContentLength;
                respo.Close();
                long startBytes = 0;
               
             


                int localByte = 0;

                // An existing file is opened for Append, so its length is the count of bytes
                // already saved and new writes go after them.
                if (IOSystem.IsFileExist(folderToSave, fileName))
                {
                    // Continue 
                    fs = new FileStream(folderToSave + "/" + fileName, System.IO.FileMode.Append);
                }
                else
                {
                    IOSystem.CreateDirectory(folderToSave);
                    fs = new FileStream(folderToSave + "/" + fileName, System.IO.FileMode.Create);
                }

                if (fs.Length != 0)
                {
                    // A file over int.MaxValue bytes makes Convert.ToInt32 throw
                    // OverflowException, which ends in the catch block and OnFail.
                    localByte = Convert.ToInt32(fs.Length);
                }
                // startBytes now counts bytes already on disk, so progress reports the whole file;
                // for example, 3000 saved plus one 4096 read reports 7096 of ContentLength.
                startBytes += localByte;

                // A local file at least as long as the remote one counts as complete and is
                // returned without downloading; with no length given, the download goes on.
                if (ContentLength >= 0 && fs.Length >= ContentLength)
                {
                    fs.Close();
                    Debug.Log("File " + urlToFile + " alreadyDownloaded and Saved to " + folderToSave + "/" + fileName);
                    if (OnSuccess != null)
                    {
                        OnSuccess(folderToSave + "/" + fileName);
                    }
                    return;
                }


                HttpWebRequest req = WebRequest.Create(urlToFile) as HttpWebRequest;
                // Asks for the bytes from localByte to the end; with 0 the whole file is
                // requested.
                req.AddRange(localByte);
                Stream str = null;
                response = req.GetResponse() as HttpWebResponse;
                str = response.GetResponseStream();
                // This is the length of the remaining part and is only logged, while progress
                // keeps using the first ContentLength.
                long newContentLength = response.ContentLength;
                Debug.Log(newContentLength + " " + localByte.ToString());
                byte[] Buffer = new byte[DOWNLOAD_WINDOW];
                int downloadedByte = str.Read(Buffer, 0, DOWNLOAD_WINDOW);
                while (downloadedByte > 0)
                {
                    fs.Write(Buffer, 0, downloadedByte);
                    startBytes += downloadedByte;
                    downloadedByte = str.Read(Buffer, 0, DOWNLOAD_WINDOW);
                    // Progress fires after each write and the following read, so the last call
                    // carries the full total just before the loop ends.
                    if (OnProgressChanged != null)
                    {
                        OnProgressChanged(startBytes, ContentLength);
                    }
                   
                }

                fs.Close();
                str.Close();
                response.Close();
                Debug.Log("File " + urlToFile + " alreadyDownloaded and Saved to " + folderToSave + "/" + fileName);
                if (OnSuccess != null)
                {
                    OnSuccess(folderToSave + "/" + fileName);
                }
            }
            catch (Exception ex)
            {
                if (OnFail != null)
                {
                    OnFail(ex.ToString());
                }
            }
            finally
            {
                // A failed download keeps the bytes saved so far for the next try.
                if (fs != null)
                {
                    fs.Close();
                }
                if (response != null)
                {
                    response.Close();
                }
            }
           
            }

        /// <summary>
        /// Builds a candidate from the system language, whole seconds since the fixed UTC DateTime
        /// below, Unity's Time.time in microseconds and a random number under the given bound, each
        /// number in hex. The candidate is built and logged on every call, but only the first is
        /// kept. Once key "ID" exists, its stored value is returned instead, so a second call
        /// returns the first call's string whatever its own candidate was.
        /// </summary>
        public static string GetUniqueID()
        {
            string str = "ID";
            System.Random random = new System.Random();
            System.DateTime time = new System.DateTime(0x7b2, 1, 1, 8, 0, 0, System.DateTimeKind.Utc);
            double num = (System.DateTime.UtcNow - time).TotalSeconds;
            string uniqueID = Application.systemLanguage + "-" +
                string.Format("{0:X}", Convert.ToInt32(num)) + "-" +
                string.Format("{0:X}", Convert.ToInt64(Time.time * 1000000f)) + "-" +
                string.Format("{0:X}", random.Next(0x3b9aca00));
            Debug.Log("Generated Unique ID: " + uniqueID);
            // The check goes through PlayerPrefsSystem, but the read and the write use PlayerPrefs
            // directly with the same key.
            if (PlayerPrefsSystem.HasKey(str))
            {
                uniqueID = PlayerPrefs.GetString(str);
            }
            else
            {
                PlayerPrefs.SetString(str, uniqueID);
                // Saving at once writes the new ID to disk without waiting for Unity's save on
                // quit.
                PlayerPrefs.Save();
            }

            return uniqueID;
        }

    }

    public class PlayerPrefsSystem
    {
        public PlayerPrefsSystem()
        {
        }

        /// <summary>
        /// Returns the result of PlayerPrefs.HasKey unchanged.
        /// </summary>
        public static bool HasKey(string key)
        {
            bool flag = false;
            flag = PlayerPrefs.HasKey(key);
            return flag;
        }
    }
}
