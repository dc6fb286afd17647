/*
 * Shows the members of a job in a list built by ProjectMembersViewModel. Picking a member's
 * details pushes a ResultDetailsPage for it. Deleting asks for confirmation, removes the member
 * through the view model and rebuilds the list. RefreshList swaps the view's content between the
 * list and a "no members" label, depending on whether the job has any members.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using designIT_Mobile.ViewModels;
using solsaFen.Members;
using designIT_Mobile.Views.ResultDetails;

namespace designIT_Mobile.Views.ProjectPages
{
    public partial class ProjectMembersView : ContentView
    {
        /// <summary>
        /// Flips for every cell that appears, so every second cell is shaded. RefreshList does not
        /// reset it, so after a refresh the shading pattern starts from where it last stopped.
        /// </summary>
        private bool isRowEven;
        ProjectMembersViewModel ViewModel;
        private Label mlblNoMembers;
        private calsavikCS_Job mProject;

        public ProjectMembersView(calsavikCS_Job inProject)
        {
            mProject = inProject;
            InitializeComponent();

            ViewModel = new ProjectMembersViewModel(inProject);
            this.BindingContext = ViewModel;

            // The view model raises this when a member's details are requested. The handler opens
            // the result page for that member.
            ViewModel.ItemDetailSelected += OnDetailsSelected;

            mlblNoMembers = new Label
            {
                Text = "There are no members in this project.",
                TextColor = (Color)Application.Current.Resources["CALSAVIK80"],
                FontSize = 22,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
        }

        /// <summary>
        /// Reloads the items, then shows the list. The label replaces the list only when the job
        /// has no members (null or empty) and scrlItems still contains the list view.
        /// </summary>
        public void RefreshList()
        {
            ViewModel.LoadItems();
            this.Content = ItemsListView;
            if (this.mProject.Members == null || this.mProject.Members.Count == 0)
            {
                if (scrlItems.Children.Contains(ItemsListView))
                {
                    this.Content = mlblNoMembers;
                }
            }
        }

        void LV_ItemAppearing(object sender, EventArgs e)
        {
            if (isRowEven)
            {
                var cell = (ViewCell)sender;
                if (cell.View != null)
                    cell.View.BackgroundColor = (Color)Application.Current.Resources["CALSAVIK10"];
            }
            isRowEven = !isRowEven;
        }

        async void OnDetailsSelected(object sender, EventArgs<calsavikCS_MemberBase> e)
        {
            ResultDetailsPage aDetailsPage = new ResultDetailsPage(e.Value);
            await Application.Current.MainPage.Navigation.PushAsync(aDetailsPage);
        }

        /// <summary>
        /// If the user declines the confirmation, the method returns before anything is deleted.
        /// The member to delete is taken from the menu item's CommandParameter. The refresh
        /// afterwards may show the empty label.
        /// </summary>
        async void OnDelete(object sender, EventArgs e)
        {
            if (await Globals.AreYouSure() == false)
            {
                return;
            }
            var mi = ((MenuItem)sender);
            ViewModel.DeleteMember((calsavikCS_MemberBase)mi.CommandParameter);
            RefreshList();
        }

        void Handle_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
        }
    }
}
