// The phone: does the platform's part for the app and no more. It sets the idiom (--tablet, else a phone),
// registers the platform's services (stubs/PlatformServices), makes the app, starts it, shows the page on top as
// text, and reads one action a line from standard input (typed or piped), pumping the UI loop between actions.
// README.md "Start" lists the commands.
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using Xamarin.Forms;

namespace Phone
{
    internal static class Program
    {
        private const string AppTypeName = "designIT_Mobile.App, designIT_Mobile";

        /// <summary>Whether an action is running: its screen, printed after it, shows the alerts it opened.</summary>
        private static bool sActing;

        private static int Main(string[] args)
        {
            bool tablet = args.Contains("--tablet");
            Device.Idiom = tablet ? TargetIdiom.Tablet : TargetIdiom.Phone;
            Device.RuntimePlatform = Device.Android;
            PhonePlatform.ScreenSize = tablet ? new Size(1024, 768) : new Size(360, 640);
            PhonePlatform.DialogShown = d =>
            {
                if (!sActing)
                    Screen.PrintDialog(d);
            };
            PhonePlatform.OpenUriHandler = uri => Console.WriteLine("[phone] opening " + uri);
            PhonePlatform.UnhandledException = ex => Console.WriteLine("[phone] the app threw: " + ex);
            SynchronizationContext.SetSynchronizationContext(PhonePlatform.Loop);
            // The platform's services, registered before the app is made, as the platform projects did.
            PlatformServices.PhoneServices.Register();

            Type appType = Type.GetType(AppTypeName);
            if (appType == null)
            {
                Console.WriteLine("The app class " + AppTypeName + " is not built yet: App.xaml.cs is still in 003's exclusion list,");
                Console.WriteLine("waiting for the app classes it needs (Globals, LicencePage, ...). Nothing to run.");
                return 2;
            }
            Application app;
            try
            {
                app = (Application)Activator.CreateInstance(appType);
            }
            catch (System.Reflection.TargetInvocationException ex)
            {
                Console.WriteLine("The app could not start: " + ex.InnerException);
                return 1;
            }
            // Stand-in for the ad service, which is not rebuilt: an advert the downloads folder holds is ready for display.
            designIT_Mobile.Globals.ADVERT_READY_FOR_DISPLAY = System.IO.File.Exists(System.IO.Path.Combine(designIT_Mobile.Globals.GetDownloadsFolder().FullName, "advertisement.svg"));
            sActing = true;
            app.SendStart();
            app.UpdateShownPage();
            Pump(app);
            sActing = false;
            Screen.Print(app);
            return Run(app);
        }

        /// <summary>Runs the loop's work, then lays the shown page out at the screen size.</summary>
        private static void Pump(Application app)
        {
            // Let the action's async work settle: run until the loop has been quiet for 150 ms (at most 3 s).
            DateTime end = DateTime.UtcNow.AddSeconds(3);
            int quiet = 0;
            while (quiet < 150 && DateTime.UtcNow < end)
            {
                if (PhonePlatform.Loop.Pump() > 0)
                {
                    quiet = 0;
                    Relayout(app);
                }
                else
                {
                    quiet += 15;
                }
                Thread.Sleep(15);
            }
            Relayout(app);
        }

        private static void Relayout(Application app)
        {
            app.UpdateShownPage();
            Page top = app.ShownPage;
            for (Element e = top; e != null; e = e.Parent)
                if (e.Parent is Application)
                    ((VisualElement)e).Layout(new Rectangle(0, 0, PhonePlatform.ScreenSize.Width, PhonePlatform.ScreenSize.Height));
        }

        private static int Run(Application app)
        {
            BlockingCollection<string> lines = new BlockingCollection<string>();
            Thread reader = new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null)
                    lines.Add(line);
                lines.CompleteAdding();
            }) { IsBackground = true };
            reader.Start();
            Page shownBefore = app.ShownPage;
            while (true)
            {
                string line;
                if (!lines.TryTake(out line, 100))
                {
                    if (lines.IsCompleted)
                        return 0;
                    // Waiting for the user: timers still tick.
                    if (PhonePlatform.Loop.Pump() > 0)
                    {
                        Relayout(app);
                        if (app.ShownPage != shownBefore)
                        {
                            Screen.Print(app);
                            shownBefore = app.ShownPage;
                        }
                    }
                    continue;
                }
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith("//"))
                    continue;
                Console.WriteLine("> " + line);
                if (line == "quit")
                    return 0;
                sActing = true;
                try
                {
                    Commands.Do(app, line);
                }
                catch (InvalidOperationException ex) when (ex.Source == typeof(Program).Assembly.GetName().Name)
                {
                    Console.WriteLine("[phone] " + ex.Message);
                }
                catch (Exception ex)
                {
                    Console.WriteLine("[phone] the app threw: " + ex);
                }
                Pump(app);
                sActing = false;
                Screen.Print(app);
                shownBefore = app.ShownPage;
            }
        }
    }
}
