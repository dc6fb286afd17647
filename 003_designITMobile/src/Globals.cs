/*
 * Holds the state and helpers the whole app reaches directly: the environment settings, from which
 * the screen definitions and the tablet's framing menus are built on first use and cached; the
 * current job element and its saved snapshot; and alerts shown over the main page. Assigning
 * CURRENT_ENVIRONMENT_SETTINGS drops both caches, so the next read of AllScreens or
 * designITMenuPages rebuilds them for the new country. Folders sit under a home setting or the
 * user profile and are created on demand. Documents come from embedded bytes written to the
 * temporary folder, or else from the downloads URL, which PopulateLiterature and LordeZoAvailable
 * also use. DITScreens wraps the screen data loaded for one country and device.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using System.Xml.Linq;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;
using designIT_Mobile.CustomControls;
using designIT_Mobile.Helpers;
using designIT_Mobile.Models;
using designIT_Mobile.Views;
using designIT_Mobile.Views.MenuPages;
using galriTia;
using solsaFen;
using solsaFen.Members;
using solsaFen.Parameters;

namespace designIT_Mobile
{
    /// <summary>
    /// What the whole app shares: the current project and its analysis, the screens, the prompts,
    /// the app's folders, strings and images.
    /// </summary>
    public static class Globals
    {
        // Where the app keeps its files, and the downloads server; a setting points both at this machine.
        private const string HOME_SETTING = "DESIGNIT_HOME";
        private const string DOWNLOADS_SETTING = "DESIGNIT_DOWNLOADS_URL";
        private const string DEFAULT_DOWNLOADS_URL = "http://127.0.0.1:8765/";

        /// <summary>
        /// Backing field for CURRENT_ENVIRONMENT_SETTINGS; it stays null until the first read,
        /// which fills it with new default settings.
        /// </summary>
        private static DITEnvironmentSettings mEnvironmentSettings;
        /// <summary>
        /// Cached screen definitions; null means AllScreens rebuilds them on its next read, as
        /// happens after the environment is replaced.
        /// </summary>
        private static DITScreens mAllScreens;
        /// <summary>
        /// Cached menu pages, cleared together with mAllScreens because they are built from its
        /// menu data.
        /// </summary>
        private static List<Page> mMenuPages;

        /// <summary>
        /// Starts as an empty element; CreateNewJobElement replaces it, while RefreshSavedJson and
        /// AddMemberToProject work on its CurrentJob.
        /// </summary>
        public static JobElement CurrentJobElement { get; set; } = new JobElement();

        public static calsavikCS_SpecialOptions CHHOptions { get; set; }

        public static bool ADVERT_READY_FOR_DISPLAY { get; set; }

        public static List<LiteratureItemGroup> LITERATUREITEMGROUPS { get; set; }

        /// <summary>
        /// The environment (country, region, wind, snow, glulam) of new projects, from the saved settings.
        /// </summary>
        public static DITEnvironmentSettings CURRENT_ENVIRONMENT_SETTINGS
        {
            // Never returns null: an empty backing field, including one set to null, is replaced
            // by new default settings on read.
            get { return mEnvironmentSettings ?? (mEnvironmentSettings = new DITEnvironmentSettings()); }
            set
            {
                mEnvironmentSettings = value;
                // Screens and menus depend on the country, so both caches are dropped here and
                // rebuilt lazily from the new settings; without this a change of country would
                // keep showing the old country's screens.
                mAllScreens = null;
                mMenuPages = null;
            }
        }

        public static calsavikEnumCountry COUNTRY
        {
            get { return CURRENT_ENVIRONMENT_SETTINGS.CountryEnum; }
        }

        /// <summary>
        /// The screen definitions of the country, for this device.
        /// </summary>
        public static DITScreens AllScreens
        {
            // The device idiom picks the phone or tablet definitions; that choice stays in the
            // cache until the environment is assigned again.
            get { return mAllScreens ?? (mAllScreens = new DITScreens(COUNTRY, Device.Idiom == TargetIdiom.Phone ? eTargetDevice.phone : eTargetDevice.tablet)); }
        }

        /// <summary>
        /// The tablet's floor, wall and roof framing menus, built from the screens' menu data.
        /// </summary>
        public static List<Page> designITMenuPages
        {
            get
            {
                // Built once per environment: each top-level menu entry becomes one
                // ScreenMenuPage, titled with that entry's text.
                if (mMenuPages == null)
                {
                    mMenuPages = new List<Page>();
                    foreach (calsavikSCRColl_Menu framing in AllScreens.MenuData.SubMenu)
                    {
                        List<DITMenuGroup> groups = new List<DITMenuGroup>();
                        foreach (calsavikSCRColl_Menu menu in framing.SubMenu)
                        {
                            // Each second-level menu becomes a group holding a single sub-group,
                            // and both use the menu text as id and title, so that menu's items are
                            // listed once under that heading.
                            DITMenuGroup group = new DITMenuGroup(menu.MenuText, menu.MenuText);
                            DITMenuSubGroup sub = new DITMenuSubGroup { GroupId = menu.MenuText, SubGroupId = menu.MenuText, SubGrouptext = menu.MenuText };
                            foreach (calsavikSCR_MenuItem item in menu.MenuItems)
                            {
                                // The caption becomes the shown text, and the screen id travels
                                // with the item as its Screen.
                                sub.Items.Add(new DITMenuItem { Text = item.Caption, Screen = item.ScreenID });
                            }
                            group.Add(sub);
                            groups.Add(group);
                        }
                        mMenuPages.Add(new ScreenMenuPage(groups) { Title = framing.MenuText });
                    }
                }
                return mMenuPages;
            }
        }

        #region Prompts

        /// <summary>
        /// Shows only the exception's Message in an alert titled with the app name; nothing is
        /// logged or rethrown, and the caller does not wait for the alert to close.
        /// </summary>
        public static void HandleException(Exception ex)
        {
            string message = ex.Message;
            MessageBox(message, "designIT");
        }

        public static void MessageBox(string Message, string Title)
        {
            // The null-conditional calls make this do nothing when there is no application or main
            // page yet; the returned task is discarded, so the caller goes on at once.
            Application.Current?.MainPage?.DisplayAlert(Title, Message, "OK");
        }

        public static Task<bool> AreYouSure()
        {
            // Unlike MessageBox, this needs a main page to exist; the task completes true for Yes
            // and false for No.
            return Application.Current.MainPage.DisplayAlert("designIT", "Are you sure?", "Yes", "No");
        }

        /// <summary>
        /// Tells the user the member is in the project; true when they want to go to the project.
        /// </summary>
        public static Task<bool> AddToProjectMessage(bool NewProject, string ReturnTo)
        {
            string message = NewProject ? "A new project was started and the member added to it." : "The member was added to the project.";
            // True for "Go to project" and false for the other button, whose caption names
            // ReturnTo; for example, "calculator" gives "Back to calculator".
            return Application.Current.MainPage.DisplayAlert("Project", message, "Go to project", "Back to " + ReturnTo);
        }

        public static void ShowLicence()
        {
            // Pushed modally with OnResume set, so Accept on that page only pops back to where the
            // user was; the push is not awaited.
            Application.Current.MainPage.Navigation.PushModalAsync(new LicencePage(true) { OnResume = true });
        }

        #endregion

        #region Projects

        /// <summary>
        /// A new project in the current environment, with the saved specifier details.
        /// </summary>
        public static Task<calsavikCS_Job> CreateNewProject()
        {
            // The settings are read once, so every default below comes from the same environment
            // object.
            DITEnvironmentSettings env = CURRENT_ENVIRONMENT_SETTINGS;
            // Before the first settings are made the project takes the country's first region and its default wind, and no snow.
            calsavikCS_Region region = env.DefaultRegion ?? calsavikColl_Lists.GetRegions(env.CountryEnum)[0];
            calsavikCS_WindClass wind = env.DefaultWindClass ?? calsavikColl_Lists.GetWindClasses(env.CountryEnum, region).GetDefaultWindClass(env.CountryEnum, region);
            calsavikCS_Job job = new calsavikCS_Job(env.CountryEnum, region, wind, env.DefaultSnowClass ?? new calsavikCS_SnowLoad(env.CountryEnum, "-", 0), calsavikEnumSystem.designIT);
            job.ProjectCountry = env.CountryEnum;
            // The saved specifier and project settings, once the first settings are made.
            if (!DITEnvironmentSettings.NeedGetDefaultSettings()) DITSettings.LoadProjectAndSpecifierSettings(job);
            // These two glulam values are assigned after the saved settings are loaded, so the
            // environment's defaults replace anything LoadProjectAndSpecifierSettings put in these
            // fields.
            job.GLTAAServiceabilityCriteria = env.DefaultGLTAAServiceabilityCriteria;
            job.GLTAAServiceClass = env.DefaultGLTAAServiceClass;
            // Everything above runs synchronously; the returned task is already complete.
            return Task.FromResult(job);
        }

        /// <summary>
        /// No project open: a new element with an analysis of the current environment.
        /// </summary>
        public static void CreateNewJobElement()
        {
            // The previous element is replaced without looking at SavedJson, so any unsaved
            // changes in it are dropped; the analysis is then reset to the current environment.
            CurrentJobElement = new JobElement();
            CURRENT_ENVIRONMENT_SETTINGS.ResetAnalysis();
        }

        /// <summary>
        /// The project as saved, to tell later whether it has changed.
        /// </summary>
        public static void RefreshSavedJson()
        {
            // Serialises the whole current job with Newtonsoft's default settings; comparing a
            // later serialisation with this string shows whether anything has changed since.
            CurrentJobElement.SavedJson = JObject.FromObject(CurrentJobElement.CurrentJob).ToString();
        }

        public static Task<bool> AddMemberToProject(calsavikCS_MemberBase Member)
        {
            // A null member, or no open project, gives false without changing anything; otherwise
            // the job's own AddMember result is passed back in a completed task.
            if (Member == null || CurrentJobElement.CurrentJob == null)
                return Task.FromResult(false);
            return Task.FromResult(CurrentJobElement.CurrentJob.AddMember(Member));
        }

        #endregion

        #region Text, images and documents

        /// <summary>
        /// A new ResourceManager is made on every call, reading the StringsForAll table of the
        /// assembly that holds calsavikColl_AllScreenData; a key missing there yields null, and
        /// only then is CALSAVIKExternal asked.
        /// </summary>
        public static string GetStringForAll(string Key)
        {
            // The screens' strings, else the library's (the snow notes, the download questions).
            return new System.Resources.ResourceManager("pelveNo.Resources.StringsForAll", typeof(calsavikColl_AllScreenData).Assembly).GetString(Key) ?? CALSAVIKExternal.GetString(Key);
        }

        /// <summary>
        /// Text with &lt;b&gt;, &lt;sup&gt; and &lt;sub&gt; marks as formatted spans.
        /// </summary>
        public static FormattedString GetFormattedString(string Text)
        {
            FormattedString formatted = new FormattedString();
            // The style carried from part to part: a tag changes it for every following text part
            // until its closing tag.
            FontAttributes attributes = FontAttributes.None;
            double size = Device.GetNamedSize(NamedSize.Default, typeof(Label));
            // Splitting on a capturing group keeps the tags as parts of their own; for example,
            // "m<sup>2</sup> area" gives "m", "<sup>", "2", "</sup>" and " area", and the switch
            // treats tag parts as style changes and all other parts as text.
            foreach (string part in System.Text.RegularExpressions.Regex.Split(Text, "(</?(?:b|sup|sub)>)"))
            {
                switch (part)
                {
                    case "<b>": attributes = FontAttributes.Bold; break;
                    case "</b>": attributes = FontAttributes.None; break;
                    case "<sup>":
                    // Superscript and subscript are both shown only as smaller text at the same
                    // baseline; nothing sets a vertical offset.
                    case "<sub>": size = Device.GetNamedSize(NamedSize.Micro, typeof(Label)); break;
                    case "</sup>":
                    case "</sub>": size = Device.GetNamedSize(NamedSize.Default, typeof(Label)); break;
                    default:
                        // Split yields empty strings where a tag starts or ends the text or two
                        // tags touch, and these are skipped so that no empty spans are added.
                        if (part != "")
                            formatted.Spans.Add(new Span { Text = part, FontAttributes = attributes, FontSize = size });
                        break;
                }
            }
            return formatted;
        }

        public static Image GetImage(string ImageName)
        {
            // The resource id is got from the image name and the current country number, then
            // loaded from this assembly's embedded resources.
            return new Image { Source = ImageSource.FromResource(CALSAVIKImagery.CALSAVIKImagery.GetResourceId(ImageName, CURRENT_ENVIRONMENT_SETTINGS.CountryNumber), typeof(Globals).Assembly) };
        }

        /// <summary>
        /// Where a document can be read: the copy the app carries, written to the temporary folder, else the downloads server's.
        /// </summary>
        public static string GetPDF(string PDFName)
        {
            // When a bundled copy exists, it is written over any file of that name in the
            // temporary folder on every call, and the local path is returned. Otherwise the name
            // is appended straight to the downloads URL, so the URL must end in a slash, as the
            // default does.
            if (CALSAVIKImagery.CALSAVIKImagery.ImageExists(PDFName))
            {
                string path = Path.Combine(GetTemporaryFolder().FullName, PDFName);
                File.WriteAllBytes(path, CALSAVIKImagery.CALSAVIKImagery.GetImageBytes(PDFName, CURRENT_ENVIRONMENT_SETTINGS.CountryNumber));
                return path;
            }
            return DownloadsUrl + PDFName;
        }

        public static string DownloadsUrl
        {
            // Read on every access, so a changed setting applies from the next call; when the
            // variable is unset, the default URL is used.
            get { return Environment.GetEnvironmentVariable(DOWNLOADS_SETTING) ?? DEFAULT_DOWNLOADS_URL; }
        }

        /// <summary>
        /// The HTML document of design certificate elements.
        /// </summary>
        public static string CreateHtmlFromReportElements(List<calsavikCS_DCElement> Elements, int Width)
        {
            StringBuilder html = new StringBuilder();
            foreach (calsavikCS_DCElement element in Elements)
            {
                // The type of each element picks how its HTML is made; an element of no listed
                // type adds only the newline after it.
                switch (element)
                {
                    case calsavikCS_DCElementTable table:
                        html.Append(table.TableString());
                        break;
                    case calsavikCS_DCElementLine line:
                        html.Append(line.Line);
                        break;
                    case calsavikCS_DCElementText text:
                        html.Append(text.Text);
                        break;
                    case calsavikCS_DCElementParagraph paragraph:
                        html.Append(paragraph.Text);
                        break;
                    case calsavikCS_DCElementHeader header:
                        html.Append(header.Header(null, null));
                        break;
                    case calsavikCS_DCElementImage image:
                        // Image elements take their bytes from the embedded imagery for the
                        // current country, while Base64 images are given the Width passed in.
                        html.Append(image.ImageString(CALSAVIKImagery.CALSAVIKImagery.GetImageBytes(image.ImageName, CURRENT_ENVIRONMENT_SETTINGS.CountryNumber)));
                        break;
                    case calsavikCS_DCElementBase64Image image64:
                        html.Append(image64.Base64Image(Width));
                        break;
                }
                // A newline follows every element, matched or not.
                html.Append(Environment.NewLine);
            }
            return html.ToString();
        }

        #endregion

        #region Folders

        /// <summary>
        /// A home setting that is set and not empty is the root; otherwise it is a .designIT folder
        /// in the user profile, so with no setting "temp" gives &lt;profile&gt;/.designIT/temp.
        /// Directory.CreateDirectory makes any missing folders and returns an existing one
        /// unchanged, so repeated calls just return the folder.
        /// </summary>
        private static DirectoryInfo AppFolder(string Name)
        {
            string home = Environment.GetEnvironmentVariable(HOME_SETTING);
            if (string.IsNullOrEmpty(home))
                home = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".designIT");
            return Directory.CreateDirectory(Path.Combine(home, Name));
        }

        /// <summary>
        /// The projects (.dit files).
        /// </summary>
        public static DirectoryInfo GetProjectsFolder()
        {
            return AppFolder("projects");
        }

        public static DirectoryInfo GetTemporaryFolder()
        {
            return AppFolder("temp");
        }

        public static DirectoryInfo GetDownloadsFolder()
        {
            return AppFolder("downloads");
        }

        #endregion

        #region Other

        public static void SetButtonGroupProperties(ButtonGroup Group, int ButtonHeight)
        {
            // The colours come from the application's resource dictionary by key and are cast to
            // Color.
            Group.ButtonHeight = ButtonHeight;
            Group.ButtonFontSize = NamedSize.Small;
            Group.SelectedColor = (Color)Application.Current.Resources["CALSAVIK100"];
            Group.UnselectedColor = (Color)Application.Current.Resources["CALSAVIK20"];
        }

        /// <summary>
        /// Whether the downloads server can be reached; where not, and ShowMessage, the user is told.
        /// </summary>
        public static async Task<bool> LordeZoAvailable(bool ShowMessage)
        {
            // A non-success status, the 5-second timeout or any exception all count as
            // unavailable; the exception is swallowed, so callers only ever see false.
            try
            {
                // A new client for each check, disposed once the request is done.
                using (HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(5) })
                {
                    HttpResponseMessage response = await client.GetAsync(DownloadsUrl);
                    if (response.IsSuccessStatusCode)
                        return true;
                }
            }
            catch (Exception)
            {
            }
            // The message is shown only on failure, and only when asked for.
            if (ShowMessage)
                MessageBox("The downloads are not available: there is no connection.", "Literature");
            return false;
        }

        /// <summary>
        /// The literature list the app carries: groups of sub-groups of documents.
        /// </summary>
        public static void PopulateLiterature()
        {
            List<LiteratureItemGroup> groups = new List<LiteratureItemGroup>();
            // The list is read from the XML embedded in this assembly, not from the server.
            using (Stream stream = typeof(Globals).Assembly.GetManifestResourceStream("designIT_Mobile.Resources.Literature.xml"))
            {
                XElement root = XDocument.Load(stream).Root;
                // The root's Folder attribute is appended to the downloads URL, and every item
                // gets that same folder as its PDFPath; a missing attribute casts to null and adds
                // nothing.
                string folder = DownloadsUrl + (string)root.Attribute("Folder");
                foreach (XElement g in root.Elements("Group"))
                {
                    // Each Group becomes a group, each SubGroup inside it a sub-group carrying its
                    // group's Id, and each Item a document entry; absent attributes come through
                    // as null.
                    LiteratureItemGroup group = new LiteratureItemGroup { Id = (string)g.Attribute("Id"), Grouptext = (string)g.Attribute("Text") };
                    foreach (XElement s in g.Elements("SubGroup"))
                    {
                        LiteratureItemSubGroup sub = new LiteratureItemSubGroup { GroupId = group.Id, SubGroupId = (string)s.Attribute("Id"), SubGrouptext = (string)s.Attribute("Text") };
                        foreach (XElement i in s.Elements("Item"))
                        {
                            sub.Items.Add(new LiteratureItem { Text = (string)i.Attribute("Text"), PDF = (string)i.Attribute("PDF"), PDFPath = folder });
                        }
                        group.Add(sub);
                    }
                    groups.Add(group);
                }
            }
            // The list is built in full before this assignment, so if reading fails part way
            // LITERATUREITEMGROUPS keeps its earlier value.
            LITERATUREITEMGROUPS = groups;
        }

        #endregion
    }

    /// <summary>
    /// The screen definitions of a country and device.
    /// </summary>
    public class DITScreens
    {
        /// <summary>
        /// Filled once in the constructor and never replaced.
        /// </summary>
        private readonly calsavikColl_AllScreenData mScreenData;

        public DITScreens(calsavikEnumCountry Country, eTargetDevice Device)
        {
            mScreenData = new calsavikColl_AllScreenData(Country, Device);
            // The phone or tablet system is chosen from the same device value the data was created
            // with.
            mScreenData.LoadData(Device == eTargetDevice.phone ? calsavikEnumSystems.DESIGNIT_MOBILE : calsavikEnumSystems.DESIGNIT_TABLET);
        }

        /// <summary>
        /// The screens' data: the definitions of every screen, input field and action.
        /// </summary>
        public calsavikColl_AllScreenData ScreenData
        {
            get { return mScreenData; }
        }

        public calsavikSCRColl_Menu MenuData
        {
            // Asked of the screen data on every read; nothing is cached here.
            get { return mScreenData.GetMenuData(); }
        }

        public calsavikSCR_Screen Screen(string ScreenId, calsavikCS_Analysis Analysis, calsavikCS_SnowLoad SnowLoad)
        {
            // Each call makes a new screen object from an empty dictionary of values, with the
            // analysis and snow load given.
            return mScreenData.CreateScreenObject(ScreenId, new Dictionary<string, string>(), Analysis, SnowLoad);
        }

        public calsavikSCR_DisplayAction GetActionObject(string ActionId)
        {
            // Action objects are created with an empty second argument.
            return mScreenData.CreateActionObject(ActionId, "");
        }
    }
}
