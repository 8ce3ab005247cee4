/*
 * Shows an erase warning that the user must acknowledge before going on. Continue is enabled only
 * while the agree check box is ticked, because DisplayButtons sets this on Load and again on every
 * CheckedChanged. Continue sets agreeErase and returns DialogResult.OK, while Cancel clears it and
 * returns Cancel. A static Form property hands out one lazily created shared instance, and Load
 * translates the placeholder keys through the locale.
 */
namespace SoftwareUpdateTool
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public class FormWarningErase : Form
    {
        /// <summary>
        /// True only after Continue. The constructor and Cancel reset it, but closing with the
        /// window's close box keeps whatever value it had before.
        /// </summary>
        private bool agreeErase = false;
        private Button btnWarningEraseCancel;
        private Button btnWarningEraseContinue;
        private CheckBox checkBoxWarningEraseAgree;
        private IContainer components = null;
        private static FormWarningErase fWarningErase;
        private Label labelWarningEraseMsg;
        private Locale locale;

        public FormWarningErase()
        {
            this.locale = Locale.CreateLocale(Application.ExecutablePath);
            this.agreeErase = false;
            this.InitializeComponent();
        }

        private void btnWarningEraseCancel_Click(object sender, EventArgs e)
        {
            this.agreeErase = false;
            base.DialogResult = DialogResult.Cancel;
            base.Close();
        }

        private void btnWarningEraseContinue_Click(object sender, EventArgs e)
        {
            this.agreeErase = true;
            base.DialogResult = DialogResult.OK;
            base.Close();
        }

        private void checkBoxWarningEraseAgree_CheckedChanged(object sender, EventArgs e)
        {
            this.DisplayButtons();
        }

        private void DisplayButtons()
        {
            this.btnWarningEraseContinue.Enabled = this.checkBoxWarningEraseAgree.Checked;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void FormWarningErase_Load(object sender, EventArgs e)
        {
            this.ReloadDefaultTexts();
            // Runs after the texts are loaded so that Continue starts disabled, since the check
            // box begins unchecked.
            this.DisplayButtons();
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FormWarningErase));
            this.labelWarningEraseMsg = new Label();
            this.checkBoxWarningEraseAgree = new CheckBox();
            this.btnWarningEraseContinue = new Button();
            this.btnWarningEraseCancel = new Button();
            base.SuspendLayout();
            this.labelWarningEraseMsg.BackColor = Color.Transparent;
            this.labelWarningEraseMsg.ForeColor = Color.Red;
            this.labelWarningEraseMsg.Location = new Point(30, 0x1b);
            this.labelWarningEraseMsg.Name = "labelWarningEraseMsg";
            this.labelWarningEraseMsg.Size = new Size(0x1ca, 0x5f);
            this.labelWarningEraseMsg.TabIndex = 11;
            this.labelWarningEraseMsg.Text = "WARNING_ERASE_MSG_L1;WARNING_ERASE_MSG_L2;WARNING_ERASE_MSG_L3";
            this.checkBoxWarningEraseAgree.AutoSize = true;
            this.checkBoxWarningEraseAgree.BackColor = Color.Transparent;
            this.checkBoxWarningEraseAgree.ForeColor = Color.Red;
            this.checkBoxWarningEraseAgree.Location = new Point(0x20, 0x84);
            this.checkBoxWarningEraseAgree.Name = "checkBoxWarningEraseAgree";
            this.checkBoxWarningEraseAgree.Size = new Size(0xa5, 0x10);
            this.checkBoxWarningEraseAgree.TabIndex = 13;
            this.checkBoxWarningEraseAgree.Text = "WARNING_ERASE_AGREE";
            this.checkBoxWarningEraseAgree.UseVisualStyleBackColor = false;
            this.checkBoxWarningEraseAgree.CheckedChanged += new EventHandler(this.checkBoxWarningEraseAgree_CheckedChanged);
            this.btnWarningEraseContinue.BackColor = Color.Transparent;
            this.btnWarningEraseContinue.BackgroundImage = Properties.Resources.Button;
            this.btnWarningEraseContinue.Font = new Font("Arial", 9.75f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.btnWarningEraseContinue.ForeColor = Color.Navy;
            this.btnWarningEraseContinue.ImageAlign = ContentAlignment.TopLeft;
            this.btnWarningEraseContinue.Location = new Point(0x20, 0x9e);
            this.btnWarningEraseContinue.Margin = new Padding(0);
            this.btnWarningEraseContinue.Name = "btnWarningEraseContinue";
            this.btnWarningEraseContinue.Size = new Size(0x6c, 0x1c);
            this.btnWarningEraseContinue.TabIndex = 14;
            this.btnWarningEraseContinue.Text = "BTN_CONTINUE";
            this.btnWarningEraseContinue.UseVisualStyleBackColor = false;
            this.btnWarningEraseContinue.Click += new EventHandler(this.btnWarningEraseContinue_Click);
            this.btnWarningEraseCancel.BackColor = Color.Transparent;
            this.btnWarningEraseCancel.BackgroundImage = Properties.Resources.Button;
            this.btnWarningEraseCancel.Font = new Font("Arial", 9.75f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.btnWarningEraseCancel.ForeColor = Color.Navy;
            this.btnWarningEraseCancel.ImageAlign = ContentAlignment.TopLeft;
            this.btnWarningEraseCancel.Location = new Point(0x95, 0x9e);
            this.btnWarningEraseCancel.Margin = new Padding(0);
            this.btnWarningEraseCancel.Name = "btnWarningEraseCancel";
            this.btnWarningEraseCancel.Size = new Size(0x6c, 0x1c);
            this.btnWarningEraseCancel.TabIndex = 15;
            this.btnWarningEraseCancel.Text = "BTN_CANCEL";
            this.btnWarningEraseCancel.UseVisualStyleBackColor = false;
            this.btnWarningEraseCancel.Click += new EventHandler(this.btnWarningEraseCancel_Click);
            base.AutoScaleDimensions = new SizeF(6f, 12f);
            base.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = SystemColors.ControlLightLight;
            this.BackgroundImage = Properties.Resources.BackWarning;
            this.BackgroundImageLayout = ImageLayout.Stretch;
            base.ClientSize = new Size(0x206, 0xd3);
            base.Controls.Add(this.btnWarningEraseCancel);
            base.Controls.Add(this.btnWarningEraseContinue);
            base.Controls.Add(this.checkBoxWarningEraseAgree);
            base.Controls.Add(this.labelWarningEraseMsg);
            base.FormBorderStyle = FormBorderStyle.FixedSingle;
            base.Icon = (Icon) resources.GetObject("$this.Icon");
            base.Name = "FormWarningErase";
            this.Text = "TITLE_WARNING";
            base.Load += new EventHandler(this.FormWarningErase_Load);
            base.ResumeLayout(false);
            base.PerformLayout();
        }

        private void ReloadDefaultTexts()
        {
            this.Text = this.locale.LoadCombinedText(this.Text);
            this.btnWarningEraseContinue.Text = this.locale.LoadCombinedText(this.btnWarningEraseContinue.Text);
            this.btnWarningEraseCancel.Text = this.locale.LoadCombinedText(this.btnWarningEraseCancel.Text);
            this.labelWarningEraseMsg.Text = this.locale.LoadCombinedText(this.labelWarningEraseMsg.Text);
            this.checkBoxWarningEraseAgree.Text = this.locale.LoadCombinedText(this.checkBoxWarningEraseAgree.Text);
        }

        public bool AgreeErase
        {
            get
            {
                return this.agreeErase;
            }
        }

        /// <summary>
        /// Created on first access and returned on every later call. The check box state and
        /// agreeErase from an earlier showing therefore carry over to the next one.
        /// </summary>
        public static FormWarningErase Form
        {
            get
            {
                if (fWarningErase == null)
                {
                    fWarningErase = new FormWarningErase();
                }
                return fWarningErase;
            }
        }
    }
}
