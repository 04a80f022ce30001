namespace SyvaTia.PickLocation
{
    partial class PickLocationPanel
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
            this.location_box = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.pick_button = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.space_req_label = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.space_available_label = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // location_box
            // 
            this.location_box.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.location_box.Location = new System.Drawing.Point(148, 89);
            this.location_box.Name = "location_box";
            this.location_box.Size = new System.Drawing.Size(307, 20);
            this.location_box.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(18, 92);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(124, 16);
            this.label1.TabIndex = 1;
            this.label1.Text = "Installation location:";
            // 
            // pick_button
            // 
            this.pick_button.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pick_button.Location = new System.Drawing.Point(461, 86);
            this.pick_button.Name = "pick_button";
            this.pick_button.Size = new System.Drawing.Size(54, 23);
            this.pick_button.TabIndex = 2;
            this.pick_button.Text = "Browse";
            this.pick_button.UseVisualStyleBackColor = true;
            this.pick_button.Click += new System.EventHandler(this.pick_button_Click);
            // 
            // label2
            // 
            this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(18, 28);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(497, 44);
            this.label2.TabIndex = 3;
            this.label2.Text = "Setup will install this application  in the following folder. To install in a di" +
                "fferent folder, click Browse and select another folder.";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(18, 147);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(82, 13);
            this.label3.TabIndex = 4;
            this.label3.Text = "Space required:";
            // 
            // space_req_label
            // 
            this.space_req_label.AutoSize = true;
            this.space_req_label.Location = new System.Drawing.Point(121, 147);
            this.space_req_label.Name = "space_req_label";
            this.space_req_label.Size = new System.Drawing.Size(35, 13);
            this.space_req_label.TabIndex = 5;
            this.space_req_label.Text = "label4";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(18, 176);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(86, 13);
            this.label4.TabIndex = 6;
            this.label4.Text = "Space available:";
            // 
            // space_available_label
            // 
            this.space_available_label.AutoSize = true;
            this.space_available_label.Location = new System.Drawing.Point(121, 176);
            this.space_available_label.Name = "space_available_label";
            this.space_available_label.Size = new System.Drawing.Size(35, 13);
            this.space_available_label.TabIndex = 7;
            this.space_available_label.Text = "label4";
            // 
            // PickLocationPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.space_available_label);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.space_req_label);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.pick_button);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.location_box);
            this.Name = "PickLocationPanel";
            this.Size = new System.Drawing.Size(534, 205);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TextBox location_box;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button pick_button;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label space_req_label;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label space_available_label;
    }
}
