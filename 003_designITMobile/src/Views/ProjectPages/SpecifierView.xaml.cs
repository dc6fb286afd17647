/*
 * Form view for the specifier contact details of a job. The view binds to a SpecifierViewModel
 * built from the job. Each entry's TextChanged handler writes the new text straight onto the
 * matching Specifier property of TheProject, so the job changes on every keystroke rather than on
 * save.
 */
using solsaFen.Members;
using designIT_Mobile.ViewModels;

using Xamarin.Forms;

namespace designIT_Mobile.Views.ProjectPages
{
    public partial class SpecifierView : ContentView
    {
        public SpecifierViewModel viewmodel { get; set; }
        public calsavikCS_Job TheProject { get; set; }
        public SpecifierView(calsavikCS_Job inProject)
        {
            // These must be set so the listeners can see the updated value
            TheProject = inProject;
            InitializeComponent();

            // The view model is built after InitializeComponent and only then set as
            // BindingContext, so the XAML bindings pick up their values at this point.
            viewmodel = new SpecifierViewModel(inProject);
            BindingContext = viewmodel;
        }

        /// <summary>
        /// Each handler copies e.NewTextValue unchanged, with no trimming or validation, to a
        /// single property.
        /// </summary>
        void txtSpecifierName_TextChanged(object sender, TextChangedEventArgs e)
        {
            TheProject.SpecifierName = e.NewTextValue;
        }

        void txtSpecifierBusiness_TextChanged(object sender, TextChangedEventArgs e)
        {
            TheProject.SpecifierBusiness = e.NewTextValue;
        }

        void txtSpecifierEmail_TextChanged(object sender, TextChangedEventArgs e)
        {
            TheProject.SpecifierEmail = e.NewTextValue;
        }

        void txtSpecifierAddress1_TextChanged(object sender, TextChangedEventArgs e)
        {
            TheProject.SpecifierAddress1 = e.NewTextValue;
        }

        void txtSpecifierAddress2_TextChanged(object sender, TextChangedEventArgs e)
        {
            TheProject.SpecifierAddress2 = e.NewTextValue;
        }

        void txtSpecifierPhone_TextChanged(object sender, TextChangedEventArgs e)
        {
            TheProject.SpecifierPhone = e.NewTextValue;
        }

        void txtSpecifierMobile_TextChanged(object sender, TextChangedEventArgs e)
        {
            TheProject.SpecifierMobile = e.NewTextValue;
        }

        void txtSpecifierCity_TextChanged(object sender, TextChangedEventArgs e)
        {
            TheProject.SpecifierCity = e.NewTextValue;
        }

        void txtSpecifierPostCode_TextChanged(object sender, TextChangedEventArgs e)
        {
            TheProject.SpecifierPostCode = e.NewTextValue;
        }
    }
}
