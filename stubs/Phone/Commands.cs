// The phone's actions, one a line: tap, type, enter, pick, toggle, answer, back, show, wait, sleep, resume.
using System;
using System.Linq;
using System.Threading;
using Xamarin.Forms;

namespace Phone
{
    /// <summary>
    /// Runs one typed action against the page the app shows. Do splits the verb from the rest of
    /// the line. Need finds the named element through Screen.Find and refuses while an alert is
    /// open. Each action then calls the control's own raise methods or sets its property.
    /// </summary>
    internal static class Commands
    {
        internal static void Do(Application app, string line)
        {
            int space = line.IndexOf(' ');
            string verb = (space < 0 ? line : line.Substring(0, space)).ToLowerInvariant();
            string rest = space < 0 ? "" : line.Substring(space + 1).Trim();
            Page page = app.ShownPage;
            switch (verb)
            {
                case "tap":
                    Tap(page, rest);
                    break;
                case "type":
                    Type(page, rest);
                    break;
                case "enter":
                    Entry entry = (Entry)Need(page, rest, s => s.Element is Entry, "entry").Element;
                    entry.SendCompleted();
                    break;
                case "pick":
                    Pick(page, rest);
                    break;
                case "toggle":
                    Switch sw = (Switch)Need(page, rest, s => s.Element is Switch, "switch").Element;
                    // Unlike tap and type, toggle and pick do not check IsEnabled, so a disabled
                    // switch or picker changes here, though a touch on a device would not change
                    // it.
                    sw.IsToggled = !sw.IsToggled;
                    break;
                case "answer":
                    Answer(rest);
                    break;
                case "back":
                    Back(app, page);
                    break;
                case "show":
                    break;
                case "wait":
                    Wait(rest.Length > 0 ? double.Parse(rest, System.Globalization.CultureInfo.InvariantCulture) : 1);
                    break;
                case "sleep":
                    app.SendSleep();
                    break;
                case "resume":
                    app.SendResume();
                    break;
                default:
                    Console.WriteLine("[phone] commands: tap <text|name>[ #n], type <entry> = <text>, enter <entry>, pick <picker> = <item>, "
                        + "toggle <switch>, answer <button>, back, show, wait [seconds], sleep, resume, quit");
                    break;
            }
        }

        private static Shown Need(Page page, string words, Func<Shown, bool> kind, string what)
        {
            if (PhonePlatform.OpenDialogs.Count > 0)
                throw new InvalidOperationException("an alert is open: answer it first");
            Shown s = Screen.Find(page, words, kind);
            if (s == null)
                throw new InvalidOperationException("no " + what + " '" + words + "' on this page");
            return s;
        }

        private static void Tap(Page page, string words)
        {
            Shown s = Need(page, words, x => x.Element is Button || x.Element is MenuItem || (x.Element is ListView && x.Row != null) || Screen.IsTappable(x.Element), "button, item or tappable");
            Button b = s.Element as Button;
            if (b != null)
            {
                if (!b.IsEnabled)
                    throw new InvalidOperationException("'" + b.Text + "' is disabled");
                b.SendClicked();
                return;
            }
            MenuItem m = s.Element as MenuItem;
            if (m != null)
            {
                m.Activate();
                return;
            }
            if (s.Element is ListView)
            {
                s.List.SendTapped(s.Row);
                return;
            }
            View v = (View)s.Element;
            foreach (TapGestureRecognizer t in v.GestureRecognizers.OfType<TapGestureRecognizer>().ToList())
                t.SendTapped(v);
        }

        private static void Type(Page page, string rest)
        {
            int eq = rest.IndexOf('=');
            if (eq < 0)
                throw new InvalidOperationException("type <entry> = <text>");
            Entry entry = (Entry)Need(page, rest.Substring(0, eq).Trim(), s => s.Element is Entry, "entry").Element;
            if (!entry.IsEnabled)
                throw new InvalidOperationException("the entry is disabled");
            entry.Focus();
            // The whole text is set at once, so TextChanged fires once rather than once per key as
            // with a device's keyboard.
            entry.Text = rest.Substring(eq + 1).Trim();
            entry.Unfocus();
        }

        private static void Pick(Page page, string rest)
        {
            int eq = rest.IndexOf('=');
            if (eq < 0)
                throw new InvalidOperationException("pick <picker> = <item>");
            Picker picker = (Picker)Need(page, rest.Substring(0, eq).Trim(), s => s.Element is Picker, "picker").Element;
            string item = rest.Substring(eq + 1).Trim();
            int index = picker.Items.ToList().FindIndex(i => string.Equals(i, item, StringComparison.OrdinalIgnoreCase));
            if (index < 0)
                index = picker.Items.ToList().FindIndex(i => i.IndexOf(item, StringComparison.OrdinalIgnoreCase) >= 0);
            if (index < 0)
                throw new InvalidOperationException("the picker has no item '" + item + "'");
            picker.Focus();
            picker.SelectedIndex = index;
            picker.Unfocus();
        }

        private static void Answer(string words)
        {
            if (PhonePlatform.OpenDialogs.Count == 0)
                throw new InvalidOperationException("no alert is open");
            PhoneDialog d = PhonePlatform.OpenDialogs[PhonePlatform.OpenDialogs.Count - 1];
            if (d.IsPrompt)
            {
                d.Choose(words);
                return;
            }
            string button = d.Buttons.FirstOrDefault(b => string.Equals(b, words, StringComparison.OrdinalIgnoreCase))
                ?? d.Buttons.FirstOrDefault(b => b.IndexOf(words, StringComparison.OrdinalIgnoreCase) >= 0);
            if (button == null)
                throw new InvalidOperationException("the alert has no button '" + words + "'");
            d.Choose(button);
        }

        /// <summary>The back key: closes an alert, else the page may handle it, else a modal or page is popped.</summary>
        private static void Back(Application app, Page page)
        {
            if (PhonePlatform.OpenDialogs.Count > 0)
            {
                PhoneDialog d = PhonePlatform.OpenDialogs[PhonePlatform.OpenDialogs.Count - 1];
                d.Choose(d.Cancel);
                return;
            }
            if (page.SendBackButtonPressed())
                return;
            if (page.Navigation.NavigationStack.Count > 1 && page.Navigation.NavigationStack.Last() == page)
                page.Navigation.PopAsync();
            else if (page.Navigation.ModalStack.Count > 0)
                page.Navigation.PopModalAsync();
            else
                Console.WriteLine("[phone] this is the first page");
        }

        /// <summary>Lets the UI loop run (timers tick) for a while.</summary>
        private static void Wait(double seconds)
        {
            DateTime end = DateTime.UtcNow.AddSeconds(seconds);
            while (DateTime.UtcNow < end)
            {
                PhonePlatform.Loop.Pump();
                Thread.Sleep(50);
            }
        }
    }
}
