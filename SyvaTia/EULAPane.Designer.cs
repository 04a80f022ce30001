namespace SyvaTia
{
    partial class EULAPane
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.edit_box = new System.Windows.Forms.RichTextBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.accept_box = new System.Windows.Forms.CheckBox();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // edit_box
            // 
            this.edit_box.Dock = System.Windows.Forms.DockStyle.Fill;
            this.edit_box.Location = new System.Drawing.Point(0, 0);
            this.edit_box.Name = "edit_box";
            this.edit_box.ReadOnly = true;
            this.edit_box.Size = new System.Drawing.Size(504, 295);
            this.edit_box.TabIndex = 0;
            this.edit_box.Text = "";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.accept_box);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 295);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(504, 51);
            this.panel1.TabIndex = 1;
            // 
            // accept_box
            // 
            this.accept_box.AutoSize = true;
            this.accept_box.Location = new System.Drawing.Point(3, 6);
            this.accept_box.Name = "accept_box";
            this.accept_box.Size = new System.Drawing.Size(365, 17);
            this.accept_box.TabIndex = 0;
            this.accept_box.Text = "I have read and accepted the terms of this Software License Agreement";
            this.accept_box.UseVisualStyleBackColor = true;
            // 
            // EULAPane
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.edit_box);
            this.Controls.Add(this.panel1);
            this.Name = "EULAPane";
            this.Size = new System.Drawing.Size(504, 346);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.RichTextBox edit_box;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.CheckBox accept_box;
    }
}
