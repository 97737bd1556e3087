/*
 * Borderless splash form with a cycling progress bar and a small status dot. A timer advances the
 * bar on each tick; it starts when the form is created or shown again and stops in OnClosing.
 * Senders get the window handle through GetHandle, which works from any thread. They then send
 * WM_USER messages whose LParam points to a status string, which WndProc maps to SetEventState.
 * SetEventState redraws the dot and cursor on the UI thread.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using libPCSC;

namespace libCustomUI
{
	public partial class frmStarter : Form
	{
		private const int WM_USER = 0x400;

		private Image imgPending;

		private Image imgActive;

		private Image imgInactive;

		private System.Windows.Forms.Timer tmrDelay;

		private ProgressBar pbTPoint;

		private Panel panel1;

		private PictureBox pbPritazo;

		private PictureBox pbEvent;

		private delegate void SetProgressCallback(int value);

		public frmStarter()
		{
			InitializeComponent();
			Cursor = Cursors.WaitCursor;
			tmrDelay.Enabled = true;
		}

		private void tmrDelay_Tick(object sender, EventArgs e)
		{
			try
			{
				// Raises Value in place; with Maximum 10, reaching 10 sets it back to 0, so
				// successive ticks show 1 to 9 and then 0.
				int value = ++pbTPoint.Value;
				SetProgress(value >= pbTPoint.Maximum ? 0 : value);
			}
			catch (Exception)
			{
			}
		}

		private void SetProgress(int value)
		{
			if (pbTPoint.InvokeRequired)
			{
				Invoke(new SetProgressCallback(SetProgress), new object[] { value });
				return;
			}
			pbTPoint.Value = value;
		}

		protected override void OnClosing(CancelEventArgs e)
		{
			base.OnClosing(e);
			tmrDelay.Stop();
		}

		/// <summary>
		/// A start form shown again after closing starts its timer again.
		/// </summary>
		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);
			if (Visible)
			{
				tmrDelay.Start();
			}
		}

		/// <summary>
		/// Reads Handle through Invoke when called off the UI thread, so the handle is created and
		/// read on the form's own thread.
		/// </summary>
		public IntPtr GetHandle()
		{
			if (InvokeRequired)
			{
				return (IntPtr)Invoke(new Func<IntPtr>(GetHandle));
			}
			return Handle;
		}

		protected override void WndProc(ref Message m)
		{
			base.WndProc(ref m);
			if (HelperClass.IsRunningOnMono() || m.Msg != WM_USER)
			{
				return;
			}
			// LParam must point to a null-terminated UTF-16 string; a string matching none of the
			// three constants changes nothing.
			string message = Marshal.PtrToStringUni(m.LParam);
			if (message == GlobalSuppress.StarterActive)
			{
				SetEventState(true);
			}
			else if (message == GlobalSuppress.StarterIdle)
			{
				SetEventState(false);
			}
			else if (message == GlobalSuppress.StarterPending)
			{
				SetEventState(null);
			}
		}

		private void SetEventState(bool? state)
		{
			if (!HelperClass.IsRunningOnMono())
			{
				if (imgPending == null)
				{
					imgPending = CreateDot(16, 16, Brushes.Yellow);
				}
				if (imgActive == null)
				{
					imgActive = CreateDot(16, 16, Brushes.Green);
				}
				if (imgInactive == null)
				{
					imgInactive = CreateDot(16, 16, Brushes.Transparent);
				}
				if (pbPritazo.InvokeRequired)
				{
					Invoke(new MethodInvoker(() => SetEventState(state)));
					return;
				}
				// null shows the yellow pending dot and keeps the cursor; true shows a green dot
				// with the AppStarting cursor; false shows a transparent dot with the default
				// cursor.
				if (!state.HasValue)
				{
					pbEvent.Image = imgPending;
					pbEvent.Enabled = true;
				}
				else
				{
					Cursor = state.Value ? Cursors.AppStarting : Cursors.Default;
					pbEvent.Visible = true;
					pbEvent.Enabled = true;
					pbEvent.Image = state.Value ? imgActive : imgInactive;
				}
				pbPritazo.Padding = new Padding(10, 5, 10, 5);
			}
			Application.DoEvents();
		}

		private Bitmap CreateDot(int width, int height, Brush fill)
		{
			Bitmap bitmap = new Bitmap(width, height);
			using (Graphics graphics = Graphics.FromImage(bitmap))
			{
				graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
				// Leaves a 2-pixel margin on each side, so a 16 by 16 bitmap gets a 12 by 12
				// circle at (2,2), filled and then outlined in black.
				Rectangle bounds = new Rectangle(2, 2, width - 4, height - 4);
				graphics.FillEllipse(fill, bounds);
				graphics.DrawEllipse(new Pen(Brushes.Black), bounds);
			}
			return bitmap;
		}
	}
}
