/*
 * Shows a dialog with a message and a six-character text box, and reports which of two buttons
 * closed it. The constructor puts the caller's message key in the label; at Load,
 * ReloadDefaultTexts replaces that key and the designer's keys with texts from the locale. Retry
 * copies the text box into Spc before closing, while Cancel leaves Spc null.
 */
namespace SoftwareUpdateTool
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Asks the user for the phone's SPC code, ending with Retry or Cancel. The message is the
    /// caller's: the first request or, after a wrong code, the request to enter it again.
    /// </summary>
    public class FormUserEnterSpc : Form
    {
        private Button btnUserEnterSpcCancel;
        private Button btnUserEnterSpcRetry;
        private IContainer components = null;
        /// <summary>
        /// Null until Retry is pressed.
        /// </summary>
        private string spc;
        private GroupBox groupBoxUserEnterSpcTagMsg;
        private Label labelUserEnterSpcMsg;
        private Label labelUserEnterSpcTag;
        private Locale locale;
        private TextBox textBoxUserEnterSpcValue;

        public FormUserEnterSpc(string messageKey)
        {
            this.locale = Locale.CreateLocale(Application.ExecutablePath);
            this.InitializeComponent();
            // Stored as a key, not as text: it is translated at Load with the other texts, may
            // hold several ';'-separated keys shown one per line, and shows as written when the
            // key is unknown.
            this.labelUserEnterSpcMsg.Text = messageKey;
        }

        private void btnUserEnterSpcCancel_Click(object sender, EventArgs e)
        {
            base.DialogResult = DialogResult.Cancel;
            base.Close();
        }

        private void btnUserEnterSpcRetry_Click(object sender, EventArgs e)
        {
            // Read before Close so that the typed code stays available through Spc; it may be
            // empty or shorter than six characters.
            this.spc = this.textBoxUserEnterSpcValue.Text;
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

        private void FormUserEnterSpc_Load(object sender, EventArgs e)
        {
            // Must run at Load, after the constructor has set the message key, so that the message
            // is translated along with the rest.
            this.ReloadDefaultTexts();
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FormUserEnterSpc));
            this.labelUserEnterSpcMsg = new Label();
            this.btnUserEnterSpcRetry = new Button();
            this.btnUserEnterSpcCancel = new Button();
            this.groupBoxUserEnterSpcTagMsg = new GroupBox();
            this.textBoxUserEnterSpcValue = new TextBox();
            this.labelUserEnterSpcTag = new Label();
            this.groupBoxUserEnterSpcTagMsg.SuspendLayout();
            base.SuspendLayout();
            this.labelUserEnterSpcMsg.BackColor = Color.Transparent;
            this.labelUserEnterSpcMsg.Location = new Point(0x2a, 0x1b);
            this.labelUserEnterSpcMsg.Name = "labelUserEnterSpcMsg";
            this.labelUserEnterSpcMsg.Size = new Size(0x1c0, 80);
            this.labelUserEnterSpcMsg.TabIndex = 14;
            this.btnUserEnterSpcRetry.BackColor = Color.Transparent;
            this.btnUserEnterSpcRetry.BackgroundImage = Properties.Resources.Button;
            this.btnUserEnterSpcRetry.Font = new Font("Arial", 9.75f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.btnUserEnterSpcRetry.ForeColor = Color.Navy;
            this.btnUserEnterSpcRetry.ImageAlign = ContentAlignment.TopLeft;
            this.btnUserEnterSpcRetry.Location = new Point(0x109, 0x89);
            this.btnUserEnterSpcRetry.Margin = new Padding(0);
            this.btnUserEnterSpcRetry.Name = "btnUserEnterSpcRetry";
            this.btnUserEnterSpcRetry.Size = new Size(0x6c, 0x1c);
            this.btnUserEnterSpcRetry.TabIndex = 11;
            this.btnUserEnterSpcRetry.Text = "BTN_RETRY";
            this.btnUserEnterSpcRetry.UseVisualStyleBackColor = false;
            this.btnUserEnterSpcRetry.Click += new EventHandler(this.btnUserEnterSpcRetry_Click);
            this.btnUserEnterSpcCancel.BackColor = Color.Transparent;
            this.btnUserEnterSpcCancel.BackgroundImage = Properties.Resources.Button;
            this.btnUserEnterSpcCancel.Font = new Font("Arial", 9.75f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.btnUserEnterSpcCancel.ForeColor = Color.Navy;
            this.btnUserEnterSpcCancel.ImageAlign = ContentAlignment.TopLeft;
            this.btnUserEnterSpcCancel.Location = new Point(0x17e, 0x89);
            this.btnUserEnterSpcCancel.Margin = new Padding(0);
            this.btnUserEnterSpcCancel.Name = "btnUserEnterSpcCancel";
            this.btnUserEnterSpcCancel.Size = new Size(0x6c, 0x1c);
            this.btnUserEnterSpcCancel.TabIndex = 13;
            this.btnUserEnterSpcCancel.Text = "BTN_CANCEL";
            this.btnUserEnterSpcCancel.UseVisualStyleBackColor = false;
            this.btnUserEnterSpcCancel.Click += new EventHandler(this.btnUserEnterSpcCancel_Click);
            this.groupBoxUserEnterSpcTagMsg.BackColor = Color.Transparent;
            this.groupBoxUserEnterSpcTagMsg.Controls.Add(this.textBoxUserEnterSpcValue);
            this.groupBoxUserEnterSpcTagMsg.Controls.Add(this.labelUserEnterSpcTag);
            this.groupBoxUserEnterSpcTagMsg.Location = new Point(0x2c, 0x7a);
            this.groupBoxUserEnterSpcTagMsg.Name = "groupBoxUserEnterSpcTagMsg";
            this.groupBoxUserEnterSpcTagMsg.Size = new Size(0xd0, 0x3a);
            this.groupBoxUserEnterSpcTagMsg.TabIndex = 17;
            this.groupBoxUserEnterSpcTagMsg.TabStop = false;
            this.groupBoxUserEnterSpcTagMsg.Text = "USER_ENTER_SPC_TAG_MSG";
            this.textBoxUserEnterSpcValue.Location = new Point(0x36, 0x14);
            this.textBoxUserEnterSpcValue.MaxLength = 6;
            this.textBoxUserEnterSpcValue.Name = "textBoxUserEnterSpcValue";
            this.textBoxUserEnterSpcValue.Size = new Size(0x8b, 0x16);
            this.textBoxUserEnterSpcValue.TabIndex = 8;
            this.labelUserEnterSpcTag.AutoSize = true;
            this.labelUserEnterSpcTag.BackColor = Color.Transparent;
            this.labelUserEnterSpcTag.Location = new Point(15, 0x19);
            this.labelUserEnterSpcTag.Name = "labelUserEnterSpcTag";
            this.labelUserEnterSpcTag.Size = new Size(0x21, 12);
            this.labelUserEnterSpcTag.TabIndex = 1;
            this.labelUserEnterSpcTag.Text = "SPC:";
            base.AutoScaleDimensions = new SizeF(6f, 12f);
            base.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = SystemColors.ControlLightLight;
            this.BackgroundImage = Properties.Resources.BackWarning;
            this.BackgroundImageLayout = ImageLayout.Stretch;
            base.ClientSize = new Size(0x1f9, 200);
            base.Controls.Add(this.groupBoxUserEnterSpcTagMsg);
            base.Controls.Add(this.labelUserEnterSpcMsg);
            base.Controls.Add(this.btnUserEnterSpcRetry);
            base.Controls.Add(this.btnUserEnterSpcCancel);
            base.FormBorderStyle = FormBorderStyle.FixedSingle;
            base.Icon = (Icon) resources.GetObject("$this.Icon");
            base.Name = "FormUserEnterSpc";
            this.Text = "USER_ENTER_SPC_TITLE";
            base.Load += new EventHandler(this.FormUserEnterSpc_Load);
            this.groupBoxUserEnterSpcTagMsg.ResumeLayout(false);
            this.groupBoxUserEnterSpcTagMsg.PerformLayout();
            base.ResumeLayout(false);
        }

        /// <summary>
        /// The "SPC:" tag is not passed through the locale and shows as written.
        /// </summary>
        private void ReloadDefaultTexts()
        {
            // Each text still holds its key here; LoadCombinedText splits it at ';' and returns
            // each key's text, or the key itself when Strings.ini lacks it.
            this.Text = this.locale.LoadCombinedText(this.Text);
            this.btnUserEnterSpcRetry.Text = this.locale.LoadCombinedText(this.btnUserEnterSpcRetry.Text);
            this.btnUserEnterSpcCancel.Text = this.locale.LoadCombinedText(this.btnUserEnterSpcCancel.Text);
            this.labelUserEnterSpcMsg.Text = this.locale.LoadCombinedText(this.labelUserEnterSpcMsg.Text);
            this.groupBoxUserEnterSpcTagMsg.Text = this.locale.LoadCombinedText(this.groupBoxUserEnterSpcTagMsg.Text);
        }

        public string Spc
        {
            get
            {
                return this.spc;
            }
        }
    }
}
