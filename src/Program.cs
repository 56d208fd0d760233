/*
 * Entry point and shared settings store. Main loads a preferences file into one string and parses
 * its values into static flags, then runs EdnaForm, which edits those flags. writePreferences
 * splices the current values back into that string at fixed offsets after each quoted key and
 * overwrites the file. readEntry and writeEntry share one offset-and-width convention, with values
 * starting with 't' treated as four characters long.
 */
using System;
using System.Windows.Forms;
using System.IO;

namespace EdnaStartCS
{    
    static class Program
    {
        /// <summary>
        /// Holds the whole file text. Only the spliced values change, so all other text is written
        /// back exactly as it was read.
        /// </summary>
        public static string preferences;
        /// <summary>
        /// readPreferences sets exactly one of these two, and the language handlers keep them
        /// opposite.
        /// </summary>
        public static bool isGerman;
        public static bool isEnglish;
        public static bool isFullScreen;
        public static bool isMusicOn;
        public static bool isSpeechOn;
        public static bool isSubtitleOn;
        public static bool isCommentOn;
        /// <summary>
        /// True once the window-mode warning has been shown, or when the file already selects
        /// window mode.
        /// </summary>
        public static bool ignoreWindowWarning;

        public static string sJVMStartOptions = "-Xmx512m -Xms512m -Xincgc ";

        /// <summary>
        /// Windows Forms runs its UI thread in a single-threaded apartment.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // This must run before EdnaForm is constructed, because the constructor reads these
            // flags.
            readPreferences();
                                    
            Application.Run(new EdnaForm());
        }

        /**
         * reads preferences from the file ednaPreferen.ces;
         */
        private static void readPreferences()
        {
            string fileName = Application.StartupPath + "\\ednaPreferen.ces";
            // The file must already exist in the startup folder; FileMode.Open does not create it.
            FileStream inFile = new FileStream(fileName, FileMode.Open);
            StreamReader sr = new StreamReader(inFile);
            preferences = sr.ReadToEnd();
            sr.Close();
            inFile.Close();

            // Each value sits a fixed offset past its quoted key. With music" at index 100, five
            // characters from index 114 are read.
            string language = readEntry("language\"",17,2);            
            string fullscreen = readEntry("fullscreen\"",19,5);
            string bufferStrategy = readEntry("bufferStrategy\"",23,5);
            string music = readEntry("music\"",14,5);
            string sound = readEntry("sound\"",14,5);
            string text = readEntry("text\"",13,5);
            string comment = readEntry("comment\"", 16, 5);

            // Any value other than "de" selects English.
            if (language.Equals("de"))
                Program.isGerman = true;
            else
                Program.isEnglish = true;

            // bool.Parse accepts "true" and "false" in any case. If a value fails to parse, the
            // flags already assigned keep their values and the rest stay false. Example: if music
            // fails, isFullScreen is set but isMusicOn and all later flags, including
            // ignoreWindowWarning, remain false.
            try
            {
                Program.isFullScreen = bool.Parse(fullscreen);
                Program.isMusicOn = bool.Parse(music);
                Program.isSpeechOn = bool.Parse(sound);
                Program.isSubtitleOn = bool.Parse(text);
                Program.isCommentOn = bool.Parse(comment);
                
                // Starting in window mode sets this flag, so the warning is not raised when
                // setActiveControls checks the window button.
                Program.ignoreWindowWarning = !Program.isFullScreen;
            }
            catch (FormatException e)
            {
                System.Windows.Forms.MessageBox.Show(e.Message);
            }
        }

        /**
         * writes the settings into the preferences-file
         */
        public static void writePreferences()
        {
            // Keys, offsets and widths match those used in readPreferences, so each value is
            // replaced where it was read. The bufferStrategy value is never rewritten and keeps
            // its file content.
            string lookFor = "language\"";
            string replaceWith = Program.isGerman ? "de" : "en";
            writeEntry(lookFor, 17, 2, replaceWith);

            lookFor = "fullscreen\"";
            replaceWith = Program.isFullScreen? "true" : "false";
            writeEntry(lookFor, 19, 5, replaceWith);

            lookFor = "music\"";
            replaceWith = Program.isMusicOn ? "true" : "false";
            writeEntry(lookFor, 14, 5, replaceWith);

            lookFor = "sound\"";
            replaceWith = isSpeechOn ? "true" : "false";
            writeEntry(lookFor, 14, 5, replaceWith);

            lookFor = "text\"";
            replaceWith = isSubtitleOn ? "true" : "false";
            writeEntry(lookFor, 13, 5, replaceWith);

            lookFor = "comment\"";
            replaceWith = isCommentOn ? "true" : "false";
            writeEntry(lookFor, 16, 5, replaceWith);

            string fileName = Application.StartupPath + "\\ednaPreferen.ces";
            // FileMode.Create replaces any existing file with the rebuilt text.
            FileStream outFile = new FileStream(fileName, FileMode.Create);
            StreamWriter sw = new StreamWriter(outFile);
            sw.Write(preferences);
            sw.Close();
            outFile.Close();
        }

        public static void startEdna()
        {
            // The argument is empty when comments are on, and "-commentOff" otherwise.
            System.Diagnostics.Process.Start("EdnaWrapper.exe",isCommentOn? "" : "-commentOff");
        }

        /// <summary>
        /// Searches for the first occurrence of the key and takes width characters at the offset.
        /// If that range runs past the text, the empty default is returned.
        /// </summary>
        private static string readEntry(string lookFor, int startAt, int width)
        {
            string entry = "";
            int indexOfEntry = preferences.IndexOf(lookFor);
            try
            {
                entry = preferences.Substring(indexOfEntry + startAt, width); 
            }
            catch (ArgumentOutOfRangeException) { }
            
            if (entry.StartsWith("t"))            
                entry = entry.Substring(0,4); //meine 4 buchstabige Ausprache fuer true!            
                        
            return entry;
        }

        private static void writeEntry(string lookFor, int startAt, int width, string replaceWith)
        {
            string rest = "";

            int indexOfReplace = preferences.IndexOf(lookFor) + startAt;
            int len = width;
            
            string first = preferences.Substring(0, indexOfReplace);
            string last = preferences.Substring(indexOfReplace, len);

            // The old value's length decides how much text is removed: four characters for a value
            // starting with 't', otherwise width. The new value may be longer or shorter. Example:
            // replacing "true" with "false" lengthens the text by one character, which is harmless
            // because every later call searches for its key again.
            if (last.StartsWith("t"))
            {
                last = preferences.Substring(indexOfReplace, 4); //meine 4 buchstabige Ausprache fuer true!                                
                len = 4;
            }

            int indexOfRest = indexOfReplace + len;
            // Everything after the old value is kept unchanged and joined after the replacement.
            rest = preferences.Substring(indexOfRest, preferences.Length - indexOfRest);

            preferences = first+ replaceWith+ rest;
        }
    }
}
