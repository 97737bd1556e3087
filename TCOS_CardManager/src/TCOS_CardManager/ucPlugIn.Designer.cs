using App.Strings;

namespace TCOS_CardManager
{
    partial class ucPlugIn
    {
		private static string columnKeyName = StringTable.GetString601();

		private static string columnKeyRanking = StringTable.GetString541();

		private static string columnKeyProfessional = StringTable.GetString546();

		private static string columnKeyDocumentation = StringTable.GetString602();
		/// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Komponenten-Designer generierter Code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
			this.components = new global::System.ComponentModel.Container();
			global::System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle = new global::System.Windows.Forms.DataGridViewCellStyle();
			global::System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new global::System.Windows.Forms.DataGridViewCellStyle();
			global::System.ComponentModel.ComponentResourceManager componentResourceManager = new global::System.ComponentModel.ComponentResourceManager(typeof(global::TCOS_CardManager.ucPlugIn));
			this.dgvPlugins = new global::System.Windows.Forms.DataGridView();
			this.columnRanking = new global::System.Windows.Forms.DataGridViewTextBoxColumn();
			this.columnPicture = new global::System.Windows.Forms.DataGridViewImageColumn();
			this.columnProfessional = new global::System.Windows.Forms.DataGridViewCheckBoxColumn();
			this.columnName = new global::System.Windows.Forms.DataGridViewTextBoxColumn();
			this.columnVersion = new global::System.Windows.Forms.DataGridViewTextBoxColumn();
			this.columnDescription = new global::System.Windows.Forms.DataGridViewTextBoxColumn();
			this.columnDocumentation = new global::System.Windows.Forms.DataGridViewLinkColumn();
			this.panel1 = new global::System.Windows.Forms.Panel();
			this._DescriptionLabel = new global::System.Windows.Forms.Label();
			this.toolStrip1 = new global::System.Windows.Forms.ToolStrip();
			this._ActivatePlugIn = new global::System.Windows.Forms.ToolStripButton();
			this._DeactivatePlugIn = new global::System.Windows.Forms.ToolStripButton();
			this._ShowDocumentation = new global::System.Windows.Forms.ToolStripButton();
			this.ilPluginState = new global::System.Windows.Forms.ImageList(this.components);
			((global::System.ComponentModel.ISupportInitialize)(this.dgvPlugins)).BeginInit();
			this.panel1.SuspendLayout();
			this.toolStrip1.SuspendLayout();
			this.SuspendLayout();
			this.dgvPlugins.AllowUserToAddRows = false;
			this.dgvPlugins.AllowUserToDeleteRows = false;
			this.dgvPlugins.AllowUserToResizeRows = false;
			dataGridViewCellStyle.BackColor = global::System.Drawing.Color.BlanchedAlmond;
			this.dgvPlugins.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle;
			this.dgvPlugins.AutoSizeColumnsMode = global::System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
			this.dgvPlugins.AutoSizeRowsMode = global::System.Windows.Forms.DataGridViewAutoSizeRowsMode.DisplayedCells;
			this.dgvPlugins.BackgroundColor = global::System.Drawing.Color.White;
			this.dgvPlugins.BorderStyle = global::System.Windows.Forms.BorderStyle.None;
			this.dgvPlugins.CellBorderStyle = global::System.Windows.Forms.DataGridViewCellBorderStyle.None;
			this.dgvPlugins.ColumnHeadersBorderStyle = global::System.Windows.Forms.DataGridViewHeaderBorderStyle.Sunken;
			this.dgvPlugins.ColumnHeadersHeightSizeMode = global::System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dgvPlugins.Columns.AddRange(new global::System.Windows.Forms.DataGridViewColumn[]
			{
				this.columnRanking,
				this.columnPicture,
				this.columnProfessional,
				this.columnName,
				this.columnVersion,
				this.columnDescription,
				this.columnDocumentation
			});
			this.dgvPlugins.Dock = global::System.Windows.Forms.DockStyle.Fill;
			this.dgvPlugins.Location = new global::System.Drawing.Point(0, 78);
			this.dgvPlugins.MultiSelect = false;
			this.dgvPlugins.Name = StringTable.GetString599();
			this.dgvPlugins.RowHeadersVisible = false;
			this.dgvPlugins.SelectionMode = global::System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.dgvPlugins.Size = new global::System.Drawing.Size(707, 326);
			this.dgvPlugins.TabIndex = 3;
			this.dgvPlugins.SelectionChanged += new global::System.EventHandler(this.dgvPlugins_SelectionChanged);
			this.columnRanking.AutoSizeMode = global::System.Windows.Forms.DataGridViewAutoSizeColumnMode.DisplayedCells;
			this.columnRanking.HeaderText = StringTable.GetString541();
			this.columnRanking.MaxInputLength = 6;
			this.columnRanking.Name = StringTable.GetString541();
			this.columnRanking.Width = 72;
			this.columnPicture.AutoSizeMode = global::System.Windows.Forms.DataGridViewAutoSizeColumnMode.DisplayedCells;
			this.columnPicture.HeaderText = StringTable.GetString600();
			this.columnPicture.Name = StringTable.GetString600();
			this.columnPicture.ReadOnly = true;
			this.columnPicture.Resizable = global::System.Windows.Forms.DataGridViewTriState.True;
			this.columnPicture.Width = 51;
			this.columnProfessional.AutoSizeMode = global::System.Windows.Forms.DataGridViewAutoSizeColumnMode.DisplayedCells;
			this.columnProfessional.HeaderText = StringTable.GetString546();
			this.columnProfessional.Name = StringTable.GetString546();
			this.columnProfessional.Width = 70;
			this.columnName.AutoSizeMode = global::System.Windows.Forms.DataGridViewAutoSizeColumnMode.DisplayedCells;
			this.columnName.HeaderText = StringTable.GetString548();
			this.columnName.Name = StringTable.GetString601();
			this.columnName.ReadOnly = true;
			this.columnName.Width = 60;
			this.columnVersion.AutoSizeMode = global::System.Windows.Forms.DataGridViewAutoSizeColumnMode.DisplayedCells;
			dataGridViewCellStyle2.Alignment = global::System.Windows.Forms.DataGridViewContentAlignment.TopCenter;
			this.columnVersion.DefaultCellStyle = dataGridViewCellStyle2;
			this.columnVersion.HeaderText = StringTable.GetString453();
			this.columnVersion.Name = StringTable.GetString453();
			this.columnVersion.ReadOnly = true;
			this.columnVersion.SortMode = global::System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			this.columnVersion.Width = 48;
			this.columnDescription.AutoSizeMode = global::System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.columnDescription.HeaderText = StringTable.GetString551();
			this.columnDescription.Name = StringTable.GetString551();
			this.columnDescription.ReadOnly = true;
			this.columnDescription.SortMode = global::System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			this.columnDocumentation.AutoSizeMode = global::System.Windows.Forms.DataGridViewAutoSizeColumnMode.DisplayedCells;
			this.columnDocumentation.HeaderText = StringTable.GetString602();
			this.columnDocumentation.Name = StringTable.GetString602();
			this.columnDocumentation.ReadOnly = true;
			this.columnDocumentation.TrackVisitedState = false;
			this.columnDocumentation.Width = 39;
			this.panel1.BackColor = global::System.Drawing.SystemColors.ControlDark;
			this.panel1.Controls.Add(this._DescriptionLabel);
			this.panel1.Dock = global::System.Windows.Forms.DockStyle.Top;
			this.panel1.Location = new global::System.Drawing.Point(0, 54);
			this.panel1.Name = StringTable.GetString537();
			this.panel1.Size = new global::System.Drawing.Size(707, 24);
			this.panel1.TabIndex = 4;
			this._DescriptionLabel.AutoSize = true;
			this._DescriptionLabel.BackColor = global::System.Drawing.Color.Transparent;
			this._DescriptionLabel.ForeColor = global::System.Drawing.Color.White;
			this._DescriptionLabel.Location = new global::System.Drawing.Point(5, 6);
			this._DescriptionLabel.Name = StringTable.GetString603();
			this._DescriptionLabel.Size = new global::System.Drawing.Size(93, 13);
			this._DescriptionLabel.TabIndex = 0;
			this._DescriptionLabel.Text = StringTable.GetString604();
			this.toolStrip1.GripStyle = global::System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStrip1.ImageScalingSize = new global::System.Drawing.Size(32, 32);
			this.toolStrip1.Items.AddRange(new global::System.Windows.Forms.ToolStripItem[]
			{
				this._ActivatePlugIn,
				this._DeactivatePlugIn,
				this._ShowDocumentation
			});
			this.toolStrip1.Location = new global::System.Drawing.Point(0, 0);
			this.toolStrip1.Name = StringTable.GetString382();
			this.toolStrip1.Size = new global::System.Drawing.Size(707, 54);
			this.toolStrip1.TabIndex = 5;
			this.toolStrip1.Text = StringTable.GetString382();
			this._ActivatePlugIn.Image = (global::System.Drawing.Image)componentResourceManager.GetObject(StringTable.GetString605());
			this._ActivatePlugIn.ImageTransparentColor = global::System.Drawing.Color.Magenta;
			this._ActivatePlugIn.Name = StringTable.GetString606();
			this._ActivatePlugIn.Size = new global::System.Drawing.Size(64, 51);
			this._ActivatePlugIn.Text = StringTable.GetString607();
			this._ActivatePlugIn.TextImageRelation = global::System.Windows.Forms.TextImageRelation.ImageAboveText;
			this._ActivatePlugIn.Click += new global::System.EventHandler(this.ActivatePlugIn_Click);
			this._DeactivatePlugIn.Image = (global::System.Drawing.Image)componentResourceManager.GetObject(StringTable.GetString608());
			this._DeactivatePlugIn.ImageTransparentColor = global::System.Drawing.Color.Magenta;
			this._DeactivatePlugIn.Name = StringTable.GetString609();
			this._DeactivatePlugIn.Size = new global::System.Drawing.Size(76, 51);
			this._DeactivatePlugIn.Text = StringTable.GetString610();
			this._DeactivatePlugIn.TextImageRelation = global::System.Windows.Forms.TextImageRelation.ImageAboveText;
			this._DeactivatePlugIn.Click += new global::System.EventHandler(this.DeactivatePlugIn_Click);
			this._ShowDocumentation.Image = (global::System.Drawing.Image)componentResourceManager.GetObject(StringTable.GetString611());
			this._ShowDocumentation.ImageTransparentColor = global::System.Drawing.Color.Magenta;
			this._ShowDocumentation.Name = StringTable.GetString612();
			this._ShowDocumentation.Size = new global::System.Drawing.Size(94, 51);
			this._ShowDocumentation.Text = StringTable.GetString554();
			this._ShowDocumentation.TextImageRelation = global::System.Windows.Forms.TextImageRelation.ImageAboveText;
			this._ShowDocumentation.Click += new global::System.EventHandler(this.ShowDocumentation_Click);
			this.ilPluginState.ImageStream = (global::System.Windows.Forms.ImageListStreamer)componentResourceManager.GetObject(StringTable.GetString613());
			this.ilPluginState.TransparentColor = global::System.Drawing.Color.Transparent;
			this.ilPluginState.Images.SetKeyName(0, StringTable.GetString594());
			this.ilPluginState.Images.SetKeyName(1, StringTable.GetString595());
			base.AutoScaleDimensions = new global::System.Drawing.SizeF(6f, 13f);
			base.AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Font;
			base.Controls.Add(this.dgvPlugins);
			base.Controls.Add(this.panel1);
			base.Controls.Add(this.toolStrip1);
			this.Name = StringTable.GetString614();
			base.Size = new global::System.Drawing.Size(707, 404);
			((global::System.ComponentModel.ISupportInitialize)(this.dgvPlugins)).EndInit();
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.toolStrip1.ResumeLayout(false);
			this.toolStrip1.PerformLayout();
			base.ResumeLayout(false);
			base.PerformLayout();
		}
		private global::System.Windows.Forms.ImageList ilPluginState;

		private global::System.Windows.Forms.DataGridView dgvPlugins;

		private global::System.Windows.Forms.DataGridViewImageColumn columnPicture;

		private global::System.Windows.Forms.DataGridViewCheckBoxColumn columnProfessional;

		private global::System.Windows.Forms.DataGridViewTextBoxColumn columnRanking;

		private global::System.Windows.Forms.DataGridViewTextBoxColumn columnVersion;

		private global::System.Windows.Forms.DataGridViewTextBoxColumn columnName;

		private global::System.Windows.Forms.DataGridViewTextBoxColumn columnDescription;

		private global::System.Windows.Forms.DataGridViewLinkColumn columnDocumentation;

		private global::System.Windows.Forms.Panel panel1;

		private global::System.Windows.Forms.Label _DescriptionLabel;

		private global::System.Windows.Forms.ToolStrip toolStrip1;

		private global::System.Windows.Forms.ToolStripButton _ActivatePlugIn;

		private global::System.Windows.Forms.ToolStripButton _DeactivatePlugIn;

		private global::System.Windows.Forms.ToolStripButton _ShowDocumentation;
		#endregion



    }
}
