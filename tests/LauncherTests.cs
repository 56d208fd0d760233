/*
 * Tests the launcher's preferences reading, its form and its writing by driving real WinForms
 * controls. Each test first writes a preferences file and runs the private readPreferences through
 * readFile, then builds an EdnaForm, which shows what was read. Controls are looked up by name
 * with control, and dialogs the code raises are closed by closingDialogs. Quitting rewrites the
 * file, which one test compares text for text; starting runs the EdnaWrapper starter, whose log
 * another test polls.
 */
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

// The tests share the preferences file beside the test exe and Program's static fields.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace EdnaStartCS.Tests
{
    public class LauncherTests
    {
        /// <summary>
        /// The runner starts a timer as it ends. Under Mono, a timer's first start that meets the
        /// process's exit aborts it (exit code 134), so the timers are set up here, ahead of that.
        /// </summary>
        static LauncherTests()
        {
            // A timer made with only a callback has no due time, so it is set up and disposed
            // without ever firing.
            new System.Threading.Timer(delegate { }).Dispose();
        }

        /// <summary>
        /// Only this path is absolute; the starter's log is read and deleted by a bare name, in the
        /// working folder.
        /// </summary>
        static readonly string preferencesFile = Path.Combine(Application.StartupPath, "ednaPreferen.ces");

        /// <summary>
        /// For example, entry("music", "true") gives &lt;entry key="music" value="true"/&gt; and a
        /// newline. Quitting is checked against text built from this, so it must match the written
        /// format exactly.
        /// </summary>
        static string entry(string key, string value)
        {
            return "<entry key=\"" + key + "\" value=\"" + value + "\"/>\n";
        }

        /// <summary>
        /// Writes a preferences file beside the test exe (bufferStrategy false) and reads it as Main
        /// does, starting from cleared flags.
        /// </summary>
        static void readFile(string language, string fullscreen, string music, string sound, string text, string comment)
        {
            // The sound key feeds the speech check box and the text key feeds the subtitle box.
            File.WriteAllText(preferencesFile, "<preferences>\n" + entry("language", language)
                + entry("fullscreen", fullscreen) + entry("bufferStrategy", "false") + entry("music", music)
                + entry("sound", sound) + entry("text", text) + entry("comment", comment) + "</preferences>\n");
            // All flags are cleared first, so a true left by an earlier test cannot satisfy a
            // later check for false, such as those after a bad value.
            Program.isGerman = Program.isEnglish = Program.isFullScreen = Program.isMusicOn = Program.isSpeechOn
                = Program.isSubtitleOn = Program.isCommentOn = Program.ignoreWindowWarning = false;
            // Reflection is needed because readPreferences is non-public; Invoke gets null twice
            // since the method is static and takes no arguments.
            typeof(Program).GetMethod("readPreferences", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
        }

        /// <summary>
        /// Runs the action, closing each dialog that it opens as a user pressing OK would, so that
        /// no test waits on one.
        /// </summary>
        static void closingDialogs(System.Action action)
        {
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            timer.Interval = 100;
            timer.Tick += delegate
            {
                // At most one dialog is closed per tick, and the loop breaks because closing
                // changes OpenForms while it is being enumerated.
                foreach (Form open in Application.OpenForms)
                    if (open.Modal)
                    {
                        open.Close();
                        break;
                    }
            };
            timer.Start();
            action();
            // Disposing stops the timer so it cannot close dialogs in later tests.
            timer.Dispose();
        }

        static T control<T>(Form form, string name) where T : Control
        {
            // Searching all children finds controls nested in group boxes; a name with no match
            // throws on [0].
            return (T)form.Controls.Find(name, true)[0];
        }

        [Fact]
        public void StartUpShowsTheFileLanguageAndChoices()
        {
            readFile("de", "true", "true", "false", "true", "false");
            EdnaForm form = new EdnaForm();
            Assert.Equal("Sprache", control<GroupBox>(form, "groupBoxLanguage").Text);
            Assert.Equal("Starten", control<Button>(form, "buttonStart").Text);
            Assert.True(control<RadioButton>(form, "langDE").Checked);
            Assert.True(control<RadioButton>(form, "fullscreen").Checked);
            Assert.False(control<RadioButton>(form, "window").Checked);
            Assert.True(control<CheckBox>(form, "checkBoxMusic").Checked);
            Assert.False(control<CheckBox>(form, "checkBoxSpeech").Checked);
            Assert.True(control<CheckBox>(form, "checkBoxSubtitle").Checked);
            Assert.False(control<CheckBox>(form, "checkBoxComment").Checked);

            // Every value is flipped from the first read, and a new form is built to show it.
            readFile("en", "false", "false", "true", "false", "true");
            form = new EdnaForm();
            Assert.Equal("Language", control<GroupBox>(form, "groupBoxLanguage").Text);
            Assert.Equal("Start", control<Button>(form, "buttonStart").Text);
            Assert.True(control<RadioButton>(form, "langEN").Checked);
            Assert.True(control<RadioButton>(form, "window").Checked);
            Assert.False(control<CheckBox>(form, "checkBoxMusic").Checked);
            Assert.True(control<CheckBox>(form, "checkBoxSpeech").Checked);
        }

        [Fact]
        public void ChoosingTheOtherLanguageRelabelsTheForm()
        {
            readFile("de", "true", "true", "true", "true", "true");
            EdnaForm form = new EdnaForm();

            // Setting Checked raises the change handler, which relabels the form and swaps the
            // language flags.
            control<RadioButton>(form, "langEN").Checked = true;
            Assert.Equal("Quit", control<Button>(form, "buttonQuit").Text);
            Assert.True(Program.isEnglish);
            Assert.False(Program.isGerman);

            control<RadioButton>(form, "langDE").Checked = true;
            Assert.Equal("Beenden", control<Button>(form, "buttonQuit").Text);
            Assert.True(Program.isGerman);
            Assert.False(Program.isEnglish);
        }

        [Fact]
        public void ChoosingWindowWarnsOnlyFromFullscreen()
        {
            readFile("de", "true", "true", "true", "true", "true");
            EdnaForm form = new EdnaForm();
            Assert.False(Program.ignoreWindowWarning);
            // Leaving fullscreen raises a dialog, which is closed here; afterwards the warning is
            // marked as ignored.
            closingDialogs(() => control<RadioButton>(form, "window").Checked = true);
            Assert.False(Program.isFullScreen);
            Assert.True(Program.ignoreWindowWarning);
            // Going back to fullscreen needs no dialog closer.
            control<RadioButton>(form, "fullscreen").Checked = true;
            Assert.True(Program.isFullScreen);

            readFile("de", "false", "true", "true", "true", "true");
            // readFile has just cleared this flag, so reading fullscreen false must set it again.
            Assert.True(Program.ignoreWindowWarning);
            Assert.True(control<RadioButton>(new EdnaForm(), "window").Checked);
            Assert.False(Program.isFullScreen);
        }

        [Fact]
        public void QuitWritesTheNewChoices()
        {
            readFile("de", "true", "true", "false", "true", "false");
            EdnaForm form = new EdnaForm();
            // Button.PerformClick only clicks a button that can be selected, which needs the form
            // shown.
            form.Show();
            // Music goes true to false, speech false to true, subtitle true to false and comment
            // false to true, giving the expected file below.
            foreach (string name in new[] { "checkBoxMusic", "checkBoxSpeech", "checkBoxSubtitle", "checkBoxComment" })
                control<CheckBox>(form, name).Checked = !control<CheckBox>(form, name).Checked;
            control<Button>(form, "buttonQuit").PerformClick();

            string written = File.ReadAllText(preferencesFile);
            Assert.Equal("<preferences>\n" + entry("language", "de") + entry("fullscreen", "true")
                + entry("bufferStrategy", "false") + entry("music", "false") + entry("sound", "true")
                + entry("text", "false") + entry("comment", "true") + "</preferences>\n", written);
        }

        [Fact]
        public void StartWritesTheFileAndRunsTheStarterWithCommentOff()
        {
            // File.Delete does not throw when the file is missing; deleting it keeps an older
            // run's log from passing.
            File.Delete("EdnaWrapper.log");
            readFile("de", "true", "true", "true", "true", "true");
            EdnaForm form = new EdnaForm();
            form.Show();
            control<CheckBox>(form, "checkBoxComment").Checked = false;
            control<Button>(form, "buttonStart").PerformClick();

            string log = "";
            // Polls every 200 ms for up to 150 tries, about 30 seconds, until the closing tag
            // shows the whole file was logged. IOException also covers a file not yet created.
            for (int i = 0; i < 150 && !log.Contains("</preferences>"); i++)
            {
                Thread.Sleep(200);
                try { log = File.ReadAllText("EdnaWrapper.log"); }
                catch (IOException) { }
            }
            // With comment unchecked, the starter's first argument is -commentOff.
            Assert.StartsWith("arguments: -commentOff", log);
            Assert.Contains(entry("comment", "false"), log);
        }

        [Fact]
        public void ABadValueLeavesItAndTheFlagsAfterItFalse()
        {
            // "maybe" is the music value, and the dialog it raises is closed; fullscreen, read
            // before it, keeps true.
            closingDialogs(() => readFile("de", "true", "maybe", "true", "true", "true"));
            Assert.True(Program.isFullScreen);
            Assert.False(Program.isMusicOn);
            Assert.False(Program.isSpeechOn);
            Assert.False(Program.isSubtitleOn);
            Assert.False(Program.isCommentOn);
            Assert.False(Program.ignoreWindowWarning);
        }

        [Fact]
        public void AnyLanguageButDeSelectsEnglish()
        {
            // Only an exact lowercase "de" selects German, so "DE" falls to English.
            readFile("DE", "true", "true", "true", "true", "true");
            Assert.True(Program.isEnglish);
            Assert.False(Program.isGerman);
        }
    }
}
