/*
 * Shows a fixed-size notice with a read-only IMEI box and a single OK button. The constructor
 * builds the Locale from the executable path and fills in the IMEI. The Load event then swaps the
 * designer's key strings for localized text, and OK closes the dialog with DialogResult.OK.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Security;

namespace SoftwareUpdateTool
{
    public class FormUserReBuildNv : Form
    {	
        private IContainer components = null;

        private Label labelUserReBuildNvMsg;
        private TextBox textBoxUserReBuildNvImeiValue;
        private Label labelUserReBuildNvImeiTag;
        private Button btnUserReBuildNvOk;
        private Locale locale;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {		
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FormUserReBuildNv));
            this.labelUserReBuildNvMsg = new System.Windows.Forms.Label();
            this.textBoxUserReBuildNvImeiValue = new System.Windows.Forms.TextBox();
            this.labelUserReBuildNvImeiTag = new System.Windows.Forms.Label();
            this.btnUserReBuildNvOk = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labelUserReBuildNvMsg
            // 
            this.labelUserReBuildNvMsg.BackColor = System.Drawing.Color.Transparent;
            this.labelUserReBuildNvMsg.ForeColor = System.Drawing.SystemColors.ControlText;
            this.labelUserReBuildNvMsg.Location = new System.Drawing.Point(26, 22);
            this.labelUserReBuildNvMsg.Name = "labelUserReBuildNvMsg";
            this.labelUserReBuildNvMsg.Size = new System.Drawing.Size(343, 74);
            this.labelUserReBuildNvMsg.TabIndex = 12;
            this.labelUserReBuildNvMsg.Text = "USER_REBUILD_NV_MSG_L1;USER_REBUILD_NV_MSG_L2";
            // 
            // textBoxUserReBuildNvImeiValue
            // 
            this.textBoxUserReBuildNvImeiValue.Location = new System.Drawing.Point(65, 119);
            this.textBoxUserReBuildNvImeiValue.MaxLength = 15;
            this.textBoxUserReBuildNvImeiValue.Name = "textBoxUserReBuildNvImeiValue";
            this.textBoxUserReBuildNvImeiValue.ReadOnly = true;
            this.textBoxUserReBuildNvImeiValue.Size = new System.Drawing.Size(189, 22);
            this.textBoxUserReBuildNvImeiValue.TabIndex = 14;
            // 
            // labelUserReBuildNvImeiTag
            // 
            this.labelUserReBuildNvImeiTag.AutoSize = true;
            this.labelUserReBuildNvImeiTag.BackColor = System.Drawing.Color.Transparent;
            this.labelUserReBuildNvImeiTag.Location = new System.Drawing.Point(26, 124);
            this.labelUserReBuildNvImeiTag.Name = "labelUserReBuildNvImeiTag";
            this.labelUserReBuildNvImeiTag.Size = new System.Drawing.Size(33, 12);
            this.labelUserReBuildNvImeiTag.TabIndex = 13;
            this.labelUserReBuildNvImeiTag.Text = "IMEI:";
            // 
            // btnUserReBuildNvOk
            // 
            this.btnUserReBuildNvOk.BackColor = System.Drawing.Color.Transparent;
            this.btnUserReBuildNvOk.BackgroundImage = global::SoftwareUpdateTool.Properties.Resources.Button;
            this.btnUserReBuildNvOk.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnUserReBuildNvOk.ForeColor = System.Drawing.Color.Navy;
            this.btnUserReBuildNvOk.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
            this.btnUserReBuildNvOk.Location = new System.Drawing.Point(261, 116);
            this.btnUserReBuildNvOk.Margin = new System.Windows.Forms.Padding(0);
            this.btnUserReBuildNvOk.Name = "btnUserReBuildNvOk";
            this.btnUserReBuildNvOk.Size = new System.Drawing.Size(108, 28);
            this.btnUserReBuildNvOk.TabIndex = 15;
            this.btnUserReBuildNvOk.Text = "BTN_OK";
            this.btnUserReBuildNvOk.UseVisualStyleBackColor = false;
            this.btnUserReBuildNvOk.Click += new System.EventHandler(this.btnUserReBuildNvOk_Click);
            // 
            // FormUserReBuildNv
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.BackgroundImage = global::SoftwareUpdateTool.Properties.Resources.BackWarning;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.ClientSize = new System.Drawing.Size(400, 170);
            this.Controls.Add(this.btnUserReBuildNvOk);
            this.Controls.Add(this.textBoxUserReBuildNvImeiValue);
            this.Controls.Add(this.labelUserReBuildNvImeiTag);
            this.Controls.Add(this.labelUserReBuildNvMsg);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FormUserReBuildNv";
            this.Text = "TITLE_WARNING";
            this.Load += new System.EventHandler(this.FormUserReBuildNv_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        public FormUserReBuildNv(string imei)
        {
            locale = Locale.CreateLocale(System.Windows.Forms.Application.ExecutablePath);
            InitializeComponent();
            // This is set after InitializeComponent so the box exists; MaxLength 15 only limits
            // typing, so a longer string still shows in full.
            this.textBoxUserReBuildNvImeiValue.Text = imei;
        }
        private void FormUserReBuildNv_Load(object sender, EventArgs e)
        {
            ReloadDefaultTexts();
        }

        private void ReloadDefaultTexts()
        {
            // Each Text still holds its designer key at this point, so the lookup relies on
            // running once per load; the IMEI tag label is never localized.
            this.Text = locale.LoadCombinedText(this.Text);
            btnUserReBuildNvOk.Text = locale.LoadCombinedText(btnUserReBuildNvOk.Text);
            labelUserReBuildNvMsg.Text = locale.LoadCombinedText(labelUserReBuildNvMsg.Text);
        }

        private void btnUserReBuildNvOk_Click(object sender, EventArgs e)
        {
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
            Close();
        }
    }
}
