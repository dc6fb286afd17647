/*
 * Shows and edits the job held in Globals.CurrentJobElement, which the constructor sets to the
 * given project. A button group swaps the project details and defaults, specifier, members or
 * design-certificate view into a left scroll view. On phones that is the only column, with four
 * tabs. On other devices the group offers only project and specifier, and the members view stays
 * in a right-hand column. Save and close go through ManageProjectsPage_Phone, which shows its own
 * page when the job has no file name yet and otherwise saves straight to that name. Email writes
 * JSON or a PDF to the downloads folder and then opens the mail composer.
 */
using designIT_Mobile.CustomControls;
using designIT_Mobile.Models;
using designIT_Mobile.Services;
using Newtonsoft.Json.Linq;
using Plugin.Messaging;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

using solsaFen.Members;

namespace designIT_Mobile.Views.ProjectPages {
    public class ProjectPage : BaseContentPage {
        private ButtonGroup mbtngrp;

        private ProjectDetailsView mProjectDetailsView;

        private ProjectDefaultsView mProjectDefaultsView;

        private ProjectMembersView mProjectMembersView;

        private DesignCertificateView mDesignCertView;

        private ContentView ProjectDetailsAndDefaults;

        private SpecifierView mSpecifierView;

        public enum ProjectMode {
            Open,
            New
        }


        private Grid mGrid;

        private StackLayout stckProject;

        private Button mbtnSaveProject;

        private Button mbtnEmailProject;

        private Button mbtnCloseProject;

        /// <summary>
        /// Created at field initialisation so the constructor can set its content in either layout
        /// branch; Btngrp_PropertyChanged later replaces that content with the selected view.
        /// </summary>
        private ScrollView scrlLeft = new ScrollView();
        private ScrollView scrlRight = new ScrollView();

        /// <summary>
        /// Chosen once in the constructor; OnAppearing uses it to lock the defaults view and set
        /// the title for an opened project.
        /// </summary>
        private ProjectMode mMode;

        /// <summary>
        /// Last width given by OnSizeAllocated, passed to PrintCert when the certificate tab is
        /// selected.
        /// </summary>
        private int mWidth;

        /// <summary>
        /// Raised with the save page as sender after a save succeeds.
        /// </summary>
        public event EventHandler DoRefreshFileList;
        /// <summary>
        /// Raised by CloseProject after navigation has returned to the root page.
        /// </summary>
        public event EventHandler ProjectClosed;

        public ProjectPage(calsavikCS_Job inProject, ProjectMode inMode, designITNavigationPage.eBackButtonStyle backbuttonstyle) : base(backbuttonstyle) {
            try {
                ShowMenu = true;
                ShowLogo = true;
                // Set before any child view is built, because this page's handlers read the job
                // back from Globals rather than from inProject.
                Globals.CurrentJobElement.CurrentJob = inProject;
                mMode = inMode;

                mProjectDetailsView = new ProjectDetailsView(inProject, this);

                mProjectDefaultsView = new ProjectDefaultsView(Globals.CURRENT_ENVIRONMENT_SETTINGS);
                // Editing defaults copies the global environment defaults into the current job.
                mProjectDefaultsView.SettingsChanged += MProjectDefaultsView_SettingsChanged;

                mSpecifierView = new SpecifierView(inProject);

                mProjectMembersView = new ProjectMembersView(inProject);

                mDesignCertView = new DesignCertificateView();

                ProjectDetailsAndDefaults = new ContentView();
                stckProject = new StackLayout { HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand, Orientation = StackOrientation.Vertical, Padding = new Thickness(5) };
                stckProject.Children.Add(mProjectDetailsView);
                stckProject.Children.Add(mProjectDefaultsView);
                mGrid = new Grid { HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand };

                mbtngrp = new ButtonGroup { HorizontalOptions = LayoutOptions.FillAndExpand };
                Globals.SetButtonGroupProperties(mbtngrp, 40);
                mbtngrp.PropertyChanged += Btngrp_PropertyChanged;

                // Three equal star columns, one per button, for save, email and close in that
                // order.
                Grid btnctn = new Grid {HorizontalOptions = LayoutOptions.FillAndExpand,HeightRequest=50, Padding = new Thickness(5)};
                btnctn.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                btnctn.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                btnctn.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                btnctn.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });


                mbtnSaveProject = new Button {
                    Style = Application.Current.Resources["calsavikButton"] as Style,
                    HeightRequest = 50
                };
                // A blank file name means the job has never been saved, so the button offers Save
                // As; Mp_ProjectSaved switches the label back after the first save.
                if (string.IsNullOrWhiteSpace(Globals.CurrentJobElement.FileName)){
                    mbtnSaveProject.Text = $" {Constants.SaveAs_Project} ";
                } else {
                    mbtnSaveProject.Text = $" {Constants.Save_Project} ";
                }
                mbtnSaveProject.Clicked += MbtnSaveProject_Clicked;

                mbtnEmailProject = new Button { Text = "Email", Style = Application.Current.Resources["calsavikButton"] as Style, HeightRequest = 50 };
                mbtnEmailProject.Clicked += MbtnEmailProject_Clicked;

                mbtnCloseProject = new Button { Text = Constants.Close_Project, Style = Application.Current.Resources["calsavikButton"] as Style, HeightRequest = 50 };
                mbtnCloseProject.Clicked += MbtnCloseProject_Clicked;

                btnctn.Children.Add(mbtnSaveProject, 0, 0);
                btnctn.Children.Add(mbtnEmailProject, 1, 0);
                btnctn.Children.Add(mbtnCloseProject, 2, 0);

                // Phone layout: one auto-width column, with rows for the button group (80), the
                // swapped content (star) and the action buttons (50).
                if (Device.Idiom == TargetIdiom.Phone) {
                    mGrid.ColumnDefinitions.Add(new ColumnDefinition {Width=new GridLength(1, GridUnitType.Auto)});
                    mGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(80) });
                    mGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                    mGrid.RowDefinitions.Add(new RowDefinition { Height= new GridLength(50) });
                    scrlLeft.Content = stckProject;
                    mbtngrp.RowsColumns = 2;
                    mbtngrp.Items = new List<string> { Constants.Project, Constants.Specifier,Constants.Members,Constants.View_Certificate };
                    mbtngrp.SelectedIndex = 0;
                    
                    mGrid.Children.Add(mbtngrp, 0, 0);
                    mGrid.Children.Add(scrlLeft, 0, 1);
                    mGrid.Children.Add(btnctn,0,2);

                } else {
                    mGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                    mGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                    mGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
                    mGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                    mGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
                    // No members or certificate tab here, because the members view is placed
                    // permanently in the right column below.
                    mbtngrp.Items = new List<string> { Constants.Project,Constants.Specifier };
                    scrlLeft.Content = stckProject;
                    Label mbl = new Label { Text = "Member list", HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand, HorizontalTextAlignment = TextAlignment.Center, VerticalTextAlignment = TextAlignment.Center, Style = Application.Current.Resources["CHHLabel2"] as Style };


                    mGrid.Children.Add(mbtngrp, 0, 0);
                    mGrid.Children.Add(mbl, 1, 0);
                    mGrid.Children.Add(scrlLeft, 0, 1);
                    mGrid.Children.Add(mProjectMembersView, 1, 1);
                    // The action buttons sit only under the members column on the right.
                    mGrid.Children.Add(btnctn, 1,2);
                }
                // Applies to both layouts, so the project details and defaults view is the first
                // one shown.
                mbtngrp.SelectedIndex = 0;
                Content = mGrid;
            } catch (Exception ex) {
                Globals.HandleException(ex);
            }

        }

        /// <summary>
        /// Only snow class, wind class and region are copied; the job keeps its other values.
        /// </summary>
        private void MProjectDefaultsView_SettingsChanged(object sender, EventArgs e) {
            Globals.CurrentJobElement.CurrentJob.ProjectSnowClass = Globals.CURRENT_ENVIRONMENT_SETTINGS.DefaultSnowClass;
            Globals.CurrentJobElement.CurrentJob.ProjectWindClass = Globals.CURRENT_ENVIRONMENT_SETTINGS.DefaultWindClass;
            Globals.CurrentJobElement.CurrentJob.ProjectRegion = Globals.CURRENT_ENVIRONMENT_SETTINGS.DefaultRegion;
        }

        private async void MbtnEmailProject_Clicked(object sender, EventArgs e) {
            // The user must save before emailing, so the attachment is written only from a job
            // with no unsaved changes.
            if (Globals.CurrentJobElement.Dirty()) {
                Globals.MessageBox("Please save the project first", "Email");
            } else {
                string ans = await Application.Current.MainPage.DisplayActionSheet("What would you like to email?", "Cancel", null, Constants.The_Project_File, Constants.The_Design_Certificate);
                DirectoryInfo downloadfolder = Globals.GetDownloadsFolder();
                // The output goes into the downloads folder under the job's saved file name, so
                // each email overwrites the previous output for that job.
                string pth = Path.Combine(downloadfolder.FullName, Globals.CurrentJobElement.FileName);
                if (ans != "Cancel") {
                    if (ans == Constants.The_Project_File) {
                        // FileMode.Create truncates any existing file, and the job is serialised
                        // whole through JObject.FromObject.
                        using (FileStream fs = new FileStream(pth, FileMode.Create)) {
                            using (StreamWriter sw = new StreamWriter(fs)) {
                                var project = JObject.FromObject(Globals.CurrentJobElement.CurrentJob);
                                await sw.WriteAsync(project.ToString());
                                // The writer and stream are closed before EmailProjectOutput
                                // checks File.Exists and attaches the file, so the whole text is
                                // on disk; the return still leaves both using blocks.
                                sw.Close();
                                fs.Close();
                                EmailProjectOutput(pth, false);
                                return;
                            }
                        }
                    }
                    if (ans == Constants.The_Design_Certificate) {
                        // Same name and folder with a pdf extension, for example Barn.xyz becomes
                        // Barn.pdf.
                        pth = Path.ChangeExtension(pth, "pdf");
                        var dc = Globals.CurrentJobElement.CurrentJob.DesignCertificate(true);

                        // The HTML layout width comes from the page's current Width truncated to
                        // int, not from mWidth.
                        string html = Globals.CreateHtmlFromReportElements(dc, (int)Width);
                        IhtmlToPdfService htmltopdf = DependencyService.Get<IhtmlToPdfService>();
                        htmltopdf.htmlToPdf(html, pth);
                        // Removing before adding keeps one subscription even when the button is
                        // pressed several times.
                        htmltopdf.PDFComplete -= Htmltopdf_PDFComplete;
                        htmltopdf.PDFComplete += Htmltopdf_PDFComplete;
                    }
                }
            }
        }

        /// <summary>
        /// Unsubscribes itself so each conversion sends one email; e is the path of the finished
        /// PDF.
        /// </summary>
        private void Htmltopdf_PDFComplete(object sender, string e) {
            DependencyService.Get<IhtmlToPdfService>().PDFComplete -= Htmltopdf_PDFComplete;
            EmailProjectOutput(e, true);
        }

        /// <summary>
        /// Returns false only when an exception is handled; if the file is missing no email is
        /// built, but it still returns true.
        /// </summary>
        public bool EmailProjectOutput(string filepath, bool isPdf) {
            try {
                if (File.Exists(filepath)) {
                    var b = new EmailMessageBuilder();
                    if (!isPdf) {
                        b.WithAttachment(filepath, "Project");
                        b.Subject("designIT Project File");
                        b.Body("Please find a designIT project file attached. This file can be opened using the designIT for Houses software");
                    } else {
                        // Both kinds of output use the attachment name "Project" and differ only
                        // in subject and body.
                        b.WithAttachment(filepath, "Project");
                        b.Subject("designIT Design Certificate PDF");
                        b.Body("Please find a designIT Design Certificate PDF attached.");
                    }
                    CrossMessaging.Current.EmailMessenger.SendEmail(b.Build());
                }
                return true;
            } catch (Exception ex) {
                Globals.HandleException(ex);
                return false;
            }
        }


        private void MbtnDesignCertificate_Clicked(object sender, EventArgs e) {
            Navigation.PushAsync(new DesignCertificatePage(designITNavigationPage.eBackButtonStyle.Back));
        }

        /// <summary>
        /// Only the width is kept, truncated to int; height is not stored.
        /// </summary>
        protected override void OnSizeAllocated(double width, double height) {
            base.OnSizeAllocated(width, height);
            mWidth = (int)width;
        }
        /// <summary>
        /// Runs every time the page reappears, so members changed on pushed pages are reloaded and
        /// the default combos are refilled.
        /// </summary>
        protected override void OnAppearing() {
            base.OnAppearing();
            if (mProjectMembersView != null) {
                mProjectMembersView.RefreshList();
            }
            mProjectDefaultsView.LoadCombos();
            // Defaults stay editable for a new project and are locked for an opened one.
            mProjectDefaultsView.SetEnabled(mMode != ProjectMode.Open);
            if (mMode == ProjectMode.Open) {
                Title = "Project: " + Globals.CurrentJobElement.CurrentJob.ProjectName;
            } else {
                Title = "New project";
            }
        }

        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null) {
            base.OnPropertyChanged(propertyName);
        }

        /// <summary>
        /// CheckChangeJob asks what to do with the current job; any answer other than Save or
        /// Discard leaves the project open.
        /// </summary>
        private async void MbtnCloseProject_Clicked(object sender, EventArgs e) {
            ManageProjectsPage_Phone mp = new ManageProjectsPage_Phone(ManageProjectsPage_Phone.eManageContext.save, designITNavigationPage.eBackButtonStyle.Cancel);
            ManageProjectsPage_Phone.eCloseJob ans = await mp.CheckChangeJob();
            switch (ans) {
                case ManageProjectsPage_Phone.eCloseJob.Save:
                    // Closing waits for the save to finish through ProjectSaved, so an unnamed job
                    // is closed only after the user completes the save page.
                    mp.ProjectSaved += ProjectSaved;
                    if (string.IsNullOrWhiteSpace(Globals.CurrentJobElement.FileName)){
                        await Navigation.PushAsync(mp);
                    } else {
                        await mp.DoSaveProject(Globals.CurrentJobElement.FileName);
                    }
                    break;
                case ManageProjectsPage_Phone.eCloseJob.Discard:
                    CloseProject();
                    break;
            }
        }

        private void ProjectSaved(object sender, EventArgs e) {
            CloseProject();
        }

        /// <summary>
        /// The global job is replaced before navigating home, so pages shown afterwards no longer
        /// see the closed project.
        /// </summary>
        private async void CloseProject() {
            Globals.CreateNewJobElement();
            await Application.Current.MainPage.Navigation.PopToRootAsync();
            // Invoke is called without a null check, so at least one ProjectClosed subscriber is
            // needed here.
            ProjectClosed.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// An unnamed job opens the save page for the user to choose a name; a named job is saved
        /// straight to its current file.
        /// </summary>
        private async void MbtnSaveProject_Clicked(object sender, EventArgs e) {
            ManageProjectsPage_Phone mp = new ManageProjectsPage_Phone(ManageProjectsPage_Phone.eManageContext.save, designITNavigationPage.eBackButtonStyle.Cancel);
            mp.ProjectSaved += Mp_ProjectSaved;
            if (string.IsNullOrWhiteSpace(Globals.CurrentJobElement.FileName)){
                await Application.Current.MainPage.Navigation.PushAsync(mp);
            } else {
                await mp.DoSaveProject(Globals.CurrentJobElement.FileName);
                mp = null;
            }
        }

        /// <summary>
        /// The job now has a file name, so the label returns to Save; the file list refresh and the
        /// message follow, then the top page of the main navigation stack is popped.
        /// </summary>
        private void Mp_ProjectSaved(object sender, EventArgs e) {
            mbtnSaveProject.Text = $" {Constants.Save_Project} ";
            DoRefreshFileList?.Invoke(sender, new EventArgs());
            Globals.MessageBox("Project saved.", "");
            Application.Current.MainPage.Navigation.PopAsync();
        }

        private void Btngrp_PropertyChanged(object sender, PropertyChangedEventArgs e) {
            // Views are matched by testing whether the selected button's text contains each
            // constant, and the first match wins; the tests run in the order project, members,
            // specifier, certificate.
            if (e.PropertyName == "SelectedIndex" && e.PropertyName == "SelectedIndex") {
                if (mbtngrp.Buttons[mbtngrp.SelectedIndex].Text.Contains(Constants.Project)){
                    scrlLeft.Content = stckProject;
                } else  if (mbtngrp.Buttons[mbtngrp.SelectedIndex].Text.Contains(Constants.Members)){
                    scrlLeft.Content = mProjectMembersView;
                } else if (mbtngrp.Buttons[mbtngrp.SelectedIndex].Text.Contains(Constants.Specifier)) {
                    scrlLeft.Content = mSpecifierView;
                } else if(mbtngrp.Buttons[mbtngrp.SelectedIndex].Text.Contains(Constants.View_Certificate)){
                    scrlLeft.Content = mDesignCertView;
                    // The certificate is produced again on every selection, at the width last
                    // recorded by OnSizeAllocated.
                    mDesignCertView.PrintCert(mWidth);
                }
            }
        }

    }
}
