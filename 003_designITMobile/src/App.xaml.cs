/*
 * Starts the app on a licence page and runs a repeating one-second timer. While a shared static
 * stopwatch is running and adverts are enabled in DITSettings, the timer pushes an advertisement
 * page once Globals reports one is ready. StartStopWatch and StopStopWatch let other code switch
 * the adverts on and off through that stopwatch. OnSleep zeroes the stopwatch, and OnResume starts
 * it again before it may push a modal licence page.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Xamarin.Forms;
using Microsoft.Identity.Client;
using designIT_Mobile.Helpers;
using designIT_Mobile.Views;
using designIT_Mobile.Views.ProjectPages;
using solsaFen.Parameters;

namespace designIT_Mobile
{
    public partial class App : Application
    {
        /// <summary>
        /// Used both as the timer interval and as the elapsed-time threshold, in seconds.
        /// </summary>
        private const int defaultTimespan = 1;

        public static UIParent UiParent;

        public static bool IsWindows10 { get; set; }

        private static Stopwatch stopWatch = new Stopwatch();

        public App()
        {
            InitializeComponent();
            Globals.CHHOptions = new calsavikCS_SpecialOptions();
            SetMainPage(new LicencePage(false));
        }

        public static void SetMainPage(Page NewPage)
        {
            Application.Current.MainPage = NewPage;
        }

        protected override void OnStart()
        {
            StartStopWatch();
            // Returning true keeps Device.StartTimer firing every second for as long as the app
            // runs, so the stopwatch, not the timer, decides whether anything happens.
            Device.StartTimer(new TimeSpan(0, 0, defaultTimespan), () =>
            {
                if (stopWatch.IsRunning)
                {
                    // Elapsed.Seconds is only the seconds component (0-59), not TotalSeconds.
                    if (stopWatch.Elapsed.Seconds >= defaultTimespan)
                    {
                        if (DITSettings.ShowAdvert == "yes")
                        {
                            // The ready flag is checked and cleared on the main thread before
                            // navigating, so one ready advert leads to one push.
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                if (Globals.ADVERT_READY_FOR_DISPLAY)
                                {
                                    Globals.ADVERT_READY_FOR_DISPLAY = false;
                                    ShowAdvertisement();
                                    stopWatch.Stop();
                                }
                            });
                            // Restart runs on this tick straight away, whatever the queued
                            // main-thread work later does with the stopwatch.
                            stopWatch.Restart();
                        }
                        else
                        {
                            // With adverts switched off the stopwatch stops, so later ticks do
                            // nothing until StartStopWatch runs again.
                            StopStopWatch();
                        }
                    }
                }
                return true;
            });
        }

        public static void StopStopWatch()
        {
            if (stopWatch.IsRunning)
                stopWatch.Stop();
        }

        public static void StartStopWatch()
        {
            if (!stopWatch.IsRunning)
                stopWatch.Start();
        }

        private static async void ShowAdvertisement()
        {
            IReadOnlyList<Page> stack = Application.Current.MainPage.Navigation.NavigationStack;
            // The last element is the top page; indexing it needs a non-empty stack, and an advert
            // already on top is not pushed a second time.
            if (!(stack[stack.Count - 1] is AdvertisementPage))
            {
                AdvertisementPage advertPage = new AdvertisementPage();
                await Application.Current.MainPage.Navigation.PushAsync(advertPage);
            }
        }

        protected override void OnSleep()
        {
            // Reset both stops and zeroes the stopwatch, so the timer ignores ticks while the app
            // sleeps.
            stopWatch.Reset();
        }

        protected override async void OnResume()
        {
            stopWatch.Start();
            bool showLicence = true;
            // showLicence stays true only when the main page passes both type checks, and only
            // then do the modal licence page and base.OnResume run.
            if (!(Application.Current.MainPage is LicencePage))
                showLicence = false;
            else if (!(Application.Current.MainPage is ManageProjectsPage_Phone))
                showLicence = false;

            if (showLicence)
            {
                LicencePage licencePage = new LicencePage(true);
                licencePage.OnResume = true;
                await Application.Current.MainPage.Navigation.PushModalAsync(licencePage);
                base.OnResume();
            }
        }
    }
}
