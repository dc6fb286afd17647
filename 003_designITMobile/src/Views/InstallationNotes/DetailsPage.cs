/*
 * Builds the installation details page from two parts: DetailsMasterView, which lists the notes,
 * and DetailItemView, which draws the chosen note and its related notes. On phones only the master
 * is placed, and each chosen note opens on a pushed page. On other devices the two views share the
 * screen, split by the orientation at the moment the page is built. Choosing a note builds the
 * related list: notes with the same product and an overlapping group. The full-screen page reuses
 * that list. Master-view events switch the base page's ShowIJoistInfo and ShowSolidInfo flags and
 * reload the icons.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using solsaFen;
using solsaFen.Results;
using designIT_Mobile.CustomControls;
using Xamarin.Forms;

namespace designIT_Mobile.Views.InstallationNotes {
    public class DetailsPage : BaseContentPage {
        DetailItemView mDetailItemView;
        /// <summary>
        /// Keeps the last related list so MDetailItemView_ShowFullScreen can open the same notes.
        /// </summary>
        List<calsavikCS_InstallationNote>   lstRelated = new List<calsavikCS_InstallationNote>();
        public DetailsPage(designITNavigationPage.eBackButtonStyle backbuttonstyle) : base(backbuttonstyle) {

            var mainlayout = new RelativeLayout();
            ShowIJoistInfo = true;

            Constraint height , width , x , y;
            //
            // The master page is the icon based selection page to display the items in the job..
            //
            var DetailsMasterView     = new DetailsMasterView();
            DetailsMasterView.ShowSolidInfo += Detailsmasterview_ShowSolidInfo;
            DetailsMasterView.ShowIJoistInfo += Detailsmasterview_ShowIJoistInfo;
            DetailsMasterView.DetailSelected += OnDetailSelected;

            //
            // The detail view is the display of the related packages and flat display of the items related to the selected icon
            //
            mDetailItemView = new DetailItemView();
            mDetailItemView.ShowFullScreen += MDetailItemView_ShowFullScreen;

            Title              = "View Installation Details";

            // ShowProject is turned on only when no current job is loaded.
            if(Globals.CurrentJobElement != null && Globals.CurrentJobElement.CurrentJob != null) {
                ShowProject = false; 
            } else {
                ShowProject = true;
            }
            y = Constraint.Constant( 0 );
            height = Constraint.RelativeToParent( ( parent ) => {
                return parent.Height;
            } );

            // On phones the master fills the whole page, and the detail view is not placed in this
            // layout.
            if(Device.Idiom == TargetIdiom.Phone) {
                width = Constraint.RelativeToParent( ( parent ) => {
                    return parent.Width;
                } );
                mainlayout.Children.Add( DetailsMasterView , Constraint.Constant( 0 ) , y , width , height );

            }  else if(Application.Current.MainPage.Width > Application.Current.MainPage.Height) {
                    width = Constraint.RelativeToParent( ( parent ) => {
                        return parent.Width / 3;
                    } );
                mainlayout.Children.Add( DetailsMasterView , Constraint.Constant( 0 ) , y , width , height );

                    width = Constraint.RelativeToParent( ( parent ) => {
                        return parent.Width * 2 / 3;
                    } );
                    x = Constraint.RelativeToParent( ( parent ) => {
                        return parent.Width / 3;
                    } );
                    mainlayout.Children.Add( mDetailItemView , x , y , width , height );
            } else {
                    // In portrait the master takes the top third and the detail view the rest. For
                    // example, on 800 by 1200 the master is 400 high, and the detail starts at y
                    // 400 with height 800.
                    height = Constraint.RelativeToParent( ( parent ) => {
                        return parent.Height / 3;
                    } );
                    width = Constraint.RelativeToParent( ( parent ) => {
                        return parent.Width;
                    } );
                mainlayout.Children.Add( DetailsMasterView , Constraint.Constant( 0 ) , y , width , height );

                    height = Constraint.RelativeToParent( ( parent ) => {
                        return parent.Height * 2 / 3;
                    } );
                    y = Constraint.RelativeToParent( ( parent ) => {
                        return parent.Height / 3;
                    } );
                    x = Constraint.Constant( 0 );
                mainlayout.Children.Add( mDetailItemView , x , y , width , height );
            };

            Content = mainlayout;
        }

        void Detailsmasterview_ShowIJoistInfo(object sender , EventArgs e) {
            // The two flags are always set as an opposite pair before the icons reload.
            ShowSolidInfo = false;
            ShowIJoistInfo = true;
            ReloadIcons();
        }

        void Detailsmasterview_ShowSolidInfo(object sender , EventArgs e) {
            ShowSolidInfo = true;
            ShowIJoistInfo = false;
            ReloadIcons();
        }
        
        protected override void OnAppearing() { 
            base.OnAppearing();
        }

        /// <summary>
        /// When a detail is selected we need to look for any related items.
        /// </summary>
        void OnDetailSelected(object sender , EventArgs<calsavikCS_InstallationNote> e) {
            try {
                var tmpdetail = e.Value;

                if(tmpdetail != null) {
                    // On phones a fresh DetailItemView replaces the field and is shown on its own
                    // pushed page, where it is zoomed to fit once the page appears.
                    if(Device.Idiom == TargetIdiom.Phone) {
                        var detailpage = new ContentPage();
                        detailpage.Title = "Installation Detail";
                        detailpage.Appearing += ( s , ev ) => {
                            mDetailItemView.ZoomToFit();
                        };
                        mDetailItemView = new DetailItemView();
                        detailpage.Content = mDetailItemView;
                        // PushAsync is not awaited, so OpenDetail below fills the new view right
                        // after the push begins.
                        Application.Current.MainPage.Navigation.PushAsync( detailpage );
                    }

                    // The chosen note goes first so that OpenDetail's index 0 displays it.
                    lstRelated = new List<calsavikCS_InstallationNote>();
                    lstRelated.Add( tmpdetail );
                    //find others with related groups
                    foreach(calsavikCS_InstallationNote find_item in Globals.CurrentJobElement.CurrentAnalysis.AllInstallationNotes ) {
                        // Another note qualifies when its Product matches and its Group shares at
                        // least one character with the chosen note's Group. For example, "AB" and
                        // "BC" match on 'B', but "AB" and "CD" do not.
                        if(tmpdetail != find_item && tmpdetail.Product == find_item.Product) {
                            //find matching product
                            foreach(char grpchr in tmpdetail.Group) {
                                if(find_item.Group.Contains( grpchr )) {
                                    lstRelated.Add( find_item );
                                    // Stopping at the first shared character adds each qualifying
                                    // note only once.
                                    break;
                                }
                            }
                        }
                    }

                    mDetailItemView.OpenDetail( lstRelated );
                    
                }

            }catch(Exception ex) {
                Globals.HandleException( ex ); 
            }
        }

        private void MDetailItemView_ShowFullScreen(object sender , EventArgs e) {
            // The full-screen page gets its own DetailItemView, opened with the current related
            // list. It zooms to fit on appearing, which hides its full-screen button, and shows
            // the button again on disappearing.
            var detailpage = new ContentPage();
            detailpage.Title = "Installation Detail";
            var dtlitemview = new DetailItemView() { HorizontalOptions = LayoutOptions.FillAndExpand , VerticalOptions = LayoutOptions.FillAndExpand };
            dtlitemview.OpenDetail( lstRelated );

            detailpage.Appearing += ( s , ev ) => {
                dtlitemview.ZoomToFit();
            };

            detailpage.Disappearing += ( s , ev ) => {
                dtlitemview.ShowFullScreenBtn();
            };

            detailpage.Content = dtlitemview;
            Application.Current.MainPage.Navigation.PushAsync( detailpage );
        }

        protected override void OnSizeAllocated(double width , double height) {
            base.OnSizeAllocated( width , height );
            // Passes the page's new size to whichever DetailItemView the field currently holds.
            mDetailItemView.NewSz = new Size( width , height );
        }
    }
}
