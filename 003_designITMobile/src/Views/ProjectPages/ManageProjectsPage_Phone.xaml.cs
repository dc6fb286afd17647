/*
 * Lets the user open, create or save a designIT project on a phone, in one of two modes fixed at
 * construction. The constructor stacks four blocks in a RelativeLayout, each placed below the one
 * before: a current-project section, a file-explorer button, a file-name entry with the Open/Save
 * button, and the device's project list. In open mode, a file chosen through the picker or the
 * list is kept in mFileData, and its name enables Open. Loading deserialises the file's JSON,
 * checks its country and installs it as the current job. Saving writes the current job as JSON to
 * the temporary folder and hands it to the platform file picker, and CheckChangeJob asks about
 * unsaved changes before a project is replaced.
 */
using System;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json.Linq;
using designIT_Mobile.Models;
using designIT_Mobile.CustomControls;
using designIT_Mobile.Services;
using solsaFen;
using solsaFen.Members;
using designIT_Mobile.Helpers;

namespace designIT_Mobile.Views.ProjectPages
{
    public class ManageProjectsPage_Phone : BaseContentPage
    {
        private Label mLblFileName;
        /// <summary>
        /// Answer from CheckChangeJob: Cancel stops the action, Save saves the current job first,
        /// and Discard goes on without saving; Discard is also returned when there is nothing
        /// unsaved to ask about.
        /// </summary>
        public enum eCloseJob
        {
            Cancel,
            Save,
            Discard
        }

        /// <summary>
        /// Page mode fixed by the constructor: open shows the picker button and a read-only name
        /// field, and save shows an editable name prefilled by GetFileName.
        /// </summary>
        public enum eManageContext
        {
            open,
            save
        }

        public EventHandler ProjectOpened;
        /// <summary>
        /// Raised by DoSaveProject only when the file picker returns saved file data;
        /// MBtnOpenSaveProject_Clicked listens to it to load a file once the save is done.
        /// </summary>
        public EventHandler ProjectSaved;

        StackLayout stckCurrent;
        StackLayout mstckAction;
        Label lblCurrent;
        calsavikButton btnNew;
        designIT_Mobile.CustomControls.calsavikEntry mTxtFileName;

        designIT_Mobile.CustomControls.calsavikButton mBtnOpenSaveProject;
        designIT_Mobile.CustomControls.calsavikButton mBtnPickAFile;
        /// <summary>
        /// Job parsed by DoLoadProject and held until FinaliseLoadProject makes it the current job;
        /// it is null after a country mismatch.
        /// </summary>
        calsavikCS_Job TheProject;
        eManageContext mManageContext;

        /// <summary>
        /// File chosen through the picker or the local list; DoLoadProject reads its JsonString,
        /// and FinaliseLoadProject reads its name and path.
        /// </summary>
        designIT_Mobile.Services.FileData mFileData;

        public ManageProjectsPage_Phone(eManageContext managecontext, designITNavigationPage.eBackButtonStyle backbuttonstyle) : base(backbuttonstyle)
        {

            mManageContext = managecontext;
            ShowLogo = true;
            ShowProject = true;
            Title = "Manage Projects";
            btnNew = new calsavikButton();
            btnNew.Text = "Create a new Project";
            btnNew.Clicked += new EventHandler(btnNewClicked);

            RelativeLayout rLayout = new RelativeLayout() { HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand };

            // Every block shares x = 0 and the parent's full width and leaves its height unset, so
            // only the y constraint differs between them.
            Constraint cXConstraint = Constraint.Constant(0);
            Constraint cYConstraint = Constraint.Constant(0);
            Constraint cWidthConstraint = Constraint.RelativeToParent((parent) =>
            {
                return parent.Width;
            });

            //'Current section
            stckCurrent = new StackLayout() { Padding = new Thickness(5), VerticalOptions = LayoutOptions.FillAndExpand };
            rLayout.Children.Add(stckCurrent,
                                 cXConstraint,
                                 cYConstraint,
                                 cWidthConstraint,
                                 null
                                );
            //'pick a file
            mBtnPickAFile = new calsavikButton();
            mBtnPickAFile.Margin = new Thickness(5);
            mBtnPickAFile.Text = "File explorer";
            mBtnPickAFile.HorizontalOptions = LayoutOptions.FillAndExpand;
            mBtnPickAFile.IsVisible = false;
            mBtnPickAFile.Clicked += new EventHandler(BtnPickAFile_Clicked);
            // The picker button takes the current section's height as its y; because the section
            // starts at y = 0, that height equals the section's bottom edge. Each Add keeps the
            // constraint object it was given, so reassigning cYConstraint affects only the blocks
            // added afterwards.
            cYConstraint = Constraint.RelativeToView(stckCurrent, (parent, sibling) =>
            {
                return sibling.Height;
            });
            rLayout.Children.Add(mBtnPickAFile,
                                 cXConstraint,
                                 cYConstraint,
                                 cWidthConstraint,
                                 null
                                );


            //'Actions section
            mstckAction = new StackLayout() { HeightRequest = 110, HorizontalOptions = LayoutOptions.FillAndExpand };
            mLblFileName = new calsavikLabel() { TextColor = Color.SlateGray };
            mstckAction.Children.Add(mLblFileName);

            mTxtFileName = new calsavikEntry() { HorizontalOptions = LayoutOptions.FillAndExpand, BackgroundColor = Color.LightGray };
            // The handler is attached before the save-mode name is set, so that assignment already
            // runs EnableActions.
            mTxtFileName.TextChanged += new EventHandler<TextChangedEventArgs>(MTxtFileName_TextChanged);
            mstckAction.Children.Add(mTxtFileName);

            Grid pGrid = new Grid() { HorizontalOptions = LayoutOptions.FillAndExpand };
            pGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Auto) });
            pGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
            pGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });

            mBtnOpenSaveProject = new calsavikButton();
            // In open mode the button stays disabled until a file name arrives from the picker or
            // the list, and the field cannot be typed into.
            if (managecontext == eManageContext.open)
            {
                mBtnOpenSaveProject.Text = "Open";
                mBtnOpenSaveProject.IsEnabled = false;
                mLblFileName.Text = "Selected file name to open:";
                mTxtFileName.IsEnabled = false;
            }
            else
            {
                mBtnOpenSaveProject.Text = "Save";
                mLblFileName.Text = "Save project to file name:";
                mTxtFileName.Text = GetFileName();
            }
            mBtnOpenSaveProject.Clicked += new EventHandler(MBtnOpenSaveProject_Clicked);

            // The button goes into the right-hand of the two equal columns, leaving the left one
            // empty.
            pGrid.Children.Add(mBtnOpenSaveProject, 1, 0);
            mstckAction.Children.Add(pGrid);

            // The action block starts at the picker button's bottom edge, and the project list
            // below starts at the action block's bottom edge.
            cYConstraint = Constraint.RelativeToView(mBtnPickAFile, (parent, sibling) =>
            {
                return sibling.Bounds.Bottom;
            });
            rLayout.Children.Add(mstckAction,
                                 cXConstraint,
                                 cYConstraint,
                                 cWidthConstraint,
                                 null
                                );

            //'Projects on this device
            LocalProjectsView localProjects = new LocalProjectsView();
            localProjects.ProjectSelected += LocalProjectsView_ProjectSelected;
            localProjects.RefreshProjectList();
            rLayout.Children.Add(localProjects, cXConstraint, Constraint.RelativeToView(mstckAction, (parent, sibling) => { return sibling.Bounds.Bottom; }), cWidthConstraint, null);
            // RebuildContent must come after stckCurrent, mBtnPickAFile and the entry are created,
            // because it fills or toggles them.
            RebuildContent();
            Content = rLayout;
        }

        /// <summary>
        /// Serialises the current job with JObject.FromObject, writes it to the temporary folder
        /// and passes it to the platform file picker. The result reports only whether the temporary
        /// write succeeded: a null from the picker still gives true, while an Android Cancel or an
        /// exception gives false.
        /// </summary>
        public async Task<bool> DoSaveProject(string FileName)
        {
            try
            {
                var jsonstr = JObject.FromObject(Globals.CurrentJobElement.CurrentJob).ToString();

                var SaveFileName = FileName;
                // The check runs on the lower-cased name: "Bridge" becomes "Bridge" plus
                // FILENAME_SUFFIX, while a name already ending in either suffix is kept as it is,
                // so a caller that added the suffix first does not get it twice.
                if (!(SaveFileName.ToLower().EndsWith(Constants.FILENAME_SUFFIX, StringComparison.CurrentCulture) | SaveFileName.ToLower().EndsWith(Constants.MAC_FILENAME_SUFFIX, StringComparison.CurrentCulture)))
                {
                    SaveFileName = SaveFileName + Constants.FILENAME_SUFFIX;
                }
                var targetdir = Globals.GetTemporaryFolder();
                var filpth = System.IO.Path.Combine(targetdir.FullName, SaveFileName);

                //Make sure the file does not already exist
                if (System.IO.File.Exists(filpth)) System.IO.File.Delete(filpth);

                //Save it to the tempdata folder
                var ok = await DoSave(filpth, jsonstr);

                //Get the user to save it somewhere
                if (ok)
                {
                    bool savelocal;
                    //Call the dependancy to export the file somewhere
                    var FilePicker = DependencyService.Get<IFilePicker>();
                    // Only Android offers a choice, and other platforms always go through
                    // SaveFile. Cancel returns false and leaves the temporary file in place.
                    if (Device.RuntimePlatform == Device.Android)
                    {
                        var action = await Xamarin.Forms.Application.Current.MainPage.DisplayActionSheet("Save destination", null, "Cancel", "On this device", "Export to a service");
                        if (action == "Cancel") return false;
                        if (action == "On this device") savelocal = true; else savelocal = false;
                    }
                    else savelocal = false;
                    FileData SavedFileData = null;
                    if (savelocal) SavedFileData = await FilePicker.SaveFileLocal(filpth);
                    else SavedFileData = await FilePicker.SaveFile(filpth);

                    //'Delete the temporary file if it was saved elsewhere
                    if (SavedFileData != null && System.IO.Path.Combine(SavedFileData.FileName, SavedFileData.FilePath) != filpth)
                    {
                        // When the picker returns null, the temporary file is kept.
                        System.IO.File.Delete(filpth);
                    }

                    //'Refresh the JSON for undo/redo and signify all saved
                    Globals.RefreshSavedJson();
                    // This is set from the argument rather than SaveFileName, so the stored name
                    // can lack the suffix that was added to the written file.
                    Globals.CurrentJobElement.FileName = FileName;
                    if (SavedFileData != null)
                    {
                        if (ProjectSaved != null) ProjectSaved(this, new EventArgs());
                    }
                    else if (Device.RuntimePlatform == Device.Android && !savelocal)
                    {
                        // On Android a null result after exporting to a service is reported as a
                        // finished export; on other platforms a null result raises nothing.
                        Globals.MessageBox("Export to a service has completed.", "");
                    }
                }
                return ok;

            }
            catch (Exception ex)
            {
                Globals.HandleException(ex);
                return false;
            }



        }

        /// <summary>
        /// Writes jsonstr to FullFileName and reports success; any exception goes to
        /// HandleException and gives false, which stops DoSaveProject before the picker is called.
        /// </summary>
        async Task<bool> DoSave(string FullFileName, string jsonstr)
        {
            //'https://stackoverflow.com/questions/42901056/write-a-text-file-with-iformsfile

            try
            {
                // File.OpenWrite does not truncate an existing file, which is why DoSaveProject
                // deletes any file at this path first; otherwise leftover bytes from a longer old
                // file would follow the new JSON.
                var fileStream = System.IO.File.OpenWrite(FullFileName);
                var streamWriter = new System.IO.StreamWriter(fileStream);
                await streamWriter.WriteAsync(jsonstr);
                // The writer is flushed and closed before the stream, so buffered text reaches the
                // file before the handle is released.
                streamWriter.Flush();
                fileStream.Flush();
                streamWriter.Close();
                fileStream.Close();

                return true;
            }
            catch (Exception ex)
            {
                Globals.HandleException(ex);
                return false;
            }

        }

        /// <summary>
        /// Called from the constructor, OnAppearing, btnNewClicked and CreateProjectClosed, so in
        /// open mode the current-project section is rebuilt from scratch each time to match
        /// Globals.CurrentJobElement. In save mode it only re-enables the Save button and restyles
        /// the name field.
        /// </summary>
        void RebuildContent()
        {
            if (mManageContext == eManageContext.open)
            {
                //'Current Section
                mBtnPickAFile.IsVisible = true;
                lblCurrent = new Label
                {
                    FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label))
                };
                // Clearing first keeps repeated calls from stacking duplicate labels; it also
                // detaches the single btnNew instance so that it can be added again below.
                stckCurrent.Children.Clear();
                if (Globals.CurrentJobElement.CurrentJob == null)
                {
                    lblCurrent.Text = "There is no project opened";
                    stckCurrent.Children.Add(lblCurrent);
                }
                else
                {
                    lblCurrent.Text = "Current project: " + Globals.CurrentJobElement.CurrentJob.ProjectName;
                    var stp = new StackLayout
                    {
                        Orientation = StackOrientation.Horizontal,
                        HorizontalOptions = LayoutOptions.FillAndExpand
                    };
                        
                    stp.Children.Add(new Label {
                        Text = "Touch the ",
                        FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label))
                    });
                    stp.Children.Add(new Image() { Source = "projects.png" });
                    stp.Children.Add(new Label
                    {
                        Text = " button above to open",
                        FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label))
                    });
                    stckCurrent.Children.Add(lblCurrent);
                    stckCurrent.Children.Add(stp);
                    stckCurrent.Children.Add(new Label() { Text = "Or", HorizontalOptions = LayoutOptions.FillAndExpand, HorizontalTextAlignment = TextAlignment.Center });
                }
                stckCurrent.Children.Add(btnNew);
                stckCurrent.Children.Add(new Label { Text = "Or, open an existing project", HorizontalOptions = LayoutOptions.FillAndExpand, HorizontalTextAlignment = TextAlignment.Center });
            }
            else
            {
                EnableActions(true);
            }
        }

        /// <summary>
        /// In save mode Save is enabled only for a non-blank name; in open mode any change enables
        /// Open, including the clearing after a rejected pick.
        /// </summary>
        void MTxtFileName_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (mManageContext == eManageContext.save)
            {
                EnableActions(!string.IsNullOrWhiteSpace(mTxtFileName.Text));
            }
            else
            {
                EnableActions(true);
            }
        }

        /// <summary>
        /// In save mode, true turns the label black and the entry white, while false only disables
        /// the button and leaves the colours as they are. In open mode the entry stays light gray
        /// and the label switches between black and slate gray.
        /// </summary>
        void EnableActions(bool toggle)
        {
            mBtnOpenSaveProject.IsEnabled = toggle;
            if (mManageContext == eManageContext.save)
            {
                
                if (toggle)
                {
                    mLblFileName.TextColor = Color.Black;
                    mTxtFileName.BackgroundColor = Color.White;
                }
            }
            else
            {
                mTxtFileName.BackgroundColor = Color.LightGray;
                if (toggle)
                {
                    mLblFileName.TextColor = Color.Black;
                }
                else
                {
                    mLblFileName.TextColor = Color.SlateGray;
                }


            }
        }

        /// <summary>
        /// Reopens the picker until the user cancels, which gives null, or picks a name ending in
        /// either project suffix (compared lower-cased). An accepted file has its bytes decoded as
        /// UTF-8 into JsonString and its name shown, which enables Open through TextChanged. A
        /// rejected file shows a message, clears the field and opens the picker again.
        /// </summary>
        async void BtnPickAFile_Clicked(object sender, EventArgs e)
        {
            var exitloop = false;
            do
            {
                var FilePicker = DependencyService.Get<IFilePicker>();
                mFileData = await FilePicker.PickFile();
                if (mFileData == null) exitloop = true;
                else if (mFileData.FileName.ToLower().EndsWith(Constants.FILENAME_SUFFIX, StringComparison.CurrentCulture) | mFileData.FileName.ToLower().EndsWith(Constants.MAC_FILENAME_SUFFIX, StringComparison.CurrentCulture))
                {
                    mFileData.JsonString = Encoding.UTF8.GetString(mFileData.DataArray);
                    mTxtFileName.Text = mFileData.FileName;
                    exitloop = true;
                }
                else
                {
                    Globals.MessageBox("This is not a valid designIT Project file!", "");
                    mTxtFileName.Text = "";
                }
            } while (!exitloop);
        }

        /// <summary>
        /// In open mode with no current job, the file is loaded at once and the stack is popped to
        /// root; otherwise CheckChangeJob decides whether to save first, load at once or stop. In
        /// save mode, the entered name gets the suffix if it is missing and is then saved.
        /// </summary>
        async void MBtnOpenSaveProject_Clicked(object sender, EventArgs e)
        {
            if (mManageContext == eManageContext.open)
            {
                if (Globals.CurrentJobElement.CurrentJob == null)
                {
                    //'There is no open file
                    OKToLoadProject();
                    await Application.Current.MainPage.Navigation.PopToRootAsync();
                }
                else
                {
                    //'Check for save with users decision
                    var ans = await CheckChangeJob();
                    //'This form needs to look like Manage Projects
                    ManageProjectsPage_Phone mp = new ManageProjectsPage_Phone(eManageContext.save, designITNavigationPage.eBackButtonStyle.Cancel);

                    mp.ProjectSaved += Mp_ProjectSaved;
                    if (ans == eCloseJob.Save)
                    {
                        //'If the file currently open is unnamed/not saved then pop up the save form
                        if (string.IsNullOrWhiteSpace(Globals.CurrentJobElement.FileName))
                        {
                            // An unnamed job needs a name, so the save page is shown and loading
                            // waits for its ProjectSaved.
                            await Application.Current.MainPage.Navigation.PushAsync(mp);
                        }
                        else
                        {
                            // A named job is saved through mp without showing it, and loading
                            // still happens only if mp raises ProjectSaved, which it does when the
                            // picker returned data.
                            await mp.DoSaveProject(Globals.CurrentJobElement.FileName);
                        }
                    }
                    else if (ans == eCloseJob.Discard)
                    {
                        // Discard loads at once and leaves this page on the stack.
                        OKToLoadProject();
                    }
                }
            }
            else
            {
                var SaveFileName = mTxtFileName.Text;
                // The suffix is added here so that the picker gets the full name; DoSaveProject's
                // own check then finds it and adds nothing.
                if (!(SaveFileName.ToLower().EndsWith(Constants.FILENAME_SUFFIX, StringComparison.CurrentCulture) | SaveFileName.ToLower().EndsWith(Constants.MAC_FILENAME_SUFFIX, StringComparison.CurrentCulture)))
                {
                    SaveFileName = SaveFileName + Constants.FILENAME_SUFFIX;
                }
                await DoSaveProject(SaveFileName);
            }
        }

        async void Mp_ProjectSaved(object sender, EventArgs e)
        {
            await Application.Current.MainPage.Navigation.PopAsync();
            OKToLoadProject();
        }

        /// <summary>
        /// Finalises only when DoLoadProject succeeded, so a country mismatch or parse failure
        /// leaves the current job unchanged.
        /// </summary>
        void OKToLoadProject()
        {
            if (DoLoadProject())
            {
                FinaliseLoadProject();
            }
        }
        /// <summary>
        /// Returns the name to prefill or save under: the job's file name if set, else its project
        /// name, else the first "Untitled Project N" plus suffix not already in the projects
        /// folder. For example, with "untitled project 1" plus the suffix already there, N = 1
        /// clashes in the case-insensitive compare and N = 2 is returned.
        /// </summary>
        string GetFileName()
        {
            var filename = Globals.CurrentJobElement.FileName;
            if (string.IsNullOrWhiteSpace(filename))
            {
                // Reading ProjectName needs CurrentJob to be non-null whenever FileName is blank.
                if (!string.IsNullOrWhiteSpace(Globals.CurrentJobElement.CurrentJob.ProjectName))
                {
                    filename = Globals.CurrentJobElement.CurrentJob.ProjectName;
                }
                else
                {
                    try
                    {
                        if (string.IsNullOrWhiteSpace(filename))
                        {
                            var dir = Globals.GetProjectsFolder();
                            var fileindex = 0;
                            var files_array = dir.GetFiles();
                            string newfilename;
                            bool startover;
                            do
                            {
                                fileindex += 1;
                                startover = false;
                                newfilename = "Untitled Project " + fileindex.ToString() + Constants.FILENAME_SUFFIX;

                                // Any match ends this scan and the loop tries the next index, so N
                                // climbs until no file in the folder matches.
                                foreach (System.IO.FileInfo usethefile in files_array)
                                {
                                    if (newfilename.ToUpper() == usethefile.Name.ToUpper())
                                    {
                                        startover = true;
                                        break;
                                    }
                                }

                            } while (startover);

                            filename = newfilename;                           
                        }
                    }
                    catch (Exception ex)
                    {
                        // If listing the folder fails, the exception is handled and the job's
                        // blank file name is returned.
                        Globals.HandleException(ex);
                    }
                }
            }
            return filename;
        }

        /// <summary>
        /// Installs the parsed job and records the picked file's name and path; this full name
        /// replaces the extension-less one DoLoadProject stored. RefreshSavedJson then treats the
        /// loaded job as saved.
        /// </summary>
        void FinaliseLoadProject()
        {
            Globals.CurrentJobElement.CurrentJob = TheProject;
            Globals.CurrentJobElement.FileName = mFileData.FileName;
            Globals.CurrentJobElement.FilePath = mFileData.FilePath;
            Globals.RefreshSavedJson();
        }

        /// <summary>
        /// Keeps the list's FileData for loading and shows its name, which enables Open through
        /// TextChanged.
        /// </summary>
        void LocalProjectsView_ProjectSelected(object sender, FileData e)
        {
            mFileData = e;
            mTxtFileName.Text = e.FileName;
        }

        void DoProjectOpened(object sender, EventArgs e)
        {
            RebuildContent();
            ReloadIcons();
        }

        /// <summary>
        /// Replaces the current job with a new one: Cancel stops, and Save must succeed first under
        /// GetFileName's name. Then the new job is created, the stack is popped to root and a
        /// ProjectPage is pushed in New mode.
        /// </summary>
        async void btnNewClicked(object sender, EventArgs e)
        {
            try
            {
                bool goahead = true;
                var ans = await CheckChangeJob();
                if (ans != eCloseJob.Cancel)
                {
                    if (ans == eCloseJob.Save) goahead = await DoSaveProject(GetFileName());
                    if (goahead)
                    {
                        var js = Globals.CurrentJobElement;
                        var job = await Globals.CreateNewProject();
                       js.CurrentJob=job;
                         
                        await Application.Current.MainPage.Navigation.PopToRootAsync();
                        var pp = new ProjectPage(Globals.CurrentJobElement.CurrentJob, ProjectPage.ProjectMode.New, designITNavigationPage.eBackButtonStyle.Back);
                        // When the new project's page closes, this page rebuilds its
                        // current-project section.
                        pp.ProjectClosed += CreateProjectClosed;
                        await Application.Current.MainPage.Navigation.PushAsync(pp);
                        RebuildContent();
                        ReloadIcons();
                    }
                }
            }
            catch (Exception ex)
            {
                Globals.HandleException(ex);
            }
        }


        /// <summary>
        /// Prompts only when there is a current job with unsaved changes; otherwise it returns
        /// Discard without asking. Any sheet result other than the two named buttons, including
        /// dismissing the sheet, counts as Cancel, and an exception counts as Discard.
        /// </summary>
        public async Task<eCloseJob> CheckChangeJob()
        {
            try
            {
                var ans = eCloseJob.Discard;
                if ((Globals.CurrentJobElement.CurrentJob != null) && (Globals.CurrentJobElement.Dirty()))
                {
                    var action = await Application.Current.MainPage.DisplayActionSheet("The current project has changed. Save?", null, null, "Yes, save", "No, discard", "Cancel");
                    switch (action)
                    {
                        case "Yes, save":
                            ans = eCloseJob.Save;
                            break;
                        case "No, discard":
                            ans = eCloseJob.Discard;
                            break;
                        default:
                            ans = eCloseJob.Cancel;
                            break;
                    }
                }
                return ans;
            }
            catch (Exception ex)
            {
                Globals.HandleException(ex);
                return eCloseJob.Discard;
            }
        }

        void CreateProjectClosed(object sender, EventArgs e)
        {
            RebuildContent();
        }

        /// <summary>
        /// Rebuilding on each appearance keeps the current-project text in step with changes made
        /// on pages pushed above this one.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                RebuildContent();
            }
            catch (Exception ex)
            {
                Globals.HandleException(ex);
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }


        /// <summary>
        /// Parses mFileData.JsonString as a job using the two custom converters and accepts it only
        /// if its ProjectCountry equals the current environment's country. On acceptance the
        /// environment settings are rebuilt from the job and the file name is stored without its
        /// extension. TheProject receives the result in both cases, and is null on rejection. A
        /// missing file, malformed JSON or any other exception is handled and gives false.
        /// </summary>
        bool DoLoadProject()
        {
            try
            {
                calsavikCS_Job finishedworking = null;
                var ok = true;


                var settings = new Newtonsoft.Json.JsonSerializerSettings();
                settings.Converters = new Newtonsoft.Json.JsonConverter[] { new solsaFen.calsavikCS_ResultsConverter(),
                                                                            new calsavikCS_WebConverter() };
                finishedworking = Newtonsoft.Json.JsonConvert.DeserializeObject<calsavikCS_Job>(mFileData.JsonString, settings);

                //'Check the JSON file is the same country as the current environment
                if (Globals.CURRENT_ENVIRONMENT_SETTINGS.CountryEnum != finishedworking.ProjectCountry)
                {
                    Globals.MessageBox("This project was saved with country=" + finishedworking.ProjectCountry + " and cannot be opened", "");
                    finishedworking = null;
                    ok = false;
                }
                else
                {
                    Globals.CURRENT_ENVIRONMENT_SETTINGS = new DITEnvironmentSettings(finishedworking);
                    Globals.CurrentJobElement.FileName = System.IO.Path.GetFileNameWithoutExtension(mFileData.FileName);
                }
                TheProject = finishedworking;
                return ok;
            }
            catch (Exception ex)
            {
                Globals.HandleException(ex);
                return false;
            }
        }

    }
}
