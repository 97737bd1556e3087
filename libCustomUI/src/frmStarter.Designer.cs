using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using libInterface;
using libSmartCard;
using System.Threading;

namespace libCustomUI
{
    public partial class frmStarter
    {
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components=null;

        /// <summary>
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Windows Form-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmStarter));
			tmrDelay = new System.Windows.Forms.Timer(this.components);
			pbTPoint = new System.Windows.Forms.ProgressBar();
			panel1 = new System.Windows.Forms.Panel();
			pbPritazo = new System.Windows.Forms.PictureBox();
			pbEvent = new System.Windows.Forms.PictureBox();
			panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(pbPritazo)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(pbEvent)).BeginInit();
			SuspendLayout();
			tmrDelay.Tick += new System.EventHandler(tmrDelay_Tick);
			pbTPoint.Dock = System.Windows.Forms.DockStyle.Bottom;
			pbTPoint.ForeColor = System.Drawing.Color.Goldenrod;
			pbTPoint.Location = new System.Drawing.Point(5, 91);
			pbTPoint.Maximum = 10;
			pbTPoint.Name = "pbTPoint";
			pbTPoint.Size = new System.Drawing.Size(416, 18);
			pbTPoint.Step = 1;
			pbTPoint.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
			pbTPoint.TabIndex = 0;
			panel1.BackColor = System.Drawing.Color.Transparent;
			panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			panel1.Controls.Add(pbEvent);
			panel1.Controls.Add(pbPritazo);
			panel1.Controls.Add(pbTPoint);
			panel1.Dock = System.Windows.Forms.DockStyle.Fill;
			panel1.Location = new System.Drawing.Point(0, 0);
			panel1.Name = "panel1";
			panel1.Padding = new System.Windows.Forms.Padding(5);
			panel1.Size = new System.Drawing.Size(428, 116);
			panel1.TabIndex = 5;
			pbPritazo.Dock = System.Windows.Forms.DockStyle.Fill;
			pbPritazo.Image = (System.Drawing.Image)resources.GetObject("pbPritazo.Image");
			pbPritazo.Location = new System.Drawing.Point(5, 5);
			pbPritazo.Name = "pbPritazo";
			pbPritazo.Size = new System.Drawing.Size(416, 86);
			pbPritazo.TabIndex = 4;
			pbPritazo.TabStop = false;
			pbEvent.Location = new System.Drawing.Point(403, 73);
			pbEvent.Name = "pbEvent";
			pbEvent.Size = new System.Drawing.Size(18, 18);
			pbEvent.TabIndex = 5;
			pbEvent.TabStop = false;
			AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			BackColor = System.Drawing.Color.White;
			base.ClientSize = new System.Drawing.Size(428, 116);
			base.Controls.Add(panel1);
			base.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			base.Name = "frmStarter";
			base.ShowInTaskbar = false;
			base.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			Text = "frmStarter";
			panel1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(pbPritazo)).EndInit();
			((System.ComponentModel.ISupportInitialize)(pbEvent)).EndInit();
            ResumeLayout(false);

        }

        #endregion

    }
}
