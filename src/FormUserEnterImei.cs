/*
 * A dialog that lets the user type an IMEI and choose Retry, Ignore or Cancel, reporting the
 * choice through DialogResult. The constructor builds a Locale before creating the controls. On
 * Load, each control's key text is swapped for localized text, and the Ignore button is enabled to
 * match the checkbox. Only Retry copies the typed value into Imei.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SoftwareUpdateTool
{
	/// <summary>
	/// Window for users to enter an IMEI.
	/// </summary>
	public class FormUserEnterImei : System.Windows.Forms.Form
	{
        /// <summary>
        /// Created in the constructor and used by ReloadDefaultTexts to translate control texts.
        /// </summary>
        private Locale locale = null;
        /// <summary>
        /// Assigned only in the Retry handler, so after Ignore or Cancel it keeps its earlier
        /// value, which is null on a new form.
        /// </summary>
        private string imei;
        public string Imei { get { return this.imei; } }

		#region Windows.Forms controls
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label labelUserEnterImeiTag;
		private System.Windows.Forms.Button btnUserEnterImeiRetry;
		private System.Windows.Forms.Button btnUserEnterImeiIgnore;
		private System.Windows.Forms.Button btnUserEnterImeiCancel;
        private System.Windows.Forms.Label labelUserEnterImeiMsg;
        private System.Windows.Forms.TextBox textBoxUserEnterImeiValue;
        private System.Windows.Forms.GroupBox groupBoxUserEnterImeiTagMsg;
        private System.Windows.Forms.Label labelUserEnterImeiStep;
        private System.Windows.Forms.Label labelUserEnterImeiWarning;
        private System.Windows.Forms.CheckBox checkBoxUserEnterImeiEnableIgnore;
		#endregion

		public FormUserEnterImei()
		{
            this.locale = Locale.CreateLocale(Application.ExecutablePath);
			InitializeComponent();
		}

		private void FormUserEnterImei_Load(object sender, System.EventArgs e)
		{
			// localize the language
            ReloadDefaultTexts();
            DisplayButtons();
		}

		#region Support methods

        private void ReloadDefaultTexts()
        {
            // Each call passes the key string set by InitializeComponent, such as "BTN_RETRY", and
            // stores the returned text over it, so this must run after InitializeComponent.
            this.Text = locale.LoadCombinedText(this.Text);
            btnUserEnterImeiRetry.Text = locale.LoadCombinedText(btnUserEnterImeiRetry.Text);
            btnUserEnterImeiIgnore.Text = locale.LoadCombinedText(btnUserEnterImeiIgnore.Text);
            btnUserEnterImeiCancel.Text = locale.LoadCombinedText(btnUserEnterImeiCancel.Text);
            labelUserEnterImeiMsg.Text = locale.LoadCombinedText(labelUserEnterImeiMsg.Text);
            labelUserEnterImeiStep.Text = locale.LoadCombinedText(labelUserEnterImeiStep.Text);
            labelUserEnterImeiWarning.Text = locale.LoadCombinedText(labelUserEnterImeiWarning.Text);
            checkBoxUserEnterImeiEnableIgnore.Text = locale.LoadCombinedText(checkBoxUserEnterImeiEnableIgnore.Text);
            groupBoxUserEnterImeiTagMsg.Text = locale.LoadCombinedText(groupBoxUserEnterImeiTagMsg.Text);
        }


		private void DisplayButtons()
		{
            // The designer never sets Checked, so Ignore starts disabled on Load until the user
            // ticks the checkbox.
            btnUserEnterImeiIgnore.Enabled = checkBoxUserEnterImeiEnableIgnore.Checked;
		}

		private void btnUserEnterImeiRetry_Click(object sender, System.EventArgs e)
		{
			// Taken as typed, limited to 15 characters by the text box's MaxLength, and may be
			// empty.
			this.imei = this.textBoxUserEnterImeiValue.Text;
            this.DialogResult = DialogResult.Retry;
			// DialogResult is set first so ShowDialog returns Retry to the caller.
			this.Close();
		}

		private void btnUserEnterImeiIgnore_Click(object sender, System.EventArgs e)
		{
            this.DialogResult = DialogResult.Ignore;
            this.Close();
		}

		private void btnUserEnterImeiCancel_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
            this.Close();
		}

        /// <summary>
        /// The checkbox toggles Checked before Click fires, so DisplayButtons reads the new state.
        /// </summary>
        private void checkBoxUserEnterImeiEnableIgnore_Click(object sender, System.EventArgs e)
        {
            DisplayButtons();
        }

		#endregion

		#region Auto-generated initialization code

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// When called from a finalizer, disposing is false and the managed components are left
			// alone.
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormUserEnterImei));
            this.labelUserEnterImeiTag = new System.Windows.Forms.Label();
            this.btnUserEnterImeiRetry = new System.Windows.Forms.Button();
            this.btnUserEnterImeiIgnore = new System.Windows.Forms.Button();
            this.btnUserEnterImeiCancel = new System.Windows.Forms.Button();
            this.labelUserEnterImeiMsg = new System.Windows.Forms.Label();
            this.textBoxUserEnterImeiValue = new System.Windows.Forms.TextBox();
            this.groupBoxUserEnterImeiTagMsg = new System.Windows.Forms.GroupBox();
            this.labelUserEnterImeiStep = new System.Windows.Forms.Label();
            this.labelUserEnterImeiWarning = new System.Windows.Forms.Label();
            this.checkBoxUserEnterImeiEnableIgnore = new System.Windows.Forms.CheckBox();
            this.groupBoxUserEnterImeiTagMsg.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelUserEnterImeiTag
            // 
            this.labelUserEnterImeiTag.AutoSize = true;
            this.labelUserEnterImeiTag.BackColor = System.Drawing.Color.Transparent;
            this.labelUserEnterImeiTag.Location = new System.Drawing.Point(15, 23);
            this.labelUserEnterImeiTag.Name = "labelUserEnterImeiTag";
            this.labelUserEnterImeiTag.Size = new System.Drawing.Size(33, 12);
            this.labelUserEnterImeiTag.TabIndex = 1;
            this.labelUserEnterImeiTag.Text = "IMEI:";
            // 
            // btnUserEnterImeiRetry
            // 
            this.btnUserEnterImeiRetry.BackColor = System.Drawing.Color.Transparent;
            this.btnUserEnterImeiRetry.BackgroundImage = global::SoftwareUpdateTool.Properties.Resources.Button;
            this.btnUserEnterImeiRetry.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnUserEnterImeiRetry.ForeColor = System.Drawing.Color.Navy;
            this.btnUserEnterImeiRetry.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
            this.btnUserEnterImeiRetry.Location = new System.Drawing.Point(40, 290);
            this.btnUserEnterImeiRetry.Margin = new System.Windows.Forms.Padding(0);
            this.btnUserEnterImeiRetry.Name = "btnUserEnterImeiRetry";
            this.btnUserEnterImeiRetry.Size = new System.Drawing.Size(108, 28);
            this.btnUserEnterImeiRetry.TabIndex = 3;
            this.btnUserEnterImeiRetry.Text = "BTN_RETRY";
            this.btnUserEnterImeiRetry.UseVisualStyleBackColor = false;
            this.btnUserEnterImeiRetry.Click += new System.EventHandler(this.btnUserEnterImeiRetry_Click);
            // 
            // btnUserEnterImeiIgnore
            // 
            this.btnUserEnterImeiIgnore.BackColor = System.Drawing.Color.Transparent;
            this.btnUserEnterImeiIgnore.BackgroundImage = global::SoftwareUpdateTool.Properties.Resources.Button;
            this.btnUserEnterImeiIgnore.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnUserEnterImeiIgnore.ForeColor = System.Drawing.Color.Navy;
            this.btnUserEnterImeiIgnore.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
            this.btnUserEnterImeiIgnore.Location = new System.Drawing.Point(155, 290);
            this.btnUserEnterImeiIgnore.Margin = new System.Windows.Forms.Padding(0);
            this.btnUserEnterImeiIgnore.Name = "btnUserEnterImeiIgnore";
            this.btnUserEnterImeiIgnore.Size = new System.Drawing.Size(108, 28);
            this.btnUserEnterImeiIgnore.TabIndex = 4;
            this.btnUserEnterImeiIgnore.Text = "BTN_IGNORE";
            this.btnUserEnterImeiIgnore.UseVisualStyleBackColor = false;
            this.btnUserEnterImeiIgnore.Click += new System.EventHandler(this.btnUserEnterImeiIgnore_Click);
            // 
            // btnUserEnterImeiCancel
            // 
            this.btnUserEnterImeiCancel.BackColor = System.Drawing.Color.Transparent;
            this.btnUserEnterImeiCancel.BackgroundImage = global::SoftwareUpdateTool.Properties.Resources.Button;
            this.btnUserEnterImeiCancel.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnUserEnterImeiCancel.ForeColor = System.Drawing.Color.Navy;
            this.btnUserEnterImeiCancel.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
            this.btnUserEnterImeiCancel.Location = new System.Drawing.Point(270, 290);
            this.btnUserEnterImeiCancel.Margin = new System.Windows.Forms.Padding(0);
            this.btnUserEnterImeiCancel.Name = "btnUserEnterImeiCancel";
            this.btnUserEnterImeiCancel.Size = new System.Drawing.Size(108, 28);
            this.btnUserEnterImeiCancel.TabIndex = 5;
            this.btnUserEnterImeiCancel.Text = "BTN_CANCEL";
            this.btnUserEnterImeiCancel.UseVisualStyleBackColor = false;
            this.btnUserEnterImeiCancel.Click += new System.EventHandler(this.btnUserEnterImeiCancel_Click);
            // 
            // labelUserEnterImeiMsg
            // 
            this.labelUserEnterImeiMsg.BackColor = System.Drawing.Color.Transparent;
            this.labelUserEnterImeiMsg.Location = new System.Drawing.Point(40, 28);
            this.labelUserEnterImeiMsg.Name = "labelUserEnterImeiMsg";
            this.labelUserEnterImeiMsg.Size = new System.Drawing.Size(487, 29);
            this.labelUserEnterImeiMsg.TabIndex = 6;
            this.labelUserEnterImeiMsg.Text = "USER_ENTER_IMEI_MSG";
            // 
            // textBoxUserEnterImeiValue
            // 
            this.textBoxUserEnterImeiValue.Location = new System.Drawing.Point(54, 20);
            this.textBoxUserEnterImeiValue.MaxLength = 15;
            this.textBoxUserEnterImeiValue.Name = "textBoxUserEnterImeiValue";
            this.textBoxUserEnterImeiValue.Size = new System.Drawing.Size(152, 22);
            this.textBoxUserEnterImeiValue.TabIndex = 8;
            // 
            // groupBoxUserEnterImeiTagMsg
            // 
            this.groupBoxUserEnterImeiTagMsg.BackColor = System.Drawing.Color.Transparent;
            this.groupBoxUserEnterImeiTagMsg.Controls.Add(this.textBoxUserEnterImeiValue);
            this.groupBoxUserEnterImeiTagMsg.Controls.Add(this.labelUserEnterImeiTag);
            this.groupBoxUserEnterImeiTagMsg.Location = new System.Drawing.Point(42, 197);
            this.groupBoxUserEnterImeiTagMsg.Name = "groupBoxUserEnterImeiTagMsg";
            this.groupBoxUserEnterImeiTagMsg.Size = new System.Drawing.Size(336, 54);
            this.groupBoxUserEnterImeiTagMsg.TabIndex = 9;
            this.groupBoxUserEnterImeiTagMsg.TabStop = false;
            this.groupBoxUserEnterImeiTagMsg.Text = "USER_ENTER_IMEI_TAG_MSG";
            // 
            // labelUserEnterImeiStep
            // 
            this.labelUserEnterImeiStep.BackColor = System.Drawing.Color.Transparent;
            this.labelUserEnterImeiStep.Location = new System.Drawing.Point(59, 67);
            this.labelUserEnterImeiStep.Name = "labelUserEnterImeiStep";
            this.labelUserEnterImeiStep.Size = new System.Drawing.Size(468, 88);
            this.labelUserEnterImeiStep.TabIndex = 10;
            this.labelUserEnterImeiStep.Text = "USER_ENTER_IMEI_STEP_L1;USER_ENTER_IMEI_STEP_L2;USER_ENTER_IMEI_STEP_L3;USER_ENTE" +
                "R_IMEI_STEP_L4";
            // 
            // labelUserEnterImeiWarning
            // 
            this.labelUserEnterImeiWarning.AutoSize = true;
            this.labelUserEnterImeiWarning.BackColor = System.Drawing.Color.Transparent;
            this.labelUserEnterImeiWarning.ForeColor = System.Drawing.Color.Red;
            this.labelUserEnterImeiWarning.Location = new System.Drawing.Point(59, 173);
            this.labelUserEnterImeiWarning.Name = "labelUserEnterImeiWarning";
            this.labelUserEnterImeiWarning.Size = new System.Drawing.Size(169, 12);
            this.labelUserEnterImeiWarning.TabIndex = 11;
            this.labelUserEnterImeiWarning.Text = "USER_ENTER_IMEI_WARNING";
            // 
            // checkBoxUserEnterImeiEnableIgnore
            // 
            this.checkBoxUserEnterImeiEnableIgnore.AutoSize = true;
            this.checkBoxUserEnterImeiEnableIgnore.BackColor = System.Drawing.Color.Transparent;
            this.checkBoxUserEnterImeiEnableIgnore.ForeColor = System.Drawing.Color.Red;
            this.checkBoxUserEnterImeiEnableIgnore.Location = new System.Drawing.Point(40, 269);
            this.checkBoxUserEnterImeiEnableIgnore.Name = "checkBoxUserEnterImeiEnableIgnore";
            this.checkBoxUserEnterImeiEnableIgnore.Size = new System.Drawing.Size(227, 16);
            this.checkBoxUserEnterImeiEnableIgnore.TabIndex = 12;
            this.checkBoxUserEnterImeiEnableIgnore.Text = "USER_ENTER_IMEI_ENABLE_IGNORE";
            this.checkBoxUserEnterImeiEnableIgnore.UseVisualStyleBackColor = false;
            this.checkBoxUserEnterImeiEnableIgnore.Click += new System.EventHandler(this.checkBoxUserEnterImeiEnableIgnore_Click);
            // 
            // FormUserEnterImei
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.BackgroundImage = global::SoftwareUpdateTool.Properties.Resources.BackWarning;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.ClientSize = new System.Drawing.Size(573, 342);
            this.Controls.Add(this.checkBoxUserEnterImeiEnableIgnore);
            this.Controls.Add(this.labelUserEnterImeiWarning);
            this.Controls.Add(this.labelUserEnterImeiStep);
            this.Controls.Add(this.groupBoxUserEnterImeiTagMsg);
            this.Controls.Add(this.labelUserEnterImeiMsg);
            this.Controls.Add(this.btnUserEnterImeiCancel);
            this.Controls.Add(this.btnUserEnterImeiIgnore);
            this.Controls.Add(this.btnUserEnterImeiRetry);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FormUserEnterImei";
            this.Text = "USER_ENTER_IMEI_TITLE";
            this.Load += new System.EventHandler(this.FormUserEnterImei_Load);
            this.groupBoxUserEnterImeiTagMsg.ResumeLayout(false);
            this.groupBoxUserEnterImeiTagMsg.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
	}
}
