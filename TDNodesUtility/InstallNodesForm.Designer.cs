namespace TDNodesUtility
{
    partial class InstallNodesForm
    {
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InstallNodesForm));
            this.label1 = new System.Windows.Forms.Label();
            this.file_box = new System.Windows.Forms.TextBox();
            this.browse_button = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.existing_file_box = new System.Windows.Forms.TextBox();
            this.op_box = new System.Windows.Forms.ComboBox();
            this.op_box_label = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.cancel_button = new System.Windows.Forms.Button();
            this.install_button = new System.Windows.Forms.Button();
            this.inspect_new_button = new System.Windows.Forms.Button();
            this.installTab = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.browse_destination_button = new System.Windows.Forms.Button();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.manage_file = new System.Windows.Forms.Label();
            this.browse_manage_file_button = new System.Windows.Forms.Button();
            this.manageTextBox = new System.Windows.Forms.TextBox();
            this.installTab.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(9, 20);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(44, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Source:";
            // 
            // file_box
            // 
            this.file_box.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.file_box.Location = new System.Drawing.Point(102, 17);
            this.file_box.Name = "file_box";
            this.file_box.Size = new System.Drawing.Size(304, 20);
            this.file_box.TabIndex = 1;
            // 
            // browse_button
            // 
            this.browse_button.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.browse_button.Image = global::TDNodesUtility.Properties.Resources.File_Box;
            this.browse_button.Location = new System.Drawing.Point(412, 15);
            this.browse_button.Name = "browse_button";
            this.browse_button.Size = new System.Drawing.Size(26, 23);
            this.browse_button.TabIndex = 2;
            this.browse_button.UseVisualStyleBackColor = true;
            this.browse_button.Click += new System.EventHandler(this.browse_button_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(9, 72);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(63, 13);
            this.label2.TabIndex = 3;
            this.label2.Text = "Destination:";
            // 
            // existing_file_box
            // 
            this.existing_file_box.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.existing_file_box.Location = new System.Drawing.Point(102, 69);
            this.existing_file_box.Name = "existing_file_box";
            this.existing_file_box.Size = new System.Drawing.Size(304, 20);
            this.existing_file_box.TabIndex = 4;
            // 
            // op_box
            // 
            this.op_box.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.op_box.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.op_box.FormattingEnabled = true;
            this.op_box.Items.AddRange(new object[] {
            "Prepend",
            "Replace",
            "Append"});
            this.op_box.Location = new System.Drawing.Point(102, 43);
            this.op_box.Name = "op_box";
            this.op_box.Size = new System.Drawing.Size(304, 21);
            this.op_box.TabIndex = 5;
            // 
            // op_box_label
            // 
            this.op_box_label.AutoSize = true;
            this.op_box_label.Location = new System.Drawing.Point(9, 46);
            this.op_box_label.Name = "op_box_label";
            this.op_box_label.Size = new System.Drawing.Size(56, 13);
            this.op_box_label.TabIndex = 6;
            this.op_box_label.Text = "Operation:";
            // 
            // panel1
            // 
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 134);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(454, 41);
            this.panel1.TabIndex = 7;
            // 
            // cancel_button
            // 
            this.cancel_button.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cancel_button.Location = new System.Drawing.Point(365, 110);
            this.cancel_button.Name = "cancel_button";
            this.cancel_button.Size = new System.Drawing.Size(75, 23);
            this.cancel_button.TabIndex = 1;
            this.cancel_button.Text = "Cancel";
            this.cancel_button.UseVisualStyleBackColor = true;
            this.cancel_button.Click += new System.EventHandler(this.cancel_button_Click);
            // 
            // install_button
            // 
            this.install_button.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.install_button.Location = new System.Drawing.Point(284, 110);
            this.install_button.Name = "install_button";
            this.install_button.Size = new System.Drawing.Size(75, 23);
            this.install_button.TabIndex = 0;
            this.install_button.Text = "Install";
            this.install_button.UseVisualStyleBackColor = true;
            this.install_button.Click += new System.EventHandler(this.install_button_Click);
            // 
            // inspect_new_button
            // 
            this.inspect_new_button.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.inspect_new_button.Image = ((System.Drawing.Image)(resources.GetObject("inspect_new_button.Image")));
            this.inspect_new_button.Location = new System.Drawing.Point(412, 56);
            this.inspect_new_button.Name = "inspect_new_button";
            this.inspect_new_button.Size = new System.Drawing.Size(26, 23);
            this.inspect_new_button.TabIndex = 8;
            this.inspect_new_button.UseVisualStyleBackColor = true;
            this.inspect_new_button.Click += new System.EventHandler(this.inspect_new_button_Click);
            // 
            // installTab
            // 
            this.installTab.Controls.Add(this.tabPage1);
            this.installTab.Controls.Add(this.tabPage2);
            this.installTab.Location = new System.Drawing.Point(0, 0);
            this.installTab.Name = "installTab";
            this.installTab.SelectedIndex = 0;
            this.installTab.Size = new System.Drawing.Size(454, 175);
            this.installTab.TabIndex = 10;
            // 
            // tabPage1
            // 
            this.tabPage1.BackColor = System.Drawing.SystemColors.Control;
            this.tabPage1.Controls.Add(this.label1);
            this.tabPage1.Controls.Add(this.browse_destination_button);
            this.tabPage1.Controls.Add(this.browse_button);
            this.tabPage1.Controls.Add(this.cancel_button);
            this.tabPage1.Controls.Add(this.label2);
            this.tabPage1.Controls.Add(this.file_box);
            this.tabPage1.Controls.Add(this.install_button);
            this.tabPage1.Controls.Add(this.existing_file_box);
            this.tabPage1.Controls.Add(this.op_box_label);
            this.tabPage1.Controls.Add(this.op_box);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(446, 149);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Install";
            // 
            // browse_destination_button
            // 
            this.browse_destination_button.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.browse_destination_button.Image = global::TDNodesUtility.Properties.Resources.File_Box;
            this.browse_destination_button.Location = new System.Drawing.Point(412, 67);
            this.browse_destination_button.Name = "browse_destination_button";
            this.browse_destination_button.Size = new System.Drawing.Size(26, 23);
            this.browse_destination_button.TabIndex = 7;
            this.browse_destination_button.UseVisualStyleBackColor = true;
            this.browse_destination_button.Click += new System.EventHandler(this.browse_destination_button_Click);
            // 
            // tabPage2
            // 
            this.tabPage2.BackColor = System.Drawing.SystemColors.Control;
            this.tabPage2.Controls.Add(this.manage_file);
            this.tabPage2.Controls.Add(this.browse_manage_file_button);
            this.tabPage2.Controls.Add(this.manageTextBox);
            this.tabPage2.Controls.Add(this.inspect_new_button);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(446, 149);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "Manage";
            // 
            // manage_file
            // 
            this.manage_file.AutoSize = true;
            this.manage_file.Location = new System.Drawing.Point(8, 61);
            this.manage_file.Name = "manage_file";
            this.manage_file.Size = new System.Drawing.Size(60, 13);
            this.manage_file.TabIndex = 11;
            this.manage_file.Text = "Nodes File:";
            // 
            // browse_manage_file_button
            // 
            this.browse_manage_file_button.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.browse_manage_file_button.Image = global::TDNodesUtility.Properties.Resources.File_Box;
            this.browse_manage_file_button.Location = new System.Drawing.Point(380, 56);
            this.browse_manage_file_button.Name = "browse_manage_file_button";
            this.browse_manage_file_button.Size = new System.Drawing.Size(26, 23);
            this.browse_manage_file_button.TabIndex = 10;
            this.browse_manage_file_button.UseVisualStyleBackColor = true;
            this.browse_manage_file_button.Click += new System.EventHandler(this.browse_manage_file_button_Click);
            // 
            // manageTextBox
            // 
            this.manageTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.manageTextBox.Location = new System.Drawing.Point(69, 58);
            this.manageTextBox.Name = "manageTextBox";
            this.manageTextBox.Size = new System.Drawing.Size(304, 20);
            this.manageTextBox.TabIndex = 9;
            // 
            // InstallNodesForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ClientSize = new System.Drawing.Size(454, 175);
            this.Controls.Add(this.installTab);
            this.Controls.Add(this.panel1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "InstallNodesForm";
            this.installTab.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            this.tabPage2.ResumeLayout(false);
            this.tabPage2.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox file_box;
        private System.Windows.Forms.Button browse_button;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox existing_file_box;
        private System.Windows.Forms.ComboBox op_box;
        private System.Windows.Forms.Label op_box_label;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button cancel_button;
        private System.Windows.Forms.Button install_button;
        private System.Windows.Forms.Button inspect_new_button;
        private System.Windows.Forms.TabControl installTab;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.Button browse_destination_button;
        private System.Windows.Forms.Label manage_file;
        private System.Windows.Forms.Button browse_manage_file_button;
        private System.Windows.Forms.TextBox manageTextBox;
    }
}
