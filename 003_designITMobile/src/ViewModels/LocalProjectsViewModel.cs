/*
 * Lists the saved projects in the device's projects folder, except the one currently open, so that
 * one can be picked. LoadItems reads every file as JSON into a job, keeps its path, name and raw
 * text as FileData, and swaps the result into Items. When nothing is listed, it sets NoFilesText,
 * worded by whether the open project's file was seen. It returns false only when something outside
 * the per-file handling fails, after passing the exception to Globals.HandleException.
 */
using designIT_Mobile.Services;
using System;
using System.IO;
using designIT_Mobile.Helpers;
using designIT_Mobile.Models;
using Xamarin.Forms;
using static designIT_Mobile.Globals;
using solsaFen.calsavikLoads;
using solsaFen;
using Newtonsoft.Json;
using Plugin.Settings;
using Plugin.Settings.Abstractions;
using solsaFen.Members;

namespace designIT_Mobile.ViewModels
{
    public class LocalProjectsViewModel : BaseViewModel
    {
        private string mNoFilesText;
        public ObservableRangeCollection<FileData> Items { get; set; }
        public LocalProjectsViewModel()
        {
            Items = new ObservableRangeCollection<FileData>();
        }
        public bool LoadItems()
        {
            try
            {
                ObservableRangeCollection<FileData> mList = new ObservableRangeCollection<FileData>();
                Items.Clear();
                calsavikCS_Job mJob;
                String strContents;
                bool mCurrentFileStillThere = false;

                var mCurrentLocation = Globals.GetProjectsFolder();
                foreach (var mFile in mCurrentLocation.GetFiles())
                {
                    try
                    {
                        FileStream oStream = mFile.OpenRead();
                        StreamReader oSReader = new StreamReader(oStream);
                        // Empty files are skipped without a message.
                        if (oStream.Length > 0)
                        {
                            strContents = oSReader.ReadToEnd();
                            // A file that cannot be read or deserialized lands in the catch below,
                            // which names it in a message box and moves on to the next file.
                            mJob = JsonConvert.DeserializeObject<calsavikCS_Job>(strContents, new calsavikCS_ResultsConverter(), new calsavikCS_WebConverter());
                            string strAddress = "";
                            if (!string.IsNullOrWhiteSpace(mJob.ProjectFor))
                                strAddress = "For " + mJob.ProjectFor + ", ";
                            else if (!string.IsNullOrWhiteSpace(mJob.FullProjectAddress()))
                                strAddress = "At " + mJob.FullProjectAddress() + ", ";

                            var mFileName = "";

                            mFileName = mFile.Name;
                            bool mAddFileToList = true;
                            // The open project is recognised when both its project name and its
                            // file name match the current job element, and it is left out of the
                            // list.
                            if (CurrentJobElement.CurrentJob != null && CurrentJobElement.CurrentJob.ProjectName == mJob.ProjectName && mFileName == CurrentJobElement.FileName)
                            {
                                mAddFileToList = false;
                                mCurrentFileStillThere = true;
                            }
                            if (mAddFileToList)
                            {
                                FileData mFData = new FileData(Path.Combine(mCurrentLocation.FullName, mFileName), mFileName, strContents);
                                mList.Add(mFData);
                            }
                        }

                        oSReader.Close();
                        oStream.Close();
                    }
                    catch
                    {
                        Globals.MessageBox("There was a problem reading file: " + mFile.Name, "");
                    }
                }
                Items.ReplaceRange(mList);

                // NoFilesText is set only when the list ends up empty. "further" is used when the
                // open project's file was found but left out.
                if (Items.Count == 0)
                {
                    if (mCurrentFileStillThere)
                        NoFilesText = "There are no further projects on this device";
                    else
                        NoFilesText = "There are no projects on this device";
                }
                return true;
            }
            catch (Exception ex)
            {
                Globals.HandleException(ex);
                return false;
            }

        }
        /// <summary>
        /// This label indicates whether there are any files on the device
        /// </summary>
        public string NoFilesText
        {
            get { return mNoFilesText; }
            set { SetProperty(ref mNoFilesText, value); }
        }
    }
}
