using System;
using System.Windows.Forms;

namespace UpdateChecker
{
	public partial class DownloadForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DownloadForm));
            this.info_panel = new System.Windows.Forms.Panel();
            this.version_label = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.button_cancel = new System.Windows.Forms.Button();
            this.progress_bar = new System.Windows.Forms.ProgressBar();
            this.button_close = new System.Windows.Forms.Button();
            this.button_show_folder = new System.Windows.Forms.Button();
            this.download_label = new System.Windows.Forms.Label();
            this.stats_label = new System.Windows.Forms.Label();
            this.info_panel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // info_panel
            // 
            this.info_panel.BackColor = System.Drawing.Color.White;
            this.info_panel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.info_panel.Controls.Add(this.version_label);
            this.info_panel.Controls.Add(this.label2);
            this.info_panel.Controls.Add(this.label1);
            this.info_panel.Controls.Add(this.pictureBox1);
            this.info_panel.Dock = System.Windows.Forms.DockStyle.Top;
            this.info_panel.Location = new System.Drawing.Point(0, 0);
            this.info_panel.Name = "info_panel";
            this.info_panel.Size = new System.Drawing.Size(344, 67);
            this.info_panel.TabIndex = 2;
            // 
            // version_label
            // 
            this.version_label.AutoSize = true;
            this.version_label.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.version_label.Location = new System.Drawing.Point(80, 38);
            this.version_label.Name = "version_label";
            this.version_label.Size = new System.Drawing.Size(117, 16);
            this.version_label.TabIndex = 6;
            this.version_label.Text = "VersionGoesHere";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(12, 38);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(65, 16);
            this.label2.TabIndex = 5;
            this.label2.Text = "Version:";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(12, 15);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(195, 16);
            this.label1.TabIndex = 1;
            this.label1.Text = "Downloading latest version";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(277, 11);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(35, 36);
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            // 
            // button_cancel
            // 
            this.button_cancel.Location = new System.Drawing.Point(255, 168);
            this.button_cancel.Name = "button_cancel";
            this.button_cancel.Size = new System.Drawing.Size(75, 23);
            this.button_cancel.TabIndex = 3;
            this.button_cancel.Text = "Cancel";
            this.button_cancel.UseVisualStyleBackColor = true;
            this.button_cancel.Click += new System.EventHandler(this.button_cancel_Click);
            // 
            // progress_bar
            // 
            this.progress_bar.Location = new System.Drawing.Point(12, 119);
            this.progress_bar.Name = "progress_bar";
            this.progress_bar.Size = new System.Drawing.Size(318, 23);
            this.progress_bar.TabIndex = 4;
            // 
            // button_close
            // 
            this.button_close.Enabled = false;
            this.button_close.Location = new System.Drawing.Point(171, 168);
            this.button_close.Name = "button_close";
            this.button_close.Size = new System.Drawing.Size(75, 23);
            this.button_close.TabIndex = 5;
            this.button_close.Text = "Close";
            this.button_close.UseVisualStyleBackColor = true;
            this.button_close.Click += new System.EventHandler(this.button_close_Click);
            // 
            // button_show_folder
            // 
            this.button_show_folder.Enabled = false;
            this.button_show_folder.Location = new System.Drawing.Point(85, 168);
            this.button_show_folder.Name = "button_show_folder";
            this.button_show_folder.Size = new System.Drawing.Size(75, 23);
            this.button_show_folder.TabIndex = 6;
            this.button_show_folder.Text = "Show Folder";
            this.button_show_folder.UseVisualStyleBackColor = true;
            this.button_show_folder.Click += new System.EventHandler(this.button_show_folder_Click);
            // 
            // download_label
            // 
            this.download_label.Location = new System.Drawing.Point(8, 79);
            this.download_label.Name = "download_label";
            this.download_label.Size = new System.Drawing.Size(321, 37);
            this.download_label.TabIndex = 7;
            this.download_label.Text = "Downloaded:";
            // 
            // stats_label
            // 
            this.stats_label.Location = new System.Drawing.Point(74, 95);
            this.stats_label.Name = "stats_label";
            this.stats_label.Size = new System.Drawing.Size(250, 23);
            this.stats_label.TabIndex = 8;
            this.stats_label.Text = "0 Kb/s";
            // 
            // DownloadForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(344, 205);
            this.Controls.Add(this.stats_label);
            this.Controls.Add(this.download_label);
            this.Controls.Add(this.button_show_folder);
            this.Controls.Add(this.button_close);
            this.Controls.Add(this.progress_bar);
            this.Controls.Add(this.button_cancel);
            this.Controls.Add(this.info_panel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(350, 230);
            this.MinimumSize = new System.Drawing.Size(350, 230);
            this.Name = "DownloadForm";
            this.Text = "Download latest version";
            this.Load += new System.EventHandler(this.DownloadForm_Load);
            this.Shown += new System.EventHandler(this.DownloadForm_Shown);
            this.info_panel.ResumeLayout(false);
            this.info_panel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion
	}
}
