/*
 * Asks the user to go on or stop after a warning, closing with DialogResult.OK or Cancel. The
 * caller may pick the message with SetMessageLocaleId before showing the form. The chosen key is
 * only read when the Load event runs ReloadDefaultTexts, which localizes the title, both buttons
 * and the message.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Security;

namespace SoftwareUpdateTool
{
    public class FormUserWarning : Form
    {	
        private IContainer components = null;

        private Label labelUserWarningMsg;
        private Button btnUserWarningOk;
        private Button btnUserWarningCancel;
        private Locale locale;
        private string msgLocaleId;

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
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FormUserWarning));
            this.labelUserWarningMsg = new System.Windows.Forms.Label();
            this.btnUserWarningOk = new System.Windows.Forms.Button();
            this.btnUserWarningCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labelUserWarningMsg
            // 
            this.labelUserWarningMsg.BackColor = System.Drawing.Color.Transparent;
            this.labelUserWarningMsg.Font = new System.Drawing.Font("PMingLiU", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.labelUserWarningMsg.ForeColor = System.Drawing.SystemColors.ControlText;
            this.labelUserWarningMsg.Location = new System.Drawing.Point(26, 22);
            this.labelUserWarningMsg.Name = "labelUserWarningMsg";
            this.labelUserWarningMsg.Size = new System.Drawing.Size(343, 97);
            this.labelUserWarningMsg.TabIndex = 12;
            this.labelUserWarningMsg.Text = "USER_WARNING_MSG";
            // 
            // btnUserWarningOk
            // 
            this.btnUserWarningOk.BackColor = System.Drawing.Color.Transparent;
            this.btnUserWarningOk.BackgroundImage = global::SoftwareUpdateTool.Properties.Resources.Button;
            this.btnUserWarningOk.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnUserWarningOk.ForeColor = System.Drawing.Color.Navy;
            this.btnUserWarningOk.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
            this.btnUserWarningOk.Location = new System.Drawing.Point(29, 129);
            this.btnUserWarningOk.Margin = new System.Windows.Forms.Padding(0);
            this.btnUserWarningOk.Name = "btnUserWarningOk";
            this.btnUserWarningOk.Size = new System.Drawing.Size(108, 28);
            this.btnUserWarningOk.TabIndex = 15;
            this.btnUserWarningOk.Text = "BTN_OK";
            this.btnUserWarningOk.UseVisualStyleBackColor = false;
            this.btnUserWarningOk.Click += new System.EventHandler(this.btnUserWarningOk_Click);
            // 
            // btnUserWarningCancel
            // 
            this.btnUserWarningCancel.BackColor = System.Drawing.Color.Transparent;
            this.btnUserWarningCancel.BackgroundImage = global::SoftwareUpdateTool.Properties.Resources.Button;
            this.btnUserWarningCancel.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnUserWarningCancel.ForeColor = System.Drawing.Color.Navy;
            this.btnUserWarningCancel.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
            this.btnUserWarningCancel.Location = new System.Drawing.Point(146, 129);
            this.btnUserWarningCancel.Margin = new System.Windows.Forms.Padding(0);
            this.btnUserWarningCancel.Name = "btnUserWarningCancel";
            this.btnUserWarningCancel.Size = new System.Drawing.Size(108, 28);
            this.btnUserWarningCancel.TabIndex = 16;
            this.btnUserWarningCancel.Text = "BTN_CANCEL";
            this.btnUserWarningCancel.UseVisualStyleBackColor = false;
            this.btnUserWarningCancel.Click += new System.EventHandler(this.btnUserWarningCancel_Click);
            // 
            // FormUserWarning
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.BackgroundImage = global::SoftwareUpdateTool.Properties.Resources.BackWarning;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.ClientSize = new System.Drawing.Size(400, 177);
            this.Controls.Add(this.btnUserWarningCancel);
            this.Controls.Add(this.btnUserWarningOk);
            this.Controls.Add(this.labelUserWarningMsg);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FormUserWarning";
            this.Text = "TITLE_WARNING";
            this.Load += new System.EventHandler(this.FormUserWarning_Load);
            this.ResumeLayout(false);

        }

        public FormUserWarning()
        {
            locale = Locale.CreateLocale(System.Windows.Forms.Application.ExecutablePath);
            InitializeComponent();
            // Default message, kept when SetMessageLocaleId gets an unknown case id.
            msgLocaleId = "USER_WARNING_MSG_1";
        }
        /// <summary>
        /// The int is cast to WarningCaseID; a call made after the form has loaded does not change
        /// the text already shown.
        /// </summary>
        public void SetMessageLocaleId(int caseId)
        {
            switch ((WarningCaseID)caseId)
            {
                case WarningCaseID.eWarningSkuNotMatch:
                    msgLocaleId = "USER_WARNING_MSG_1";
                    break;
                case WarningCaseID.eWarningDowngrade:
                    msgLocaleId = "USER_WARNING_MSG_2";
                    break;
                default:
                    break;
            }
        }
        private void FormUserWarning_Load(object sender, EventArgs e)
        {
            ReloadDefaultTexts();
        }

        private void ReloadDefaultTexts()
        {
            this.Text = locale.LoadCombinedText(this.Text);
            btnUserWarningOk.Text = locale.LoadCombinedText(btnUserWarningOk.Text);
            btnUserWarningCancel.Text = locale.LoadCombinedText(btnUserWarningCancel.Text);

            // This uses msgLocaleId, not the label's designer text, so the USER_WARNING_MSG key
            // set in InitializeComponent is replaced rather than looked up.
            labelUserWarningMsg.Text = locale.LoadCombinedText(msgLocaleId);
        }

        private void btnUserWarningOk_Click(object sender, EventArgs e)
        {
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
            Close();
        }

        private void btnUserWarningCancel_Click(object sender, EventArgs e)
        {
            // Cancel is set before Close so the caller can tell this exit from OK.
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            Close();
        }
    }
}
