using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using designIT_Mobile.Helpers;

/// <summary>
/// This class contains the logic for downloading files
/// It takes a list of DownLoadItem objects.
/// The DownLoadItem object contains all that is required to performa  download
/// Including a URI that point to the file, and a fully qualified local filepath to save the file in
///
/// This clss is singular yet can deal with multiple downloads, by us a list If ypu only want one dwnload
/// then rarher than create a list and populate it, use the overloaded constructor that takes a single DwownLoadItem
/// which performs the same action
///
/// The PerformDownLoad subroutine has been written to be run asynchronously
/// It is declared as async as it has in it awat calls to dwnload the files.
/// because of this is has to return a type of Task
///  </summary>
namespace designIT_Mobile.Models
{
    /// <summary>
    /// Downloads each DownLoadItem in list order into the downloads folder. Success means every
    /// item was saved; any failure, cancellation or exception gives false.
    /// </summary>
    public class DownLoads
    {
        private List<DownLoadItem> mDownLoadItems;
        /// <summary>
        /// Running sum of the Content-Length of every item. A missing header counts as 0. The field
        /// is kept across calls.
        /// </summary>
        private Int64? mTotalBytes = 0;
        private int mReceivedBytes;
        private HttpClient httpclient;

        public DownLoads(List<DownLoadItem> inDownLoadItems)
        {
            mDownLoadItems = inDownLoadItems;
        }
        public DownLoads(DownLoadItem inDownLoadItem)
        {
            mDownLoadItems = new List<DownLoadItem>() { inDownLoadItem };
        }
        /// <summary>
        /// Sizes every item first, then downloads them one by one. Progress is reported once per
        /// finished file, not per block of bytes.
        /// </summary>
        public async Task<bool> PerformDownLoad(System.IProgress<DownloadBytesProgress> progress, CancellationToken ct)
        {
            try
            {
                // Supports Xamaric Andriod, Windeos mbotile, Xamarinfiorms UWP
                if (ct.IsCancellationRequested)
                {
                    this.CancelDownload(null, ct);
                    return false;
                }
                // The true argument makes disposing the client dispose the handler as well.
                httpclient = new HttpClient(new BypassCacheHttpRequestHandler(), true);
                // create the total bytes
                foreach (DownLoadItem itm in mDownLoadItems)
                {
                    // Each size is a separate GET made before any file is fetched, so every item
                    // is requested twice.
                    mTotalBytes = mTotalBytes + await GetTotalBytes(itm);
                }
                // do the download
                bool allDownloaded = true;
                foreach (DownLoadItem itm in mDownLoadItems)
                {
                    // A failed item does not stop the loop. Later items are still tried and the
                    // overall result becomes false.
                    if (!await DoDownLoad(itm, progress, ct))
                    {
                        allDownloaded = false;
                    }
                    // Cancellation is only seen between items here. The item just handled is
                    // passed on so a file with its name can be removed.
                    if (ct.IsCancellationRequested)
                    {
                        this.CancelDownload(itm,ct);
                        return false;
                    }
                }
                httpclient.Dispose();
               
                return allDownloaded;
            }
            catch (Exception ex)
            {
                Globals.HandleException(ex);
                return false;
            }
        }
        /// <summary>
        /// Same as PerformDownLoad but with no size pass and no progress reports.
        /// </summary>
        public async Task<bool> PerformDownLoadQuietly(CancellationToken ct)
        {
            try
            {
                // Supports Xamaric Andriod, Windeos mbotile, Xamarinfiorms UWP
                if (ct.IsCancellationRequested)
                {
                    this.CancelDownload(null, ct);
                    return false;
                }
                httpclient = new HttpClient(new BypassCacheHttpRequestHandler(), true);
                // do the download
                bool allDownloaded = true;
                foreach (DownLoadItem itm in mDownLoadItems)
                {
                    if (!await DoDownLoadQuietly(itm,ct))
                    {
                        allDownloaded = false;
                    }
                    if (ct.IsCancellationRequested)
                    {
                        this.CancelDownload(itm,ct);
                        return false;
                    }
                }
                httpclient.Dispose();
                return allDownloaded;
            }
            catch (Exception ex)
            {
                Globals.HandleException(ex);
                return false;
            }
        }
        // GetTotal Bytes retrieves the file siZE
        // ncesserray so the percentage comulated for displayimg
        private async Task<Int64?> GetTotalBytes(DownLoadItem itm)
        {
            try
            {
                Int64? fileSize = 0;
                // ResponseHeadersRead lets the await finish once the headers arrive. Disposing the
                // response drops the body unread.
                using (var response = await httpclient.GetAsync(itm.URL, HttpCompletionOption.ResponseHeadersRead))
                {
                    if (!response.Content.Headers.ContentLength.HasValue)
                    {
                        fileSize = 0;
                        return fileSize;
                    }
                    fileSize = response.Content.Headers.ContentLength;
                }
                return fileSize;
            }
            catch
            {
                // Any failure gives a size of 0, so the total can come out low but this never
                // throws.
                return 0;
            }
        }
        /// <summary>
        /// Removes the first file in the temporary folder whose name matches the item's
        /// TargetFileName, ignoring case. A null item removes nothing.
        /// </summary>
        private void CancelDownload(DownLoadItem itm,CancellationToken ct)
        {
            try
            {
                // Delete the partially downloaded file
                if (itm != null)
                {
                    foreach (FileInfo fil in Globals.GetTemporaryFolder().GetFiles())
                    {
                        if (fil.Name.ToUpper() == itm.TargetFileName.ToUpper())
                        {
                            fil.Delete();
                            break;
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                Globals.HandleException(ex);
            }
        }
        // Perforing the download
        private async Task<bool> DoDownLoad(DownLoadItem itm, IProgress<DownloadBytesProgress> progress, CancellationToken ct)
        {
            try
            {
                if (ct.IsCancellationRequested == true)
                {
                    this.CancelDownload(itm, ct);
                    return false;
                }
                // Create the full url asn Uri
                var webClient = new Uri(itm.URL);

                // createthe full path name to where we wiull save this file
                DirectoryInfo downloadsfolder = Globals.GetDownloadsFolder();
                string filpth = Path.Combine(downloadsfolder.FullName, itm.TargetFileName);
                if (ct.IsCancellationRequested == true)
                {
                    this.CancelDownload(itm, ct);
                    return false;
                }
                // Depending on the platform the Readasync actually does the Downlod as well as the cache
                byte[] stuff;
                // With ResponseContentRead, GetAsync only completes after the full body is
                // buffered, so ct also covers the transfer.
                var completionOption = HttpCompletionOption.ResponseContentRead;
                //Prepare download file
                var response = await httpclient.GetAsync(webClient, completionOption, ct);
                if (!response.IsSuccessStatusCode)
                {
                    // A non-success status fails this item without going through HandleException.
                    return false;
                }
                stuff = await response.Content.ReadAsByteArrayAsync();
                // File.Create overwrites any existing file of that name.
                using (FileStream writer = File.Create(filpth))
                {
                    using (BinaryWriter w = new BinaryWriter(writer))
                    {
                        w.Write(stuff);
                        w.Flush();
                        writer.Flush();
                        w.Close();
                        writer.Close();
                    }
                }
                // BytesReceived equals TotalBytes here, so each report shows this one file as
                // complete.
                progress?.Report(new DownloadBytesProgress(itm.TargetFileName, stuff.Length, stuff.Length));
                return true;
            }
            catch (OperationCanceledException)
            {
                return false;
            }
            catch (Exception ex)
            {
                Globals.HandleException(ex);
                return false;
            }
        }
        /// <summary>
        /// Same as DoDownLoad but with no progress report.
        /// </summary>
        private async Task<bool> DoDownLoadQuietly(DownLoadItem itm, CancellationToken ct)
        {
            try
            {
                if (ct.IsCancellationRequested == true)
                {
                    this.CancelDownload(itm, ct);
                    return false;
                }
                // Create the full url asn Uri
                var webClient = new Uri(itm.URL);

                // createthe full path name to where we wiull save this file
                DirectoryInfo downloadsfolder = Globals.GetDownloadsFolder();
                string filpth = Path.Combine(downloadsfolder.FullName, itm.TargetFileName);
                if (ct.IsCancellationRequested == true)
                {
                    this.CancelDownload(itm, ct);
                    return false;
                }
                // Depending on the platform the Readasync actually does the Downlod as well as the cache
                byte[] stuff;
                var completionOption = HttpCompletionOption.ResponseContentRead;
                //Prepare download file
                var response = await httpclient.GetAsync(webClient, completionOption, ct);
                if (!response.IsSuccessStatusCode)
                {
                    return false;
                }
                stuff = await response.Content.ReadAsByteArrayAsync();
                using (FileStream writer = File.Create(filpth))
                {
                    using (BinaryWriter w = new BinaryWriter(writer))
                    {
                        w.Write(stuff);
                        w.Flush();
                        writer.Flush();
                        w.Close();
                        writer.Close();
                    }
                }
                return true;
            }
            catch (OperationCanceledException)
            {
                return false;
            }
            catch (Exception ex)
            {
                Globals.HandleException(ex);
                return false;
            }
        }

    }
}
