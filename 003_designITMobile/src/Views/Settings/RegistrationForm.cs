/*
 * Shows a registration page that collects the user's details and uploads them as a JSON file, or
 * lets the user skip or stop registration. Contact fields are edited through a SpecifierView bound
 * to a temporary job from Globals.CreateNewProject, and a role picker adds what the user does.
 * Register writes the details to a temporary file, uploads it through the IFtpWebRequest
 * dependency service, sets DITSettings.Registered, raises RegistrationFinished and pops the page.
 * When opened from settings, a "don't show again" checkbox and a "Not now" button appear. Ticking
 * the checkbox relabels Register to "Continue", and that label picks which branch the click
 * handler takes.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using designIT_Mobile.CustomControls;
using designIT_Mobile.Helpers;
using designIT_Mobile.Services;
using designIT_Mobile.ViewModels;
using designIT_Mobile.Views.ProjectPages;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SkiaSharp;
using Xamarin.Forms;
using static System.TimeZoneInfo;
using solsaFen;
using solsaFen.Members;
using designIT_Mobile.Models;
using designIT_Mobile.Views.MenuPages;
using Plugin.Settings;
using Plugin.Settings.Abstractions;
namespace designIT_Mobile.Views.Settings
{
	/// <summary>
	/// Registration form.
	/// </summary>
	public class RegistrationForm : BaseContentPage
	{
		/// <summary>
		/// Raised before the page is popped, by both the register path and the "Not now" path, so
		/// handlers run while this page is still on the stack.
		/// </summary>
		public EventHandler RegistrationFinished;
		private SpecifierView mUserView;
		/// <summary>
		/// Two equal columns, so "Not now" (column 0) and Register (column 1) share row 1 below the
		/// scrolling content.
		/// </summary>
		private Grid mGrid = new Grid { HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand };
		/// <summary>
		/// Assigned by GetTempJob. SpecifierView edits its Specifier fields, and WriteFTPFile
		/// copies them into the uploaded JSON.
		/// </summary>
		private calsavikCS_Job mTempJob;
		private calsavikButton btnRegister;
		private calsavikButton btnNotNow;
		/// <summary>
		/// Also serves as a state marker: BtnRegister_Clicked compares the button text with this
		/// constant to decide whether to upload.
		/// </summary>
		private const string registerdit = "Register designIT";
        /// <summary>
        /// Created only when the page is opened from settings, together with btnNotNow.
        /// </summary>
        private calsavikCheckBox chkDotNotShow;
        private Picker mWhatAmI;
        private Entry txtOther;
        
        /// <summary>
        /// Initializes a new instance of the <see cref="T:designIT_Mobile.Views.Settings.RegistrationForm"/> class.
        /// </summary>
        public RegistrationForm(bool FromSettings, designITNavigationPage.eBackButtonStyle BackButton) : base(BackButton)
		{
			
			mGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
			// Row 1 holds the buttons; row 2 is left empty as spacing.
			mGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(60, GridUnitType.Absolute) }); 
			mGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30, GridUnitType.Absolute) }); 
			mGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
			mGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
			GetTempJob();

                var sview = new ScrollView { HorizontalOptions = LayoutOptions.FillAndExpand,VerticalOptions = LayoutOptions.FillAndExpand};
                var slayout = new StackLayout{Padding = 5,HorizontalOptions=LayoutOptions.FillAndExpand,VerticalOptions=LayoutOptions.FillAndExpand};
                sview.Content = slayout;
                var lblTopTitle = new Label { Text = registerdit, Style = (Style)Application.Current.Resources["CALSAVIKLabel1"], HorizontalOptions = LayoutOptions.FillAndExpand, HorizontalTextAlignment = TextAlignment.Center,VerticalTextAlignment = TextAlignment.Center,HeightRequest = 60};
                mUserView = new SpecifierView(mTempJob);
                
                slayout.Children.Add(lblTopTitle);
                slayout.Children.Add(mUserView);
                slayout.Children.Add(new Label{Text="I am a/n"});
                var whatami = new List<string>
                {
                    "Specifier / Architect / Achitectural designer", "Engineer", "Builder", "Quantity Surveyor", "Draughtsman",
                    "Merchant Rep.", "Other"
                };
                mWhatAmI = new calsavikPicker{ItemsSource=whatami,HorizontalOptions=LayoutOptions.FillAndExpand};
                mWhatAmI.SelectedIndexChanged += Whatami_SelectedIndexChanged;
                slayout.Children.Add(mWhatAmI);
                txtOther = new Entry{HorizontalOptions=LayoutOptions.FillAndExpand,Placeholder="Enter your option", IsVisible=false
                };
                slayout.Children.Add(txtOther);

			// The checkbox and "Not now" button, and their handlers, exist only in this case;
			// otherwise the Register button is the only way off the page besides back navigation.
			if (FromSettings)
			{
				chkDotNotShow = new calsavikCheckBox { UncheckedText = "Don't show this page again", CheckedText = "This page will appear again", HorizontalOptions = LayoutOptions.FillAndExpand };
				chkDotNotShow.CheckedChanged += chkChecked;
				btnNotNow = new calsavikButton { Text = "Not now", HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand };
				slayout.Children.Add(chkDotNotShow);
				mGrid.Children.Add(btnNotNow, 0, 1);
				btnNotNow.Clicked += BtnNotNow_Clicked;
			}
		    var lblPrivacy = new UnderlineLabel{Text = "Privacy statement",HorizontalOptions=LayoutOptions.FillAndExpand
		        ,HorizontalTextAlignment = TextAlignment.Center, HeightRequest = 80,VerticalTextAlignment =TextAlignment.End
		        ,FontSize=Device.GetNamedSize(NamedSize.Medium,typeof(Label)), LineBreakMode = LineBreakMode.WordWrap};
            
            var tgrCPrivacy = new TapGestureRecognizer();
		    tgrCPrivacy.Tapped += PrivacyTapped;
		    lblPrivacy.GestureRecognizers.Add(tgrCPrivacy);
            slayout.Children.Add(lblPrivacy);
			mGrid.Children.Add(sview, 0, 0);
			// The scroll view spans both columns of the star-sized row 0.
			Grid.SetColumnSpan(sview, 2);
			btnRegister = new calsavikButton { Text = registerdit, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.FillAndExpand };
			btnRegister.Clicked += BtnRegister_Clicked;
			mGrid.Children.Add(btnRegister, 1, 1);
                    Content = mGrid;
		}

        private void Whatami_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Compares case-insensitively with "other", the last picker entry. Only that choice
            // shows the free-text box that WriteFTPFile then reads instead of the picker text.
            if (mWhatAmI.SelectedItem.ToString().ToLower() == "other")
            {
                txtOther.IsVisible =true;
            }
            else
            {
                txtOther.IsVisible = false;
            }
        }



        private void PrivacyTapped(object sender, EventArgs e)
        {
            // The page URL comes from CALSAVIKExternal under the "PRIVACYURL" key. The push is not
            // awaited, so the handler returns straight away.
            BaseContentPage PriavacyPage = new BaseContentPage(designITNavigationPage.eBackButtonStyle.Back);
            WebView wbv = new WebView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Source = new UrlWebViewSource
                {
                    Url = CALSAVIKExternal.GetString("PRIVACYURL")
                }
            };
            PriavacyPage.Content = wbv;
            
                Application.Current.MainPage.Navigation.PushAsync(PriavacyPage);
            
        }

        private void chkChecked(object sender, EventArgs e)
		{
			// Checking hides "Not now" and relabels Register to "Continue", which sends
			// BtnRegister_Clicked to its no-upload branch. Unchecking restores both.
			if (chkDotNotShow.Checked)
			{
				btnNotNow.IsVisible = false;
				btnRegister.Text = "Continue";
			}
			else
			{
				btnNotNow.IsVisible = true;
				btnRegister.Text = registerdit;
			}
		}
		/// <summary>
		/// Notifies listeners and closes the page without setting DITSettings.Registered.
		/// </summary>
		private async void BtnNotNow_Clicked(object sender, EventArgs e)
		{
			if (RegistrationFinished != null)
			{
				RegistrationFinished.Invoke(this, new EventArgs());
			}
			await Application.Current.MainPage.Navigation.PopAsync();
		}

		private async void BtnRegister_Clicked(object sender, EventArgs e)
		{
			// With the text "Register designIT" the details are uploaded. With "Continue" the
			// upload is skipped.
			if (btnRegister.Text == registerdit)
			{
				// The email is the only field checked before sending. A missing email leaves the
				// page open.
				if (string.IsNullOrEmpty(mTempJob.SpecifierEmail))
				{
					Globals.MessageBox("Please enter an email address", "designIT registration");
				}
				else
				{
                                // Receives the temporary file's full path, or "" if writing
                                // failed.
                                var regstr = await WriteFTPFile();
                                var reply = DependencyService.Get<IFtpWebRequest>().upload("ftp://downloads.example", regstr, "<FTP_USER>", "<FTP_PASSWORD>", "/httpdocs/designIT/designITReg");
                                // Any reply that does not start with "2" counts as a failure. The
                                // reply text is shown, and the method returns without marking the
                                // user registered or closing the page.
                                if (!reply.StartsWith("2"))
                                {
                                    Globals.MessageBox("The registration could not be sent: " + reply, "designIT registration");
                                    return;
                                }
                                Globals.MessageBox("The registration has been sent","Registraion");
                                    
				// The setting is stored as the string "true", not as a bool.
				designIT_Mobile.Helpers.DITSettings.Registered = "true";
						if (RegistrationFinished != null)
						{
							RegistrationFinished.Invoke(this, new EventArgs());
						}
						await Application.Current.MainPage.Navigation.PopAsync();
				}
                       

			}
			else if (chkDotNotShow.Checked)
			{
				// The "Continue" path marks the user registered without sending anything, so the
				// page counts as done.
				designIT_Mobile.Helpers.DITSettings.Registered = "true";
				if (RegistrationFinished != null)
				{
					RegistrationFinished.Invoke(this, new EventArgs());
				}
					await Application.Current.MainPage.Navigation.PopAsync();
			}
		}

	   /// <summary>
	   /// JObject.FromObject turns these property names directly into the keys of the uploaded
	   /// JSON.
	   /// </summary>
	   class RegDetails
	   {
		public string Specifier {get;set;}
		public string BusinessName {get;set;}
		public string Email {get;set;}
		public string Phone {get;set;}
		public string Mobile {get;set;}
		public string Address {get;set;}
		public string City {get;set;}
		public string Postcode {get;set;}
		public string WhatAmI {get;set;}
	   }

        private async Task<string> WriteFTPFile()
        {
            try
            {
                RegDetails regd = new RegDetails();
                // Both address lines are joined with a comma even when one is empty, e.g. "12 Main
                // St" and "" give "12 Main St,".
                regd.Address = mTempJob.SpecifierAddress1 + "," + mTempJob.SpecifierAddress2;
                regd.BusinessName = mTempJob.SpecifierBusiness;
                regd.City = mTempJob.SpecifierCity;
                regd.Email = mTempJob.SpecifierEmail;
                regd.Mobile = mTempJob.SpecifierMobile;
                regd.Phone =mTempJob.SpecifierPhone;
                regd.Postcode = mTempJob.SpecifierPostCode;
                regd.Specifier = mTempJob.SpecifierName;
                // If no role is picked, WhatAmI stays null in the JSON. The "Other" choice sends
                // whatever is typed in txtOther.
                if (mWhatAmI.SelectedItem!=null)
                {
                    if (mWhatAmI.SelectedItem.ToString().ToLower() == "other")
                    {
                        regd.WhatAmI = txtOther.Text;
                    }
                    else
                    {
                        regd.WhatAmI = mWhatAmI.SelectedItem.ToString();
                    }
                }
                var folder = Globals.GetTemporaryFolder();
                // A new GUID name per call gives each registration attempt its own file in the
                // temporary folder.
                var _filename = "//" + System.Guid.NewGuid().ToString();
                var fileinfo = new System.IO.FileInfo(System.IO.Path.Combine(folder.FullName + _filename));
                var fs = new System.IO.FileStream(fileinfo.FullName, System.IO.FileMode.Create);
                var jsontext = JObject.FromObject(regd).ToString();
                // Disposing the writer also closes the underlying FileStream fs.
                using (var writer = new System.IO.StreamWriter(fs))
                {
                    await writer.WriteAsync(jsontext);
                    writer.Flush();
                    fs.Flush();
                }

                return fileinfo.FullName;
            }
            catch (Exception ex)
            {
			// Errors are passed to Globals.HandleException, and "" is returned;
			// BtnRegister_Clicked still passes that value on to the upload.
			Globals.HandleException(ex);
                return "";
            }
        }

        
                /// <summary>
                /// Declared async void, so callers cannot await it. mTempJob is assigned only once
                /// CreateNewProject completes.
                /// </summary>
                private async void GetTempJob()
		{
			mTempJob = await Globals.CreateNewProject();
            
		}
	}
}
