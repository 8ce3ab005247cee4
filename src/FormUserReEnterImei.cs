/*
 * Shows a prompt where the user types an IMEI again and then chooses Retry or Cancel. The
 * constructor builds a locale from the executable path before the controls exist. The Load handler
 * then swaps each control's placeholder key for localized text. Retry copies the text box into the
 * imei field and closes with DialogResult.Retry, and the caller reads Imei once the dialog has
 * returned.
 */
namespace SoftwareUpdateTool
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public class FormUserReEnterImei : Form
    {
        private Button btnUserReEnterImeiCancel;
        private Button btnUserReEnterImeiRetry;
        private IContainer components = null;
        /// <summary>
        /// Stays null unless Retry was clicked; Cancel or the window's close box leaves it
        /// unchanged.
        /// </summary>
        private string imei;
        private GroupBox groupBoxUserReEnterImeiTagMsg;
        private Label labelUserReEnterImeiMsg;
        private Label labelUserReEnterImeiTag;
        private Locale locale;
        private TextBox textBoxUserReEnterImeiValue;

        public FormUserReEnterImei()
        {
            this.locale = Locale.CreateLocale(Application.ExecutablePath);
            this.InitializeComponent();
        }

        private void btnUserReEnterImeiCancel_Click(object sender, EventArgs e)
        {
            base.DialogResult = DialogResult.Cancel;
            base.Close();
        }

        private void btnUserReEnterImeiRetry_Click(object sender, EventArgs e)
        {
            // The text is copied as typed, with no trimming or digit check; the text box itself
            // caps it at 15 characters.
            this.imei = this.textBoxUserReEnterImeiValue.Text;
            base.DialogResult = DialogResult.Retry;
            base.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void FormUserReEnterImei_Load(object sender, EventArgs e)
        {
            this.ReloadDefaultTexts();
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FormUserReEnterImei));
            this.labelUserReEnterImeiMsg = new Label();
            this.btnUserReEnterImeiRetry = new Button();
            this.btnUserReEnterImeiCancel = new Button();
            this.groupBoxUserReEnterImeiTagMsg = new GroupBox();
            this.textBoxUserReEnterImeiValue = new TextBox();
            this.labelUserReEnterImeiTag = new Label();
            this.groupBoxUserReEnterImeiTagMsg.SuspendLayout();
            base.SuspendLayout();
            this.labelUserReEnterImeiMsg.BackColor = Color.Transparent;
            this.labelUserReEnterImeiMsg.Location = new Point(0x2a, 0x1b);
            this.labelUserReEnterImeiMsg.Name = "labelUserReEnterImeiMsg";
            this.labelUserReEnterImeiMsg.Size = new Size(0x1c0, 80);
            this.labelUserReEnterImeiMsg.TabIndex = 14;
            this.labelUserReEnterImeiMsg.Text = "USER_REENTER_IMEI_MSG_L1;USER_REENTER_IMEI_MSG_L2";
            this.btnUserReEnterImeiRetry.BackColor = Color.Transparent;
            this.btnUserReEnterImeiRetry.BackgroundImage = Properties.Resources.Button;
            this.btnUserReEnterImeiRetry.Font = new Font("Arial", 9.75f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.btnUserReEnterImeiRetry.ForeColor = Color.Navy;
            this.btnUserReEnterImeiRetry.ImageAlign = ContentAlignment.TopLeft;
            this.btnUserReEnterImeiRetry.Location = new Point(0x109, 0x89);
            this.btnUserReEnterImeiRetry.Margin = new Padding(0);
            this.btnUserReEnterImeiRetry.Name = "btnUserReEnterImeiRetry";
            this.btnUserReEnterImeiRetry.Size = new Size(0x6c, 0x1c);
            this.btnUserReEnterImeiRetry.TabIndex = 11;
            this.btnUserReEnterImeiRetry.Text = "BTN_RETRY";
            this.btnUserReEnterImeiRetry.UseVisualStyleBackColor = false;
            this.btnUserReEnterImeiRetry.Click += new EventHandler(this.btnUserReEnterImeiRetry_Click);
            this.btnUserReEnterImeiCancel.BackColor = Color.Transparent;
            this.btnUserReEnterImeiCancel.BackgroundImage = Properties.Resources.Button;
            this.btnUserReEnterImeiCancel.Font = new Font("Arial", 9.75f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.btnUserReEnterImeiCancel.ForeColor = Color.Navy;
            this.btnUserReEnterImeiCancel.ImageAlign = ContentAlignment.TopLeft;
            this.btnUserReEnterImeiCancel.Location = new Point(0x17e, 0x89);
            this.btnUserReEnterImeiCancel.Margin = new Padding(0);
            this.btnUserReEnterImeiCancel.Name = "btnUserReEnterImeiCancel";
            this.btnUserReEnterImeiCancel.Size = new Size(0x6c, 0x1c);
            this.btnUserReEnterImeiCancel.TabIndex = 13;
            this.btnUserReEnterImeiCancel.Text = "BTN_CANCEL";
            this.btnUserReEnterImeiCancel.UseVisualStyleBackColor = false;
            this.btnUserReEnterImeiCancel.Click += new EventHandler(this.btnUserReEnterImeiCancel_Click);
            this.groupBoxUserReEnterImeiTagMsg.BackColor = Color.Transparent;
            this.groupBoxUserReEnterImeiTagMsg.Controls.Add(this.textBoxUserReEnterImeiValue);
            this.groupBoxUserReEnterImeiTagMsg.Controls.Add(this.labelUserReEnterImeiTag);
            this.groupBoxUserReEnterImeiTagMsg.Location = new Point(0x2c, 0x7a);
            this.groupBoxUserReEnterImeiTagMsg.Name = "groupBoxUserReEnterImeiTagMsg";
            this.groupBoxUserReEnterImeiTagMsg.Size = new Size(0xd0, 0x3a);
            this.groupBoxUserReEnterImeiTagMsg.TabIndex = 17;
            this.groupBoxUserReEnterImeiTagMsg.TabStop = false;
            this.groupBoxUserReEnterImeiTagMsg.Text = "USER_ENTER_IMEI_TAG_MSG";
            this.textBoxUserReEnterImeiValue.Location = new Point(0x36, 0x14);
            this.textBoxUserReEnterImeiValue.MaxLength = 15;
            this.textBoxUserReEnterImeiValue.Name = "textBoxUserReEnterImeiValue";
            this.textBoxUserReEnterImeiValue.Size = new Size(0x8b, 0x16);
            this.textBoxUserReEnterImeiValue.TabIndex = 8;
            this.labelUserReEnterImeiTag.AutoSize = true;
            this.labelUserReEnterImeiTag.BackColor = Color.Transparent;
            this.labelUserReEnterImeiTag.Location = new Point(15, 0x19);
            this.labelUserReEnterImeiTag.Name = "labelUserReEnterImeiTag";
            this.labelUserReEnterImeiTag.Size = new Size(0x21, 12);
            this.labelUserReEnterImeiTag.TabIndex = 1;
            this.labelUserReEnterImeiTag.Text = "IMEI:";
            base.AutoScaleDimensions = new SizeF(6f, 12f);
            base.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = SystemColors.ControlLightLight;
            this.BackgroundImage = Properties.Resources.BackWarning;
            this.BackgroundImageLayout = ImageLayout.Stretch;
            base.ClientSize = new Size(0x1f9, 200);
            base.Controls.Add(this.groupBoxUserReEnterImeiTagMsg);
            base.Controls.Add(this.labelUserReEnterImeiMsg);
            base.Controls.Add(this.btnUserReEnterImeiRetry);
            base.Controls.Add(this.btnUserReEnterImeiCancel);
            base.FormBorderStyle = FormBorderStyle.FixedSingle;
            base.Icon = (Icon) resources.GetObject("$this.Icon");
            base.Name = "FormUserReEnterImei";
            this.Text = "USER_REENTER_IMEI_TITLE";
            base.Load += new EventHandler(this.FormUserReEnterImei_Load);
            this.groupBoxUserReEnterImeiTagMsg.ResumeLayout(false);
            this.groupBoxUserReEnterImeiTagMsg.PerformLayout();
            base.ResumeLayout(false);
        }

        /// <summary>
        /// Each control still holds a key such as BTN_RETRY at this point and the result overwrites
        /// it, so a second call would pass already-translated text back into LoadCombinedText.
        /// </summary>
        private void ReloadDefaultTexts()
        {
            this.Text = this.locale.LoadCombinedText(this.Text);
            this.btnUserReEnterImeiRetry.Text = this.locale.LoadCombinedText(this.btnUserReEnterImeiRetry.Text);
            this.btnUserReEnterImeiCancel.Text = this.locale.LoadCombinedText(this.btnUserReEnterImeiCancel.Text);
            this.labelUserReEnterImeiMsg.Text = this.locale.LoadCombinedText(this.labelUserReEnterImeiMsg.Text);
            this.groupBoxUserReEnterImeiTagMsg.Text = this.locale.LoadCombinedText(this.groupBoxUserReEnterImeiTagMsg.Text);
        }

        public string Imei
        {
            get
            {
                return this.imei;
            }
        }
    }
}
