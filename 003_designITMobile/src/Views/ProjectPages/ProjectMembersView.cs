/*
 * Lays out a grid whose upper cell shows either a list view or a centred "no members" label, above
 * a fixed-height row holding Delete and View buttons. The job passed in is kept and read again on
 * each RefreshList, so the swap follows the current state of its Members collection. Both buttons
 * start disabled.
 */
using System;
using System.Linq;
using solsaFen.Members;
using Xamarin.Forms;

namespace designIT_Mobile.Views.ProjectPages
{
    public class ProjectMembersViewOld : ContentView
    {
        calsavikCS_Job mProject;
        Grid mGrid;
        ListView mListView;

        Label mlblNoMembers;
        Button mbtnViewMember;
        Button mbtnDeleteMember;

        public ProjectMembersViewOld(calsavikCS_Job inProject)
        {
            mProject = inProject;

            mGrid = new Grid()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            // One auto-width column; row 0 takes the remaining height for the list or label, and
            // row 1 is a fixed 50 units, matching the buttons' 50-unit height.
            mGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Auto) });
            mGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Star) });
            mGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(50) });

            mListView = new ListView()
            {

            };

            mGrid.Children.Add(mListView, 0, 0);

            mlblNoMembers = new Label()
            {
                Text = "There are no members in this project.",
                TextColor = (Color)Application.Current.Resources["CALSAVIK80"],
                FontSize = 22,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };

            StackLayout stk = new StackLayout
            {
                Padding = new Thickness(5),
                Orientation = StackOrientation.Horizontal,
            };

            mbtnDeleteMember = new Button()
            {
                Text = "Delete",
                IsEnabled = false,
                Style = (Style)Application.Current.Resources["calsavikButton"],
                WidthRequest = 100,
                HeightRequest = 50
            };

            mbtnDeleteMember.Clicked += MbtnDeleteMember_Clicked;
            stk.Children.Add(mbtnDeleteMember);
            mbtnDeleteMember.IsEnabled = false;

            mbtnViewMember = new Button()
            {
                Text = "View",
                IsEnabled = false,
                Style = (Style)Application.Current.Resources["calsavikButton"],
                WidthRequest = 100,
                HeightRequest = 50

            };

            mbtnViewMember.Clicked += MbtnViewMember_Clicked;
            stk.Children.Add(mbtnViewMember);
            mbtnViewMember.IsEnabled = false;

            // Runs before the buttons are placed so that cell 0,0 already holds the list or the
            // label that fits the job's current members.
            RefreshList();

            mGrid.Children.Add(stk, 0, 1);

            Content = mGrid;

        }

        /// <summary>
        /// Clicking Delete only re-runs RefreshList, which shows either the list or the label in
        /// cell 0,0 according to the job's members.
        /// </summary>
        private void MbtnDeleteMember_Clicked(object sender, EventArgs e)
        {
            RefreshList();

        }

        private void MbtnViewMember_Clicked(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Keeps exactly one of the list and the label in cell 0,0: a null or empty Members
        /// collection shows the label, anything else shows the list. The Contains checks make
        /// repeated calls add or remove nothing twice.
        /// </summary>
        public void RefreshList()
        {
            if (mProject.Members == null || mProject.Members.Count == 0)
            {
                if (mGrid.Children.Contains(mListView))
                {
                    mGrid.Children.Remove(mListView);
                }

                if (!mGrid.Children.Contains(mlblNoMembers))
                {
                    mGrid.Children.Add(mlblNoMembers, 0, 0);
                }

            }
            else
            {
                if (mGrid.Children.Contains(mlblNoMembers))
                {
                    mGrid.Children.Remove(mlblNoMembers);
                }
                if (!mGrid.Children.Contains(mListView))
                {
                    mGrid.Children.Add(mListView, 0, 0);
                }
            }
        }

    }

}
