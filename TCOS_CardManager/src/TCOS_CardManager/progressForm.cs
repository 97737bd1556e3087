/*
 * Shows a borderless splash window with a looping progress bar and a small status dot. While the
 * form is visible its timer runs, each tick advances the bar by one, and drawProgressBar moves the
 * work to the UI thread, raises the window and pumps messages. WndProc reads a Unicode string from
 * the LParam of WM_USER messages and maps three known strings to TestIndicatorPerform(true, false
 * or null), which swaps lazily built circle bitmaps into pictureBox2. Closing the form restores
 * the cursor and hides it.
 */
using App.Strings;
using libPCSC;
using libSmartCard;
using libSmartCard.UI;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace TCOS_CardManager
{
    public class progressForm : Form
    {
        /// <summary>
        /// Nachricht, über die der Zustand der Verarbeitung gemeldet wird (WM_USER).
        /// </summary>
        private const int WM_USER = 0x0400;

        /// <summary>
        /// Lets drawProgressBar call itself again through Invoke when it is reached from a thread
        /// other than the UI thread.
        /// </summary>
        private delegate void ProgressCallback(int value);

        private IContainer components = null;
        private System.Windows.Forms.Timer timerProgress;
        private PictureBox pictureBox1;
        private Label label1;
        private ProgressBar progressBar;
        private PictureBox pictureBox2;

        public progressForm(Languages l)
        {
            InitializeComponent();
            Cursor = Cursors.WaitCursor;

            // Ties the timer to visibility, so hiding the form stops the animation and showing it
            // restarts it.
            VisibleChanged += delegate { timerProgress.Enabled = Visible; };
            updateLanguage(l);
        }

        #region Animation des Fortschrittsbalkens
        private void timerProgress_Tick(object sender, EventArgs e)
        {
            // The new value is assigned before the check. For example, with Maximum 20 a tick from
            // 19 sets 20, then 20 >= 20 resets the bar to 0, so the bar loops from 0 to 20. The >
            // 1000 test only matters if Maximum is set above 1000.
            int value = progressBar.Value + 1;
            progressBar.Value = value;
            if (value >= progressBar.Maximum || value > 1000)
            {
                drawProgressBar(0);
            }
            else
            {
                drawProgressBar(value);
            }
        }

        /// <summary>
        /// Setzt den Fortschrittsbalken auf den angegebenen Wert und bringt das Fenster in den Vordergrund.
        /// </summary>
        /// <param name="value">Punkt auf dem die Markierung gezeichnet werden soll.</param>
        private void drawProgressBar(int value)
        {
            if (this.progressBar.InvokeRequired == true)
            {
            ProgressCallback delegateMethod = new ProgressCallback(drawProgressBar);
            this.Invoke(delegateMethod, new object[] { value });
            return;
            }

            this.progressBar.Value = value;
            Visible = true;
            TopMost = true;
            this.BringToFront();

            // Processes queued messages so the bar repaints at once, even while the UI thread is
            // busy. Handlers such as WndProc can run re-entrantly inside this call.
            Application.DoEvents();
        }

        /// <summary>
        /// Setzt beim Schließen den Cursor zurück und blendet das Fenster aus.
        /// </summary>
        /// <param name="sender">Aufrufer der Methode, wird unabhängig vom Typ akzeptiert.</param>
        /// <param name="e">Informationen über das Ereignis FormClosing.</param>
        private void progressForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Runs on every close, including a close started by double-clicking the form.
            Cursor = Cursors.Default;
            Visible = false;
            TopMost = false;
        }
        #endregion

        #region Aktualisierung der Mehrsprachenfähigkeit
        public void updateLanguage(Languages l)
        {
            // Only Dutch gets its own text. Every other language uses the same string that
            // InitializeComponent sets as the default.
            if (l == Languages._nl)
            {
                label1.Text = StringTable.GetString583();
            }
            else
            {
                label1.Text = StringTable.GetString582();
            }
        }
        #endregion

        #region Animieren des Icons
        Bitmap _MyGreen = null;
        Bitmap _MyYellow = null;
        Bitmap _MyTransparent = null;

        /// <summary>
        /// Schliesst das aktuelle Progress-Fenster bei einem DoubleClick.
        /// </summary>
        /// <param name="sender">Informationen zum Absender des Events.</param>
        /// <param name="e">Argumente des Events</param>
        private void Progress_DoubleClick(object sender, EventArgs e)
        {
            this.Close();
        }

        protected override void WndProc(ref Message m)
        {                                     
            // Normal message handling runs first; the WM_USER check only adds to it.
            base.WndProc(ref m);

            if (m.Msg == WM_USER)
            {
                string lparam = Marshal.PtrToStringUni(m.LParam);

                // Text that matches none of the three strings leaves the indicator unchanged.
                if (lparam == StringTable.GetString152())
                {
                    TestIndicatorPerform(true);
                }
                else if (lparam == StringTable.GetString587())
                {
                    TestIndicatorPerform(false);
                }
                else if (lparam == StringTable.GetString58())
                {
                    TestIndicatorPerform(null);
                }
            }
        }

        /// <summary>
        /// Zeigt den Zustand der Verarbeitung als farbige Anzeige an.
        /// </summary>
        /// <param name="performing">
        /// True : Die Verarbeitung läuft, die Anzeige ist grün.
        /// False: Die Verarbeitung ist beendet, die Anzeige ist transparent.
        /// NULL : Die Verarbeitung wurde abgebrochen, die Anzeige ist gelb.</param>
        private void TestIndicatorPerform(bool? performing)
        {
            // On Mono the bitmaps and pictureBox2 are never touched, and only DoEvents runs.
            if (!HelperClass.IsRunningOnMono())
            {
                // Noch nicht erzeugte Grafiken anlegen.
                if (_MyYellow == null)
                    _MyYellow = this.MyBitmap(16, 16, Brushes.Yellow);

                if (_MyGreen == null)
                    _MyGreen = this.MyBitmap(16, 16, Brushes.Green);

                if (_MyTransparent == null)
                    _MyTransparent = this.MyBitmap(16, 16, Brushes.Transparent);

                if (this.InvokeRequired)
                {
                    // Re-enters on the UI thread with the same argument. The bitmaps already exist
                    // by then, so that pass skips their creation.
                    this.Invoke(new MethodInvoker(delegate() { TestIndicatorPerform(performing); }));
                    return;
                }

                // The null case sets only the yellow image. Unlike the other two cases, it changes
                // neither the cursor nor Visible.
                if (!performing.HasValue)
                {
                    this.pictureBox2.Image = _MyYellow;
                    this.pictureBox2.Enabled = true;
                }
                else
                {
                    // Cursor setzen
                    if (performing.Value)
                        this.Cursor = Cursors.AppStarting;
                    else
                        this.Cursor = Cursors.Default;

                    pictureBox2.Visible = true;
                    pictureBox2.Enabled = true;
                    if (performing.Value)
                        pictureBox2.Image = _MyGreen;
                    else
                        pictureBox2.Image = _MyTransparent;

                }

                // Reapplied on every call, so it has no cumulative effect.
                pictureBox2.Padding = new Padding(10, 5, 10, 5);
            }

            Application.DoEvents();
        }
        /// <summary>
        /// Bitmap einer Kreisanzeige in der angegeben Farbe anlegen.
        /// </summary>
        /// <param name="width">Breite der Grafik.</param>
        /// <param name="height">Höhe der Grafik.</param>
        /// <param name="brush">Farbe des Kreises.</param>
        /// <returns>Das Bitmap mit dem Kreis.</returns>
        private Bitmap MyBitmap(int width, int height, Brush brush)
        {
            // The rectangle is inset by 2 px on each side. For 16x16 this gives a 12x12 circle at
            // (2,2), which leaves room for the black 1 px outline.
            var bitmap = new Bitmap(width, height);
            using (var graphics = Graphics.FromImage(bitmap))
            {
                graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                var r = new Rectangle(2, 2, width - 4, height - 4);
                graphics.FillEllipse(brush, r);
                using (Pen pen = new Pen(Brushes.Black))
                    graphics.DrawEllipse(pen, r);  // 1px border width
            }
            return bitmap;
        }
        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components owns timerProgress, so disposing it also disposes the timer. Child
            // controls are released through base.Dispose.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The timer's Interval is never set, so it keeps the WinForms default of 100 ms, and one
        /// 0-to-20 sweep takes about two seconds. BackColor and TransparencyKey are both white, so
        /// the form background is see-through and only the controls appear.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(progressForm));
            this.timerProgress = new System.Windows.Forms.Timer(this.components);
            this.pictureBox1 = new PictureBox();
            this.label1 = new Label();
            this.progressBar = new ProgressBar();
            this.pictureBox2 = new PictureBox();
            ((ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((ISupportInitialize)(this.pictureBox2)).BeginInit();
            this.SuspendLayout();
            this.timerProgress.Tick += new EventHandler(this.timerProgress_Tick);
            this.pictureBox1.Image = (Image)resources.GetObject(StringTable.GetString588());
            this.pictureBox1.Location = new Point(93, 3);
            this.pictureBox1.Name = StringTable.GetString589();
            this.pictureBox1.Size = new Size(65, 46);
            this.pictureBox1.TabIndex = 2;
            this.pictureBox1.TabStop = false;
            this.label1.AutoSize = true;
            this.label1.Location = new Point(90, 54);
            this.label1.Name = StringTable.GetString590();
            this.label1.Size = new Size(63, 13);
            this.label1.TabIndex = 3;
            this.label1.Text = StringTable.GetString582();
            this.progressBar.Dock = DockStyle.Bottom;
            this.progressBar.ForeColor = Color.Goldenrod;
            this.progressBar.Location = new Point(0, 75);
            this.progressBar.Maximum = 20;
            this.progressBar.Name = StringTable.GetString591();
            this.progressBar.Size = new Size(259, 18);
            this.progressBar.Step = 1;
            this.progressBar.Style = ProgressBarStyle.Continuous;
            this.progressBar.TabIndex = 4;
            this.pictureBox2.Location = new Point(242, 3);
            this.pictureBox2.Name = StringTable.GetString592();
            this.pictureBox2.Size = new Size(16, 16);
            this.pictureBox2.TabIndex = 5;
            this.pictureBox2.TabStop = false;
            this.AutoScaleDimensions = new SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            this.ClientSize = new Size(259, 93);
            this.Controls.Add(this.pictureBox2);
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.pictureBox1);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = StringTable.GetString593();
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = StringTable.GetString593();
            this.TransparencyKey = Color.White;
            this.FormClosing += new FormClosingEventHandler(this.progressForm_FormClosing);
            this.DoubleClick += new EventHandler(this.Progress_DoubleClick);
            ((ISupportInitialize)(this.pictureBox1)).EndInit();
            ((ISupportInitialize)(this.pictureBox2)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
