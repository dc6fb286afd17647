// Reads the HTML of the app's reports (design certificates: headings, centred titles, tables of title/value pairs
// and results, rules) into the blocks the PDF is drawn from: lines of text with their heading level, boldness and
// centring, tables of rows of cells, and rules. It is tolerant of the reports' loose HTML (a tag missing its '>').
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;

namespace PlatformServices
{
    internal enum eHtmlBlockKind
    {
        Text,
        Table,
        Rule
    }

    internal sealed class HtmlCell
    {
        internal string Text;
        internal bool Bold;
    }

    internal sealed class HtmlBlock
    {
        internal eHtmlBlockKind Kind;
        internal string Text;
        /// <summary>1 to 6 for h1 to h6, 0 for body text.</summary>
        internal int Heading;
        internal bool Bold;
        internal bool Centered;
        internal List<List<HtmlCell>> Rows = new List<List<HtmlCell>>();
    }

    internal sealed class HtmlBlocks
    {
        // A tag starts with a letter, '/' or '!' (or '?'); any other '<', as in "< 500 kg/m³", is text, as a browser shows it.
        private static readonly Regex sTokens = new Regex("<!--.*?-->|<(/?)([a-zA-Z][a-zA-Z0-9]*)([^>]*)>|<[/!?][^>]*>|(<?[^<]+)", RegexOptions.Singleline);
        private static readonly HashSet<string> sBreaks = new HashSet<string> { "p", "div", "li", "ul", "ol", "center", "body", "html", "caption" };
        private static readonly HashSet<string> sSkipped = new HashSet<string> { "head", "style", "script", "title" };

        private readonly List<HtmlBlock> mBlocks = new List<HtmlBlock>();
        private readonly StringBuilder mText = new StringBuilder();
        private bool mTextBold;
        private int mHeading;
        private int mBold;
        private int mCenter;
        private int mSkip;
        private int mTableDepth;
        private bool mTableRule;
        private HtmlBlock mTable;
        private List<HtmlCell> mRow;
        private StringBuilder mCell;
        private bool mCellBold;

        /// <summary>The blocks of the document, in order.</summary>
        internal static List<HtmlBlock> Read(string html)
        {
            HtmlBlocks reader = new HtmlBlocks();
            foreach (Match token in sTokens.Matches(html ?? ""))
            {
                if (token.Groups[2].Success)
                    reader.Tag(token.Groups[2].Value.ToLowerInvariant(), token.Groups[1].Value == "/", token.Groups[3].Value);
                else if (token.Groups[4].Success && reader.mSkip == 0)
                    reader.Text(WebUtility.HtmlDecode(token.Value));
            }
            reader.EndText();
            reader.EndTable();
            return reader.mBlocks;
        }

        private void Tag(string name, bool closing, string attributes)
        {
            if (sSkipped.Contains(name))
            {
                mSkip = Math.Max(0, mSkip + (closing ? -1 : 1));
                return;
            }
            if (mSkip > 0)
                return;
            if (name.Length == 2 && name[0] == 'h' && char.IsDigit(name[1]))
            {
                EndText();
                mHeading = closing ? 0 : name[1] - '0';
            }
            else if (name == "b" || name == "strong")
                mBold = Math.Max(0, mBold + (closing ? -1 : 1));
            else if (name == "br")
            {
                if (mCell != null)
                    mCell.Append('\n');
                else
                    EndText();
            }
            else if (name == "hr")
            {
                EndText();
                mBlocks.Add(new HtmlBlock { Kind = eHtmlBlockKind.Rule });
            }
            else if (name == "table")
                Table(closing);
            else if (name == "tr" || name == "td" || name == "th")
                TableCell(name, closing, attributes);
            else if (sBreaks.Contains(name))
            {
                EndText();
                if (name == "center")
                    mCenter = Math.Max(0, mCenter + (closing ? -1 : 1));
            }
        }

        private void Table(bool closing)
        {
            if (!closing)
            {
                if (mTableDepth++ == 0)
                {
                    EndText();
                    mTable = new HtmlBlock { Kind = eHtmlBlockKind.Table, Centered = mCenter > 0 };
                    mTableRule = false;
                }
                else if (mCell != null)
                    mCell.Append(' ');
            }
            else if (mTableDepth > 0 && --mTableDepth == 0)
                EndTable();
        }

        private void TableCell(string name, bool closing, string attributes)
        {
            if (mTableDepth == 0)
                return;
            if (mTableDepth > 1)
            {
                mCell?.Append(' ');
                return;
            }
            EndCell();
            if (name == "tr")
            {
                EndRow();
                if (!closing)
                    mRow = new List<HtmlCell>();
            }
            else if (!closing)
            {
                if (mRow == null)
                    mRow = new List<HtmlCell>();
                mCell = new StringBuilder();
                mCellBold = name == "th";
                if (attributes.IndexOf("border-bottom", StringComparison.OrdinalIgnoreCase) >= 0)
                    mTableRule = true;
            }
        }

        private void Text(string text)
        {
            if (mTableDepth > 0)
            {
                if (mCell == null)
                    return;
                mCell.Append(text);
                if (mBold > 0 && text.Trim().Length > 0)
                    mCellBold = true;
                return;
            }
            if (mText.ToString().Trim().Length == 0 && text.Trim().Length > 0)
                mTextBold = mBold > 0;
            mText.Append(text);
        }

        private void EndText()
        {
            string text = Collapse(mText.ToString());
            mText.Clear();
            if (text.Length > 0)
                mBlocks.Add(new HtmlBlock { Kind = eHtmlBlockKind.Text, Text = text, Heading = mHeading, Bold = mTextBold || mHeading > 0, Centered = mCenter > 0 });
        }

        private void EndCell()
        {
            if (mCell == null)
                return;
            string text = string.Join("\n", mCell.ToString().Split('\n').Select(Collapse));
            mRow.Add(new HtmlCell { Text = text.Trim('\n'), Bold = mCellBold });
            mCell = null;
        }

        private void EndRow()
        {
            if (mRow != null && mTable != null && mRow.Any(c => c.Text.Length > 0))
                mTable.Rows.Add(mRow);
            mRow = null;
        }

        private void EndTable()
        {
            EndCell();
            EndRow();
            if (mTable == null)
                return;
            if (mTable.Rows.Count > 0)
                mBlocks.Add(mTable);
            else if (mTableRule)
                mBlocks.Add(new HtmlBlock { Kind = eHtmlBlockKind.Rule });
            mTable = null;
            mTableDepth = 0;
        }

        private static string Collapse(string text)
        {
            return Regex.Replace(text, "\\s+", " ").Trim();
        }
    }
}
