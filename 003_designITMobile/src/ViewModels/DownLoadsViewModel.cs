/*
 * Reports, for each literature PDF not bundled with the imagery library, whether a file of that
 * name is already in the downloads folder. AskListAnimations collects the names from every
 * literature group, subgroup and item, checks them against the folder's files and swaps the
 * resulting statuses into Items. If anything throws, it passes the exception to
 * Globals.HandleException and returns false.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using designIT_Mobile.Helpers;
using designIT_Mobile.Models;

namespace designIT_Mobile.ViewModels
{
    public class DownLoadsViewModel:ObservableObject
    {
        public ObservableRangeCollection<DownLoadFileStatus> Items { get; set; }
        public DownLoadsViewModel()
        {
            Items = new ObservableRangeCollection<DownLoadFileStatus>();
        }

        public async Task<bool> AskListAnimations()
        {
            try
            {
                ObservableRangeCollection<DownLoadFileStatus> mList = new ObservableRangeCollection<DownLoadFileStatus>( await this.ListContent()) ;
                Items.ReplaceRange(mList);
                return true;
            }
            catch (Exception ex)
            {
                Globals.HandleException(ex);
                return false;
            }
        }
        async Task<List<DownLoadFileStatus>> ListContent()
        {
            List<DownLoadFileStatus> mList = new List<DownLoadFileStatus>();
            var mCurrentLocation = Globals.GetDownloadsFolder();

            List<string> mFileNameList = GetFileNamesList();
            bool mExists = false;
            foreach (string strFileName in mFileNameList)
            {
                // The folder is listed again for each name. Names are compared ignoring case, and
                // break keeps mExists true once a match is found.
                foreach (System.IO.FileInfo mFile in mCurrentLocation.GetFiles())
                {
                    mExists = false;
                    if (mFile.Name.ToUpper() == strFileName.ToUpper())
                    {
                        mExists = true;
                        break;
                    }
                }

                mList.Add(new DownLoadFileStatus(strFileName, mExists));
            }
            return mList;
        }
        bool ClearAnimations()
        {
            try
            {
                System.IO.DirectoryInfo mCurrentLocation = Globals.GetDownloadsFolder();
                // DirectoryInfo.Delete without arguments removes only an empty directory and
                // otherwise throws, which lands in the catch and returns false.
                mCurrentLocation.Delete();
                return true;
            }
            catch (Exception ex)
            {
                Globals.HandleException(ex);
                return false;
            }
        }
        List<string> GetFileNamesList()
        {
            List<string> mList = new List<string>();
            foreach (LiteratureItemGroup mLiteratureItemGroup in LiteratureItemGroup.AllGroups())
            {
                foreach (LiteratureItemSubGroup mLiteratureItemSubGroup in mLiteratureItemGroup)
                {
                    foreach (LiteratureItem mLiteratureItem in mLiteratureItemSubGroup.Items)
                    {
                        // Only PDFs that the imagery library reports as absent are listed. A name
                        // repeated across items is added each time.
                        if (!CALSAVIKImagery.CALSAVIKImagery.ImageExists(mLiteratureItem.PDF))
                            mList.Add(mLiteratureItem.PDF);
                    }

                }
            }
            return mList;
        }
    }
}
