/*
 * Edits a job's descriptive details. The bound ProjectDetailsViewModel supplies the initial field
 * values. Each entry's TextChanged handler copies the new text straight onto the matching job
 * property, with no validation or deferred save. The project reference also sets the parent page's
 * title.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using solsaFen.Members;
using designIT_Mobile.ViewModels;

namespace designIT_Mobile.Views.ProjectPages
{
    public partial class ProjectDetailsView : ContentView
    {
        private calsavikCS_Job mProject;
        private ProjectDetailsViewModel viewmodel;
        /// <summary>
        /// Kept only so the reference handler can retitle the page that hosts this view.
        /// </summary>
        private ContentPage mThisParent;

        public ProjectDetailsView(calsavikCS_Job inProject, ContentPage thisparent)
        {
            mThisParent = thisparent;
            mProject = inProject;
            InitializeComponent();
            viewmodel = new ProjectDetailsViewModel(inProject);
            this.BindingContext = viewmodel;
        }

        private void txtProjectName_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Each keystroke overwrites the job property immediately, and empty text is stored as
            // given.
            mProject.ProjectName = e.NewTextValue;
        }

        private void txtProjectReference_TextChanged(object sender, TextChangedEventArgs e)
        {
            mProject.ProjectReference = e.NewTextValue;
            // The title follows the reference as it is typed.
            mThisParent.Title = e.NewTextValue;
        }

        private void txtProjectAddress1_TextChanged(object sender, TextChangedEventArgs e)
        {
            mProject.ProjectAddress1 = e.NewTextValue;
        }

        private void txtProjectAddress2_TextChanged(object sender, TextChangedEventArgs e)
        {
            mProject.ProjectAddress2 = e.NewTextValue;
        }

        private void txtProjectCity_TextChanged(object sender, TextChangedEventArgs e)
        {
            mProject.ProjectCity = e.NewTextValue;
        }

        private void txtProjectFor_TextChanged(object sender, TextChangedEventArgs e)
        {
            mProject.ProjectFor = e.NewTextValue;
        }

        private void txtProjectPostCode_TextChanged(object sender, TextChangedEventArgs e)
        {
            mProject.ProjectPostCode = e.NewTextValue;
        }
    }
}
