/*
 * Shows one notification at a time in a strip docked at the bottom of the owner window, and hides
 * it when its timer ticks. Show displays a note at once, replacing any note already on screen.
 * Queue only stores a note. Each timer tick shows the oldest stored note, or hides the strip when
 * none is waiting. A stored note therefore appears only after a shown note's time runs out.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using libInterface;

namespace libSmartCard.UI
{
    /// <summary>
    /// A notification strip docked in the owner window: shows a header, its lines and an image
    /// for a while; notifications that come while one is showing wait in a queue.
    /// </summary>
    public class ucNotify : UserControl
    {
        private struct Note
        {
            public string Header;
            public string[] Lines;
            public NotifyImages Image;
            public int Duration;
        }

        private readonly Queue<Note> queue = new Queue<Note>();
        private readonly Timer timer = new Timer();
        private readonly Label header = new Label();
        private readonly Label lines = new Label();
        private readonly Label image = new Label();
        private bool showing;

        public ucNotify(Form owner)
        {
            Dock = DockStyle.Bottom;
            Height = 64;
            Visible = false;
            image.Dock = DockStyle.Left;
            image.Width = 24;
            image.Font = new Font(Font, FontStyle.Bold);
            header.Dock = DockStyle.Top;
            header.Font = new Font(Font, FontStyle.Bold);
            lines.Dock = DockStyle.Fill;
            // The fill label is added first because WinForms docks the last-added control first:
            // the image takes the whole left edge, the header the top of the rest, and the lines
            // fill what remains.
            Controls.Add(lines);
            Controls.Add(header);
            Controls.Add(image);
            timer.Tick += delegate { Next(); };
            // Stops the timer so that no tick changes the strip after the owner has closed.
            if (owner != null) owner.FormClosed += delegate { timer.Stop(); };
        }

        public bool isShowing { get { return showing; } }

        public void Queue(string header, string[] message, NotifyImages image, int duration)
        {
            queue.Enqueue(new Note { Header = header, Lines = message, Image = image, Duration = duration });
        }

        public void Show(string header, string[] message, NotifyImages image, int duration)
        {
            this.header.Text = header;
            lines.Text = message == null ? "" : string.Join("\n", message);
            this.image.Text = image == NotifyImages.Image_Error ? "!" : image == NotifyImages.Image_Wait ? "…" : "i";
            this.image.ForeColor = image == NotifyImages.Image_Error ? Color.DarkRed : Color.DarkGreen;
            showing = true;
            Visible = true;
            // Restarting gives the new note its full duration. A duration of zero or less becomes
            // 1 ms, because the timer's interval must be positive.
            timer.Stop();
            timer.Interval = duration > 0 ? duration : 1;
            timer.Start();
        }

        private void Next()
        {
            // Show starts the timer again; when no note is waiting, the timer stays stopped.
            timer.Stop();
            if (queue.Count > 0)
            {
                Note n = queue.Dequeue();
                Show(n.Header, n.Lines, n.Image, n.Duration);
                return;
            }
            showing = false;
            Visible = false;
        }
    }
}
