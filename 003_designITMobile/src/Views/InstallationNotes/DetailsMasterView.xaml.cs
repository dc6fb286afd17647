/*
 * Lists installation notes and lets the user choose which ones appear. One button group picks the
 * application (floor joists, rafters or solid), and another picks whether notes are listed by
 * install number or by usage group. When usage grouping is on, a picker chooses the group. Each
 * choice is written into DetailsPageViewModel, whose Items feed ItemsListView. Changing the
 * application raises ShowIJoistInfo or ShowSolidInfo for the hosting page, and tapping a note
 * raises DetailSelected with that note.
 */
using System;
using System.Collections.Generic;
using solsaFen;
using solsaFen.Results;
using designIT_Mobile.CustomControls;
using designIT_Mobile.Models;
using designIT_Mobile.ViewModels;
using Xamarin.Forms;
using static designIT_Mobile.ViewModels.DetailsPageViewModel;

namespace designIT_Mobile.Views.InstallationNotes {
    public partial class DetailsMasterView : ContentView {
        /// <summary>
        /// Flipped on every ItemAppearing event, so the shading follows the order in which cells
        /// appear rather than their position in the list.
        /// </summary>
        bool                              isRowEven;
        public EventHandler<EventArgs<calsavikCS_InstallationNote>> DetailSelected;
        ButtonGroup                      mBtnGrp;
        ButtonGroup                      mViewby;
        public EventHandler              ShowIJoistInfo;
        public EventHandler              ShowSolidInfo;
        Picker                           mSelectByPicker;
        DetailsPageViewModel             ViewModel;

        public DetailsMasterView() {

            try {

                InitializeComponent();
                ViewModel = new DetailsPageViewModel();
                BindingContext = ViewModel;

                mBtnGrp = Content.FindByName<ButtonGroup>( "DetailsButtonGroup" );
                mViewby = Content.FindByName<ButtonGroup>( "ViewByButtonGroup" );

                // Non-phone devices get taller button groups with 80-high buttons.
                if(Device.Idiom != TargetIdiom.Phone) {
                    mBtnGrp.HeightRequest = 85;
                    mViewby.HeightRequest = 85;
                    mBtnGrp.ButtonHeight = 80;
                    mViewby.ButtonHeight = 80;
                }


                mBtnGrp.PropertyChanged += Btngrp_PropertyChanged;
                Globals.SetButtonGroupProperties( mBtnGrp , 55 );
                mBtnGrp.Items = new List<string> { Constants.HYJOIST_FLOOR , Constants.HYJOIST_RAFTERS , Constants.SOLID_LVL };
                mBtnGrp.SelectedIndex = 0;

                mViewby.PropertyChanged += mViewby_PropertyChanged;
                Globals.SetButtonGroupProperties( mViewby , 55 );
                mViewby.Items = new List<string> { Constants.VIEW_BY_ID , Constants.VIEW_BY_GROUP };
                mViewby.SelectedIndex = 0;

                mSelectByPicker = this.FindByName<Picker>( "SelectByPicker" );
                // The usage picker starts hidden with zero height because the view-by group starts
                // on install number.
                mSelectByPicker.IsVisible = false;
                mSelectByPicker.ItemsSource = ViewModel.InstallGroups;
                mSelectByPicker.HeightRequest = 0;

                // Floor joists are the starting application, matching index 0 of the application
                // group.
                ViewModel.TheApplication = Constants.HYJOIST_FLOOR;
            }catch(Exception ex) {
                Globals.HandleException( ex );
            }
        }

        void LV_ItemAppearing(object sender , EventArgs e) {
            // Only every second cell that appears gets the CALSAVIK10 resource colour as its
            // background.
            if(isRowEven) {
                var cell     = (ViewCell)sender;
                if(cell.View != null) {
                    cell.View.BackgroundColor = (Color)App.Current.Resources["CALSAVIK10"];
                }
            }
            isRowEven = !isRowEven;
        }
        void Btngrp_PropertyChanged(object sender , System.ComponentModel.PropertyChangedEventArgs e) {
            if(e.PropertyName == "SelectedIndex") {
                // The list is emptied before the new application is stored.
                ViewModel.Items.Clear();
                if(mBtnGrp.SelectedIndex == 0) { 
                    ViewModel.TheApplication = Constants.HYJOIST_FLOOR;
                    ShowIJoistInfo( this , new EventArgs() ); 
                }else if(mBtnGrp.SelectedIndex == 1) {
                    ViewModel.TheApplication = Constants.HYJOIST_RAFTERS;
                    ShowIJoistInfo( this , new EventArgs() );
                }else if(mBtnGrp.SelectedIndex == 2) {
                    // Index 2 is the solid product, and its application name is the literal
                    // "hySPAN".
                    ViewModel.TheApplication = "hySPAN";
                    ShowSolidInfo( this , new EventArgs() );
                }

                // Clearing the usage selection and returning view-by to index 0 puts the list back
                // in install-number mode through mViewby_PropertyChanged.
                mSelectByPicker.SelectedIndex = -1;
                mViewby.SelectedIndex = 0;
            }
        }

        void mViewby_PropertyChanged(object sender , System.ComponentModel.PropertyChangedEventArgs e) {
            if(e.PropertyName == "SelectedIndex") {
                if(mViewby.SelectedIndex == 0) {
                    ViewModel.SelectBy = calsavikSelectBy.InstallNumber;
                    mSelectByPicker.IsVisible = false;
                    // Height 0 collapses the hidden picker so it leaves no gap.
                    mSelectByPicker.HeightRequest = 0;

                }else if(mViewby.SelectedIndex == 1) {
                    ViewModel.SelectBy = calsavikSelectBy.Usage;
                    mSelectByPicker.IsVisible = true;
                    mSelectByPicker.HeightRequest = 40;

                    // If a usage group is already selected, the items reload at once. Otherwise
                    // the list is emptied until a group is chosen.
                    if(mSelectByPicker.SelectedIndex >= 0) { 
                        ViewModel.LoadItems();
                    } else {
                        ViewModel.Items.Clear();
                    }

                    // The first usage group is then selected, and
                    // SelectByPicker_SelectedIndexChanged passes it to the view model.
                    mSelectByPicker.SelectedIndex = 0;
                }
            }
        }

        void SelectByPicker_SelectedIndexChanged(object sender , EventArgs e) {
            if(((Picker)sender).SelectedItem != null) {
                // The usage group is handed to the view model in its string form.
                ViewModel.UsageSelected = ((Picker)sender).SelectedItem.ToString();
            }
        }

        void OnItemSelected(object sender , SelectedItemChangedEventArgs e) {

            try {
                // Setting SelectedItem to null below raises ItemSelected again with no item, and
                // this check skips that second call. Clearing the selection also lets the same row
                // be tapped again.
                if(ItemsListView.SelectedItem != null) {
                    DetailSelected.Invoke( this , ( (calsavikCS_InstallationNote)e.SelectedItem ) );
                    ItemsListView.SelectedItem = null;
                }
            } catch(Exception ex) {
                Globals.HandleException( ex );
            }
        }
    }
}
