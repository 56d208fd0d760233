/*
 * A fixed-size Windows Forms launcher dialog that shows language, screen-mode and
 * audio/subtitle/comment options. Every change is copied at once into the static flags of Program.
 * Start and Quit both have Program save those flags before the message loop ends, and Start also
 * launches the wrapper. The constructor reads Program's flags, so Program.readPreferences must
 * have run before the form is built, as Main does.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace EdnaStartCS
{
    public class EdnaForm : Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button buttonStart;
        private System.Windows.Forms.Button buttonQuit;
        /// <summary>
        /// fullscreen and window sit in groupBoxScreenModus, and langDE and langEN sit in
        /// groupBoxLanguage, so checking one radio button of a pair unchecks the other.
        /// </summary>
        private System.Windows.Forms.RadioButton fullscreen;
        private System.Windows.Forms.RadioButton window;
        private System.Windows.Forms.RadioButton langEN;
        private System.Windows.Forms.RadioButton langDE;
        private System.Windows.Forms.Label labelScreen;
        private System.Windows.Forms.Label labelLanguage;
        private System.Windows.Forms.CheckBox checkBoxMusic;
        private System.Windows.Forms.CheckBox checkBoxSpeech;        
        private System.Windows.Forms.CheckBox checkBoxSubtitle;
        private GroupBox groupBoxLanguage;
        private GroupBox groupBoxScreenModus;
        private CheckBox checkBoxComment;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Only on an explicit Dispose call are the container's components released;
            // base.Dispose runs in both cases.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EdnaForm));
            buttonStart = new System.Windows.Forms.Button();
            buttonQuit = new System.Windows.Forms.Button();
            fullscreen = new System.Windows.Forms.RadioButton();
            window = new System.Windows.Forms.RadioButton();
            langEN = new System.Windows.Forms.RadioButton();
            langDE = new System.Windows.Forms.RadioButton();
            labelScreen = new System.Windows.Forms.Label();
            labelLanguage = new System.Windows.Forms.Label();
            checkBoxMusic = new System.Windows.Forms.CheckBox();
            checkBoxSpeech = new System.Windows.Forms.CheckBox();            
            checkBoxSubtitle = new System.Windows.Forms.CheckBox();
            groupBoxLanguage = new System.Windows.Forms.GroupBox();
            groupBoxScreenModus = new System.Windows.Forms.GroupBox();
            checkBoxComment = new System.Windows.Forms.CheckBox();
            groupBoxLanguage.SuspendLayout();
            groupBoxScreenModus.SuspendLayout();
            SuspendLayout();
            // 
            // buttonStart
            // 
            buttonStart.Location = new System.Drawing.Point(346, 362);
            buttonStart.Name = "buttonStart";
            buttonStart.Size = new System.Drawing.Size(102, 27);
            buttonStart.TabIndex = 0;
            buttonStart.UseVisualStyleBackColor = true;
            buttonStart.Click += new System.EventHandler(start_Click);
            // 
            // buttonQuit
            // 
            buttonQuit.Location = new System.Drawing.Point(481, 362);
            buttonQuit.Name = "buttonQuit";
            buttonQuit.Size = new System.Drawing.Size(102, 27);
            buttonQuit.TabIndex = 1;
            buttonQuit.UseVisualStyleBackColor = true;
            buttonQuit.Click += new System.EventHandler(quit_Click);
            // 
            // fullscreen
            // 
            fullscreen.AutoSize = true;
            fullscreen.Location = new System.Drawing.Point(17, 21);
            fullscreen.Name = "fullscreen";
            fullscreen.Size = new System.Drawing.Size(14, 13);
            fullscreen.TabIndex = 2;
            fullscreen.TabStop = true;
            fullscreen.UseVisualStyleBackColor = true;
            fullscreen.CheckedChanged += new System.EventHandler(fullscreen_CheckedChanged);
            // 
            // window
            // 
            window.AutoSize = true;
            window.ForeColor = System.Drawing.Color.Red;
            window.Location = new System.Drawing.Point(17, 48);
            window.Name = "window";
            window.Size = new System.Drawing.Size(14, 13);
            window.TabIndex = 3;
            window.TabStop = true;
            window.UseVisualStyleBackColor = true;
            window.CheckedChanged += new System.EventHandler(window_CheckedChanged);
            // 
            // langEN
            // 
            langEN.AutoSize = true;
            langEN.Location = new System.Drawing.Point(17, 44);
            langEN.Name = "langEN";
            langEN.Size = new System.Drawing.Size(58, 17);
            langEN.TabIndex = 4;
            langEN.TabStop = true;
            langEN.Text = "english";
            langEN.UseVisualStyleBackColor = true;
            langEN.CheckedChanged += new System.EventHandler(langEN_CheckedChanged);
            // 
            // langDE
            // 
            langDE.AutoSize = true;
            langDE.Location = new System.Drawing.Point(17, 19);
            langDE.Name = "langDE";
            langDE.Size = new System.Drawing.Size(63, 17);
            langDE.TabIndex = 5;
            langDE.TabStop = true;
            langDE.Text = "deutsch";
            langDE.UseVisualStyleBackColor = true;
            langDE.CheckedChanged += new System.EventHandler(langDE_CheckedChanged);
            // 
            // labelScreen
            // 
            labelScreen.AutoSize = true;
            labelScreen.Location = new System.Drawing.Point(363, 42);
            labelScreen.Name = "labelScreen";
            labelScreen.Size = new System.Drawing.Size(0, 13);
            labelScreen.TabIndex = 8;
            // 
            // labelLanguage
            // 
            labelLanguage.AutoSize = true;
            labelLanguage.Location = new System.Drawing.Point(485, 42);
            labelLanguage.Name = "labelLanguage";
            labelLanguage.Size = new System.Drawing.Size(0, 13);
            labelLanguage.TabIndex = 9;
            labelLanguage.Click += new System.EventHandler(language_Click);
            // 
            // checkBoxMusic
            // 
            checkBoxMusic.AutoSize = true;
            checkBoxMusic.BackColor = System.Drawing.Color.Transparent;
            checkBoxMusic.Location = new System.Drawing.Point(354, 175);
            checkBoxMusic.Name = "checkBoxMusic";
            checkBoxMusic.Size = new System.Drawing.Size(15, 14);
            checkBoxMusic.TabIndex = 11;
            checkBoxMusic.UseVisualStyleBackColor = false;
            checkBoxMusic.CheckedChanged += new System.EventHandler(checkBoxMusic_CheckedChanged);
            // 
            // checkBoxSpeech
            // 
            checkBoxSpeech.AutoSize = true;
            checkBoxSpeech.BackColor = System.Drawing.Color.Transparent;
            checkBoxSpeech.Location = new System.Drawing.Point(354, 217);
            checkBoxSpeech.Name = "checkBoxSpeech";
            checkBoxSpeech.Size = new System.Drawing.Size(15, 14);
            checkBoxSpeech.TabIndex = 12;
            checkBoxSpeech.UseVisualStyleBackColor = false;
            checkBoxSpeech.CheckedChanged += new System.EventHandler(checkBoxSpeech_CheckedChanged);
            // 
            // checkBoxSubtitle
            // 
            checkBoxSubtitle.AutoSize = true;
            checkBoxSubtitle.BackColor = System.Drawing.Color.Transparent;
            checkBoxSubtitle.Location = new System.Drawing.Point(354, 258);
            checkBoxSubtitle.Name = "checkBoxSubtitle";
            checkBoxSubtitle.Size = new System.Drawing.Size(15, 14);
            checkBoxSubtitle.TabIndex = 13;
            checkBoxSubtitle.UseVisualStyleBackColor = false;
            checkBoxSubtitle.CheckedChanged += new System.EventHandler(checkBoxSubtitle_CheckedChanged);
            // 
            // groupBoxLanguage
            // 
            groupBoxLanguage.BackColor = System.Drawing.Color.Transparent;
            groupBoxLanguage.Controls.Add(langDE);
            groupBoxLanguage.Controls.Add(langEN);
            groupBoxLanguage.Location = new System.Drawing.Point(346, 58);
            groupBoxLanguage.Name = "groupBoxLanguage";
            groupBoxLanguage.Size = new System.Drawing.Size(102, 77);
            groupBoxLanguage.TabIndex = 14;
            groupBoxLanguage.TabStop = false;
            // 
            // groupBoxScreenModus
            // 
            groupBoxScreenModus.BackColor = System.Drawing.Color.Transparent;
            groupBoxScreenModus.Controls.Add(window);
            groupBoxScreenModus.Controls.Add(fullscreen);
            groupBoxScreenModus.Location = new System.Drawing.Point(481, 58);
            groupBoxScreenModus.Name = "groupBoxScreenModus";
            groupBoxScreenModus.Size = new System.Drawing.Size(102, 77);
            groupBoxScreenModus.TabIndex = 15;
            groupBoxScreenModus.TabStop = false;
            // 
            // checkBoxComment
            // 
            checkBoxComment.AutoSize = true;
            checkBoxComment.BackColor = System.Drawing.Color.Transparent;
            checkBoxComment.Location = new System.Drawing.Point(354, 298);
            checkBoxComment.Name = "checkBoxComment";
            checkBoxComment.Size = new System.Drawing.Size(15, 14);
            checkBoxComment.TabIndex = 16;
            checkBoxComment.UseVisualStyleBackColor = false;
            checkBoxComment.CheckedChanged += new System.EventHandler(checkBoxComment_CheckedChanged);
            // 
            // EdnaForm
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            BackgroundImage = Properties.Resources.welcomeLogoOut;
            ClientSize = new System.Drawing.Size(625, 471);
            Controls.Add(groupBoxScreenModus);
            Controls.Add(checkBoxComment);
            Controls.Add(groupBoxLanguage);
            Controls.Add(checkBoxSubtitle);
            Controls.Add(checkBoxSpeech);
            Controls.Add(checkBoxMusic);
            Controls.Add(labelLanguage);
            Controls.Add(labelScreen);
            Controls.Add(buttonQuit);
            Controls.Add(buttonStart);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            Name = "EdnaForm";
            Text = "Edna Bricht Aus - Sammler Edition";
            Load += new System.EventHandler(EdnaForm_Load);
            groupBoxLanguage.ResumeLayout(false);
            groupBoxLanguage.PerformLayout();
            groupBoxScreenModus.ResumeLayout(false);
            groupBoxScreenModus.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        public EdnaForm()
        {
            InitializeComponent();
            // Labels are set before the controls are checked, because checking them raises
            // CheckedChanged handlers; those handlers relabel the form only when the language
            // actually changes.
            setStringsToCurrentLanguage();
            setActiveControls();            
        }

        private string computeJavaPath()
        {
            string jdkHome = System.Environment.GetEnvironmentVariable("JDK_HOME");

            if (jdkHome == null || jdkHome.Length == 0)
                jdkHome = System.Environment.GetEnvironmentVariable("JAVA_HOME");

            if (jdkHome != null && jdkHome.Length > 0)
                return jdkHome;
        
            return "???";
        }

        /// <summary>
        /// Radio buttons start unchecked, so only the assignment that checks a button raises
        /// CheckedChanged. The handler then writes back the value already held. Example: with
        /// isFullScreen false, window becomes checked and window_CheckedChanged runs.
        /// ignoreWindowWarning was set true on load, so no warning box appears and isFullScreen
        /// stays false.
        /// </summary>
        private void setActiveControls()
        {
            langDE.Checked = Program.isGerman;
            langEN.Checked = !langDE.Checked;

            fullscreen.Checked = Program.isFullScreen;
            window.Checked = !fullscreen.Checked;

            checkBoxMusic.Checked = Program.isMusicOn;
            checkBoxSpeech.Checked = Program.isSpeechOn;
            checkBoxSubtitle.Checked = Program.isSubtitleOn;
            checkBoxComment.Checked = Program.isCommentOn;
        }

        /// <summary>
        /// Any state other than isGerman being true falls through to the English texts.
        /// </summary>
        private void setStringsToCurrentLanguage()
        {
            if (Program.isGerman == true)
                setStringsToGerman();
            else            
                setStringsToEnglish();
        }

        /// <summary>
        /// The two language radio buttons are not relabelled, so each language name keeps its own
        /// fixed spelling.
        /// </summary>
        private void setStringsToGerman()
        {
            groupBoxLanguage.Text = Properties.Resources.gbLanguage_de;
            groupBoxScreenModus.Text = Properties.Resources.gbScreenModus_de;
            fullscreen.Text = Properties.Resources.rbFullscreen_de;
            window.Text = Properties.Resources.rbWindow_de;
            checkBoxMusic.Text = Properties.Resources.cbMusic_de;
            checkBoxSpeech.Text = Properties.Resources.cbSpeech_de;
            checkBoxSubtitle.Text = Properties.Resources.cbSubtitle_de;
            checkBoxComment.Text = Properties.Resources.cbComment_de;
            buttonStart.Text = Properties.Resources.btnStart_de;
            buttonQuit.Text = Properties.Resources.btnQuit_de;
        }

        private void setStringsToEnglish()
        {
            groupBoxLanguage.Text = Properties.Resources.gbLanguage_en;
            groupBoxScreenModus.Text = Properties.Resources.gbScreenModus_en;
            fullscreen.Text = Properties.Resources.rbFullscreen_en;
            window.Text = Properties.Resources.rbWindow_en;            
            checkBoxMusic.Text = Properties.Resources.cbMusic_en;
            checkBoxSpeech.Text = Properties.Resources.cbSpeech_en;            
            checkBoxSubtitle.Text = Properties.Resources.cbSubtitle_en;
            checkBoxComment.Text = Properties.Resources.cbComment_en;
            buttonStart.Text = Properties.Resources.btnStart_en;
            buttonQuit.Text = Properties.Resources.btnQuit_en;
        }

        #region Event-Handlers

        private void EdnaForm_Load(object sender, EventArgs e)
        {
        }

        private void language_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Preferences are saved before the wrapper is launched. Application.Exit then ends the
        /// launcher's message loop.
        /// </summary>
        private void start_Click(object sender, EventArgs e)
        {
            Program.writePreferences();
            Program.startEdna();
            System.Windows.Forms.Application.Exit();
        }

        /// <summary>
        /// Quitting also saves, so choices made here persist even when nothing is started.
        /// </summary>
        private void quit_Click(object sender, EventArgs e)
        {
            Program.writePreferences();
            System.Windows.Forms.Application.Exit();
        }

        private void optionJVM_TextChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// CheckedChanged fires on both check and uncheck. The flag test makes the handler act only
        /// when German is not already active, and it keeps isGerman and isEnglish opposite.
        /// </summary>
        private void langDE_CheckedChanged(object sender, EventArgs e)
        {
            if (Program.isGerman == false)
            {
                setStringsToGerman();
                Program.isGerman = true;
                Program.isEnglish = false;
            }
        }

        private void langEN_CheckedChanged(object sender, EventArgs e)
        {
            if (Program.isEnglish == false)
            {
                setStringsToEnglish();
                Program.isGerman = false;
                Program.isEnglish = true;
            }            
        }

        private void checkOptionsJVM_CheckedChanged(object sender, EventArgs e)
        {
            string ff = Program.isGerman ? Properties.Resources.msgOptionsJVM_de : Properties.Resources.msgOptionsJVM_en;
            var result = MessageBox.Show(ff, "!", MessageBoxButtons.OKCancel);
        }

        /// <summary>
        /// These handlers only update the in-memory flags; the file is written later by start_Click
        /// or quit_Click.
        /// </summary>
        private void checkBoxMusic_CheckedChanged(object sender, EventArgs e)
        {
            Program.isMusicOn = checkBoxMusic.Checked;
        }

        private void checkBoxSpeech_CheckedChanged(object sender, EventArgs e)
        {
            Program.isSpeechOn = checkBoxSpeech.Checked;
        }

        private void checkBoxSubtitle_CheckedChanged(object sender, EventArgs e)
        {
            Program.isSubtitleOn = checkBoxSubtitle.Checked;
        }

        private void checkBoxComment_CheckedChanged(object sender, EventArgs e)
        {
            Program.isCommentOn = checkBoxComment.Checked;
        }

        /// <summary>
        /// This handler runs both when window is checked and when it is unchecked. The warning
        /// appears only when fullscreen is off and no warning has been shown yet, at most once per
        /// run. The title and text follow whichever language flag is set.
        /// </summary>
        private void window_CheckedChanged(object sender, EventArgs e)
        {
            if (fullscreen.Checked == false && Program.ignoreWindowWarning == false)
            {
                if (Program.isGerman == true)
                {
                    MessageBox.Show(Properties.Resources.msgWindowWarn_de, Properties.Resources.msgWindowTitle_de, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
                if (Program.isEnglish == true)
                {
                    MessageBox.Show(Properties.Resources.msgWindowWarn_en, Properties.Resources.msgWindowTitle_en, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }

                Program.ignoreWindowWarning = true;
            }
            Program.isFullScreen = this.fullscreen.Checked;
        }

        /// <summary>
        /// Both screen handlers derive isFullScreen from fullscreen.Checked, so either event leaves
        /// the same value.
        /// </summary>
        private void fullscreen_CheckedChanged(object sender, EventArgs e)
        {
            Program.isFullScreen = this.fullscreen.Checked;
        }
        #endregion
    }
}
