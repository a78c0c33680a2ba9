/*
 * Rebuilds the block's inline content each time Text is set. BuildInlines scans the string once
 * and collects plain characters in a buffer, which AddText flushes as runs and line breaks
 * whenever a command starts or the text ends. AddLink adds a hyperlink whose Click handler passes
 * the address to LinkClick subscribers. The bold flag is local to one scan, so every new Text
 * starts in normal weight.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

/// <summary>
/// A TextBlock whose Text takes a small markup: "\*" starts a bullet, "\!" switches bold on and
/// off, and "\@" starts a link that runs to "|" ("\@Home page: https://host/|"); the address is
/// the part from "http" on. Clicking a link raises LinkClick.
/// </summary>
internal class MarkupTextBlock : TextBlock
{
    private string _text;

    public delegate void LinkClickHandler(MarkupTextBlock sender, LinkClickEventArgs e);

    public event LinkClickHandler LinkClick;

    /// <summary>
    /// When this is null the hyperlink keeps its default foreground.
    /// </summary>
    public Brush LinkForeground { get; set; }

    /// <summary>
    /// This hides TextBlock.Text instead of overriding it, so setting Text through a
    /// TextBlock-typed reference skips the markup parsing.
    /// </summary>
    public new string Text
    {
        get { return _text; }
        set
        {
            _text = value;
            BuildInlines();
        }
    }

    private void BuildInlines()
    {
        Inlines.Clear();
        if (string.IsNullOrEmpty(_text))
            return;

        var buffer = new StringBuilder();
        bool bold = false;
        int i = 0;
        while (i < _text.Length)
        {
            // A backslash before any other character, or at the very end, is kept as ordinary
            // text.
            if (_text[i] == '\\' && i + 1 < _text.Length && "*!@".IndexOf(_text[i + 1]) >= 0)
            {
                // The pending text is flushed before the command takes effect, so it keeps the
                // bold state it was written in.
                AddText(buffer, bold);
                char command = _text[i + 1];
                i += 2;

                if (command == '*')
                {
                    Inlines.Add(new Run("\u2022 "));
                }
                else if (command == '!')
                {
                    bold = !bold;
                }
                else
                {
                    int end = _text.IndexOf('|', i);
                    if (end < 0)
                        end = _text.Length;

                    AddLink(_text.Substring(i, end - i));
                    i = end + 1;
                }

                continue;
            }

            buffer.Append(_text[i]);
            i++;
        }

        AddText(buffer, bold);
    }

    private void AddText(StringBuilder buffer, bool bold)
    {
        if (buffer.Length == 0)
            return;

        // "\r\n" is reduced to "\n" first so that no "\r" is left at the end of a run; an empty
        // line adds only its LineBreak.
        string[] lines = buffer.ToString().Replace("\r\n", "\n").Split('\n');
        for (int i = 0; i < lines.Length; i++)
        {
            if (i > 0)
                Inlines.Add(new LineBreak());

            if (lines[i].Length > 0)
                Inlines.Add(new Run(lines[i]) { FontWeight = bold ? FontWeights.Bold : FontWeights.Normal });
        }

        buffer.Clear();
    }

    private void AddLink(string segment)
    {
        int start = segment.IndexOf("http", StringComparison.Ordinal);
        // A segment without "http" uses its whole trimmed text as both the shown label and the
        // reported address.
        string uri = start >= 0 ? segment.Substring(start).Trim() : segment.Trim();
        if (start > 0)
            Inlines.Add(new Run(segment.Substring(0, start)));

        var link = new Hyperlink(new Run(uri));
        if (LinkForeground != null)
            link.Foreground = LinkForeground;

        link.Click += (sender, e) =>
        {
            // The handler is copied to a local so an unsubscribe between the check and the call
            // cannot leave it null.
            LinkClickHandler handler = LinkClick;
            if (handler != null)
                handler(this, new LinkClickEventArgs(uri));
        };
        Inlines.Add(link);
    }

    public class LinkClickEventArgs : EventArgs
    {
        public LinkClickEventArgs(string uri)
        {
            Uri = uri;
        }

        public string Uri { get; private set; }
    }
}
