// The phone's screen: writes the page on top as text (title, toolbar, each visible element in order) and
// finds the element a command names, by its text, x:Name, placeholder or title (an input also by its labels).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using SkiaSharp.Views.Forms;
using Xamarin.Forms;

namespace Phone
{
    /// <summary>An element shown on the screen, with what the user reads on it.</summary>
    internal sealed class Shown
    {
        internal Element Element;
        internal ListView List;
        internal ListViewRow Row;
        internal int Depth;
        internal string Text;
    }

    internal static class Screen
    {
        /// <summary>The page's elements in the order they are shown, hidden ones left out.</summary>
        internal static List<Shown> Walk(Page page)
        {
            List<Shown> all = new List<Shown>();
            foreach (ToolbarItem t in ToolbarItems(page))
                all.Add(new Shown { Element = t, Text = t.Text ?? t.Icon?.File });
            Walk(page, 0, all, null, null);
            return all;
        }

        internal static IEnumerable<ToolbarItem> ToolbarItems(Page page)
        {
            List<ToolbarItem> items = new List<ToolbarItem>(page.ToolbarItems);
            for (Element e = page.Parent; e != null; e = e.Parent)
            {
                NavigationPage n = e as NavigationPage;
                if (n != null)
                    items.AddRange(n.ToolbarItems);
            }
            return items;
        }

        private static void Walk(Element e, int depth, List<Shown> all, ListView list, ListViewRow row)
        {
            VisualElement v = e as VisualElement;
            if (v != null && !v.IsVisible)
                return;
            string text = Describe(e);
            if (text != null)
                all.Add(new Shown { Element = e, Depth = depth, Text = text, List = list, Row = row });
            ListView lv = e as ListView;
            if (lv != null)
            {
                foreach (ListViewRow r in lv.Rows)
                {
                    all.Add(new Shown { Element = lv, List = lv, Row = r, Depth = depth + 1, Text = RowText(r) });
                    Walk(r.Cell, depth + 2, all, lv, r);
                }
                return;
            }
            if (e is Cell && row != null)
            {
                // Row texts are shown on the row line; only the row's buttons and entries get lines of their own.
                foreach (Element c in e.LogicalChildren)
                    WalkActionable(c, depth, all, list, row);
                return;
            }
            foreach (Element c in e.LogicalChildren)
                Walk(c, depth + (text != null ? 1 : 0), all, list, row);
        }

        private static void WalkActionable(Element e, int depth, List<Shown> all, ListView list, ListViewRow row)
        {
            VisualElement v = e as VisualElement;
            if (v != null && !v.IsVisible)
                return;
            if (e is Button || e is Entry || e is Picker || e is Switch || IsTappable(e))
                all.Add(new Shown { Element = e, Depth = depth, Text = Describe(e), List = list, Row = row });
            foreach (Element c in e.LogicalChildren)
                WalkActionable(c, depth, all, list, row);
        }

        internal static bool IsTappable(Element e)
        {
            View v = e as View;
            return v != null && v.GestureRecognizers.OfType<TapGestureRecognizer>().Any();
        }

        private static string Name(Element e)
        {
            return string.IsNullOrEmpty(e.StyleId) ? "" : " (" + e.StyleId + ")";
        }

        /// <summary>One line for an element, or null for layouts that only hold others.</summary>
        private static string Describe(Element e)
        {
            string tap = IsTappable(e) ? " [tap]" : "";
            string off = e is VisualElement && !((VisualElement)e).IsEnabled ? " (disabled)" : "";
            Label label = e as Label;
            if (label != null)
                return "label" + Name(e) + ": " + label.DisplayText + tap;
            Button button = e as Button;
            if (button != null)
                return "[" + (button.Text ?? button.Image?.File ?? "") + "]" + Name(e) + off;
            Entry entry = e as Entry;
            if (entry != null)
                return "entry" + Name(e) + ": \"" + entry.Text + "\"" + (string.IsNullOrEmpty(entry.Text) && entry.Placeholder != null ? " <" + entry.Placeholder + ">" : "") + off;
            Picker picker = e as Picker;
            if (picker != null)
                return "picker" + Name(e) + (picker.Title != null ? " " + picker.Title : "") + ": " + (picker.SelectedIndex >= 0 && picker.SelectedIndex < picker.Items.Count ? picker.Items[picker.SelectedIndex] : "(none)")
                    + " of " + string.Join(" | ", picker.Items) + off;
            Switch sw = e as Switch;
            if (sw != null)
                return "switch" + Name(e) + ": " + (sw.IsToggled ? "on" : "off") + off;
            Image image = e as Image;
            if (image != null)
                return "image" + Name(e) + ": " + image.Source + tap;
            WebView web = e as WebView;
            if (web != null)
                return "web" + Name(e) + ": " + WebText(web.Source) + (web.Source is UrlWebViewSource ? " - " + (web.LoadFailure != null ? "failed: " + web.LoadFailure
                    : web.LoadedContent != null ? "loaded " + web.LoadedContent.Length + " bytes, " + web.LoadedType : "not loaded") : "");
            ProgressBar progress = e as ProgressBar;
            if (progress != null)
                return "progress: " + Math.Round(progress.Progress * 100) + "%";
            SKCanvasView canvas = e as SKCanvasView;
            if (canvas != null)
                return "picture " + canvas.CanvasSize.Width + "x" + canvas.CanvasSize.Height + (canvas.LastPicture != null ? " (" + canvas.LastPicture.Length + " bytes PNG)" : " (not painted)");
            ListView list = e as ListView;
            if (list != null)
                return "list" + Name(e) + ": " + list.Rows.Count(r => !r.IsGroupHeader) + " items";
            if (tap != "")
                return e.GetType().Name + Name(e) + tap;
            return null;
        }

        private static string WebText(WebViewSource source)
        {
            UrlWebViewSource url = source as UrlWebViewSource;
            if (url != null)
                return url.Url;
            HtmlWebViewSource html = source as HtmlWebViewSource;
            if (html == null || html.Html == null)
                return "(empty)";
            string text = Regex.Replace(html.Html, "<(script|style)[^>]*>.*?</\\1>", " ", RegexOptions.Singleline | RegexOptions.IgnoreCase);
            text = Regex.Replace(text, "<br\\s*/?>|</p>|</tr>|</h\\d>|</div>", "\n", RegexOptions.IgnoreCase);
            text = Regex.Replace(text, "<[a-zA-Z/!?][^>]*>", " ");
            text = System.Net.WebUtility.HtmlDecode(text);
            IEnumerable<string> lines = text.Split('\n').Select(l => Regex.Replace(l, "\\s+", " ").Trim()).Where(l => l.Length > 0);
            return "\n      " + string.Join("\n      ", lines);
        }

        /// <summary>A row's text: a text cell's text, else the texts of the labels in its view.</summary>
        internal static string RowText(ListViewRow row)
        {
            TextCell tc = row.Cell as TextCell;
            string text;
            if (tc != null)
                text = tc.Text + (string.IsNullOrEmpty(tc.Detail) ? "" : " - " + tc.Detail);
            else
                text = string.Join("  ", Texts(row.Cell));
            return (row.IsGroupHeader ? "# " : "- ") + text;
        }

        private static IEnumerable<string> Texts(Element e)
        {
            VisualElement v = e as VisualElement;
            if (v != null && !v.IsVisible)
                yield break;
            Label l = e as Label;
            if (l != null && !string.IsNullOrEmpty(l.DisplayText))
                yield return l.DisplayText;
            foreach (Element c in e.LogicalChildren)
                foreach (string s in Texts(c))
                    yield return s;
        }

        internal static void Print(Application app)
        {
            Page page = app.ShownPage;
            if (page == null)
            {
                Console.WriteLine("(no page)");
                return;
            }
            Page root = app.MainPage;
            int nav = page.Navigation.NavigationStack.Count;
            int modal = page.Navigation.ModalStack.Count;
            Console.WriteLine("==== " + (page.Title ?? page.GetType().Name) + " ====" + (nav > 1 ? " (back: " + (nav - 1) + ")" : "") + (modal > 0 ? " (modal " + modal + ")" : ""));
            List<Shown> shown = Walk(page);
            List<Shown> tools = shown.Where(s => s.Element is ToolbarItem).ToList();
            if (tools.Count > 0)
                Console.WriteLine("toolbar: " + string.Join(" ", tools.Select(t => "[" + t.Text + "]")));
            foreach (Shown s in shown.Where(s => !(s.Element is ToolbarItem)))
                Console.WriteLine(new string(' ', 2 * s.Depth) + s.Text);
            foreach (PhoneDialog d in PhonePlatform.OpenDialogs)
                PrintDialog(d);
        }

        internal static void PrintDialog(PhoneDialog d)
        {
            if (d.IsPrompt)
            {
                Console.WriteLine("** PROMPT: " + d.Title + (d.Message != null ? " - " + d.Message : ""));
                Console.WriteLine("   answer with: answer <text> (back cancels)");
                return;
            }
            Console.WriteLine((d.IsActionSheet ? "** ACTION SHEET: " : "** ALERT: ") + d.Title + (d.Message != null ? " - " + d.Message : ""));
            Console.WriteLine("   answer with: " + string.Join(" ", d.Buttons.Select(b => "[" + b + "]")));
        }

        /// <summary>The n-th (from 1) shown element the words name, exact matches before partial ones.</summary>
        internal static Shown Find(Page page, string words, Func<Shown, bool> kind)
        {
            int nth = 1;
            Match m = Regex.Match(words, "^(.*?)\\s*#(\\d+)$");
            if (m.Success)
            {
                words = m.Groups[1].Value;
                nth = int.Parse(m.Groups[2].Value);
            }
            List<Shown> candidates = Walk(page).Where(kind).ToList();
            if (words == "")
                return nth <= candidates.Count ? candidates[nth - 1] : null;
            List<Shown> exact = candidates.Where(s => Keys(s).Any(k => string.Equals(k, words, StringComparison.OrdinalIgnoreCase))).ToList();
            List<Shown> found = exact.Count > 0 ? exact : candidates.Where(s => Keys(s).Any(k => k.IndexOf(words, StringComparison.OrdinalIgnoreCase) >= 0)).ToList();
            return nth <= found.Count ? found[nth - 1] : null;
        }

        private static IEnumerable<string> Keys(Shown s)
        {
            Element e = s.Element;
            if (!string.IsNullOrEmpty(e.StyleId))
                yield return e.StyleId;
            if (s.Row != null && e is ListView)
                yield return RowText(s.Row).Substring(2);
            string text = (e as Button)?.Text ?? (e as Label)?.DisplayText ?? (e as MenuItem)?.Text ?? (e as Entry)?.Placeholder ?? (e as Picker)?.Title;
            if (text != null)
                yield return text;
            // An input is also named by the labels beside it in its layout (a data-entry field's caption).
            if ((e is Entry || e is Picker || e is Switch) && e.Parent is Layout<View> layout)
                foreach (Label label in layout.Children.OfType<Label>())
                    if (!string.IsNullOrEmpty(label.DisplayText))
                        yield return label.DisplayText;
            string icon = (e as ToolbarItem)?.Icon?.File ?? (e as Button)?.Image?.File ?? ((e as Image)?.Source as FileImageSource)?.File;
            if (icon != null)
            {
                yield return icon;
                yield return System.IO.Path.GetFileNameWithoutExtension(icon);
            }
        }
    }
}
