/*
 * Static helpers for the setup window: message and yes/no boxes, emptying a directory tree,
 * splitting and checking path and file names, splitting text into CRLF lines, today's date, and
 * typed reads and writes of values under a key in HKEY_CURRENT_USER. The methods keep no state,
 * and only deleteDir calls a method of this class, recursing into itself. The name helpers work on
 * the last backslash or dot in the string and never touch the disk. Each registry method shows any
 * exception in a message box and then returns 0, false or an empty string instead of throwing.
 */
#region using
using System;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using System.IO.Ports;
using System.Runtime.InteropServices;
#endregion

namespace QGisSetup
{
    public class Basis
    {


        /// <summary>
        /// Shows text with an OK button and an information icon; the call blocks until the box is
        /// closed.
        /// </summary>
        public static void Message(string text, string title)
        {
            MessageBox.Show(text, title, MessageBoxButton.OK, MessageBoxImage.Information);
        }
        /// <summary>
        /// Same as Message but with an error icon; the setup window uses it for a failed copy.
        /// </summary>
        public static void ErrorMsg(string text, string title)
        {
            MessageBox.Show(text, title, MessageBoxButton.OK, MessageBoxImage.Error);
        }

        /// <summary>
        /// Empties the directory at path: its files are deleted, then each subdirectory is emptied
        /// by a recursive call and removed, while the directory named by path itself is kept.
        /// Returns true when all of it went through. Any exception, such as a locked or read-only
        /// file or a missing path, returns false, and whatever was deleted up to then stays
        /// deleted.
        /// </summary>
        public static bool deleteDir(string path)
        {
            try
            {
                if (!path.EndsWith("\\"))
                {
                    path += "\\";
                }
                DirectoryInfo di = new DirectoryInfo(path);
                FileInfo[] fileInfo = di.GetFiles();
                foreach (FileInfo fi in fileInfo)
                {
                    File.Delete(fi.FullName);
                }
                DirectoryInfo[] dirInfo = di.GetDirectories();
                foreach (DirectoryInfo dri in dirInfo)
                {
                    // Directory.Delete without recursion only succeeds on an empty folder, so the
                    // recursive call must empty it first. A failed subfolder stops the loop, and
                    // later siblings are left untouched.
                    if (deleteDir(dri.FullName))
                        Directory.Delete(dri.FullName);
                    else
                        return false;
                }
                return true;

            }
            catch (Exception )
            {
            }
            return false;
        }


        /// <summary>
        /// Programmpfad feststellen
        /// </summary>
        public static string getProgPath()
        {
            // Element 0 is the program as started, e.g. C:\Tools\setup\QGisSetup.exe gives
            // C:\Tools\setup\. Without any backslash, LastIndexOf returns -1, Substring gives an
            // empty string and the result is a lone backslash.
            string[] commandArgs = Environment.GetCommandLineArgs();
            string path = commandArgs[0];
            int i = path.LastIndexOf("\\");
            string sReturn = path.Substring(0, i + 1);
            if (!sReturn.EndsWith("\\"))
                sReturn += "\\";
            return sReturn;
        }
        /// <summary>
        /// Klassenname prüfen
        /// </summary>
        public static bool CheckClassnamen(string classname)
        {
            // An empty name returns false. Every character must be A-Z, a-z, 0-9 or '_', and the
            // first must be 'A' to 'Z'.
            if (classname.Length == 0)
                return false;
            int by;
            bool nErg = true;
            char[] ch = classname.ToCharArray();
            foreach (char i in ch)
            {
                by = i;
                // Comparing against the characters after Z, z and 9 ('[', '{', ':') makes these
                // ranges include Z, z and 9. A bad character clears nErg, but the loop keeps
                // going. Example: "My_Class1" passes, "myClass" fails only at the first-letter
                // test, and "A-b" fails in the loop.
                if ((by >= 'A' && by < '[') ||
                  (by >= 'a' && by < '{') ||
                  (by >= '0' && by < ':') ||
                  by == '_')
                {

                }
                else
                    nErg = false;
            }
            by = ch[0];
            if (by < 'A' || by > 'Z')
            {
                nErg = false;
            }
            return nErg;
        }
        /// <summary>
        /// Python-Name prüfen
        /// </summary>
        public static bool CheckPythonnamen(string classname)
        {
            // An empty name returns false. Every character must be A-Z, a-z, 0-9 or '_', and the
            // first must fall in the letter ranges tested below.
            if (classname.Length == 0)
                return false;
            int by;
            bool nErg = true;
            char[] ch = classname.ToCharArray();
            foreach (char i in ch)
            {
                by = i;
                if ((by >= 'A' && by < '[') ||
                  (by >= 'a' && by < '{') ||
                  (by >= '0' && by < ':') ||
                  by == '_')
                {

                }
                else
                    nErg = false;
            }
            by = ch[0];
            // Unlike CheckClassnamen, a lower-case first letter is allowed here, so "plugin_main"
            // passes while "_main" and "1main" fail.
            if ((by >= 'A' && by < '[') || (by >= 'a' && by < '{'))
            {

            }
            else
            {
                nErg = false;
            }
            return nErg;
        }
        /// <summary>
        /// Datei-/bzw. Pfadname prüfen
        /// </summary>
        public static bool CheckDateinamen(string filename)
        {
            // An empty name returns false. Each character is compared as a one-letter string. Any
            // of \ / : ? * " < > | makes the result false, and all other characters pass, spaces
            // included. Example: "Plan A" passes, while "a:b" and "dir\file" fail, so a full path
            // is rejected.
            if (filename.Length == 0)
                return false;
            bool nErg = true;
            for (int i = 0; i < filename.Length; i++)
            {
                string ch = filename.Substring(i, 1);
                switch (ch)
                {
                    case "\\":
                        nErg = false;
                        break;
                    case "/":
                        nErg = false;
                        break;
                    case ":":
                        nErg = false;
                        break;
                    case "?":
                        nErg = false;
                        break;
                    case "*":
                        nErg = false;
                        break;
                    case "\"":
                        nErg = false;
                        break;
                    case "<":
                        nErg = false;
                        break;
                    case ">":
                        nErg = false;
                        break;
                    case "|":
                        nErg = false;
                        break;

                }
            }


            return nErg;
        }




        /// <summary>
        /// Returns line row of text, counting from 1 and splitting only on \r\n, so a lone \n does
        /// not split. A row of 0, a negative row or one past the last line returns the error text
        /// below instead of throwing. Example: row 2 of "ab\r\ncd" is "cd", and row 3 gives the
        /// error text.
        /// </summary>
        public static string getLine(int row, string text)
        {
            string[] delimiters = { "\r\n" };
            string[] tokens = text.Split(delimiters, StringSplitOptions.None);

            if (row <= 0 || row > tokens.Length)
                return "Fehler in Modul getLine";
            return tokens[row - 1];


        }
        /// <summary>
        /// Splits on \r\n only. Empty lines are kept, and so is the empty element after a final
        /// \r\n, so "a\r\n" gives two elements.
        /// </summary>
        public static string[] getLines(string text)
        {
            string[] delimiters = { "\r\n" };
            return text.Split(delimiters, StringSplitOptions.None);
        }
        /// <summary>
        /// Walks the lines, counting each as its length plus 2 for "\r\n". For example, with
        /// "ab\r\ncd", the offsets run 0 and then 4, and rowindex 3 gives 1. A negative rowindex
        /// gives 0.
        /// </summary>
        public static int getLinenr(int rowindex, string text)
        {
            string[] delimiters = { "\r\n" };
            string[] tokens = text.Split(delimiters, StringSplitOptions.None);
            int nRowIndex = 0;
            for (int zaehler = 0; zaehler < tokens.Length; zaehler++)
            {
                // The test comes before the offset is advanced, so the returned zaehler is the
                // 1-based number of the line holding rowindex. An index at or past the start of
                // the last line falls out of the loop: in "ab\r\ncd", rowindex 4 returns 2.
                if (rowindex < nRowIndex)
                    return zaehler;
                nRowIndex += tokens[zaehler].Length + 2;
            }
            return tokens.Length;
        }

        /// <summary>
        /// Returns the text after the last backslash, or the whole string when there is none; e.g.
        /// C:\a\b.txt gives b.txt.
        /// </summary>
        public static string getFilename(string sPathFilename)
        {
            string ret = sPathFilename;
            int  i = sPathFilename.LastIndexOf('\\');
            if (i >= 0)
                ret = sPathFilename.Substring(i + 1);
            return ret;
        }

        /// <summary>
        /// Returns the text after the last dot, lower-cased and without the dot, e.g. Plan.TXT
        /// gives txt. No dot gives an empty string.
        /// </summary>
        public static string getFilenameExt(string sPathFilename)
        {
            string ret = "" ;
            int i = sPathFilename.LastIndexOf('.');
            if (i >= 0)
                ret = sPathFilename.Substring(i + 1).ToLower();
            return ret;
        }

        /// <summary>
        /// Returns the part before the last backslash, without that backslash, e.g. C:\a\b.txt
        /// gives C:\a; splitFilename keeps the backslash instead. No backslash gives an empty
        /// string.
        /// </summary>
        public static string getPath(string sPathFilename)
        {
            string ret = "";
            int i = sPathFilename.LastIndexOf('\\');
            if (i >= 0)
                ret = sPathFilename.Substring(0, i );
            return ret;
        }


        /// <summary>
        /// Returns the last folder name of a path. Strings of up to three characters, such as the
        /// drive root C:\, come back unchanged. One trailing backslash is dropped first, so C:\a\b\
        /// and C:\a\b both give b, and a path with no backslash gives an empty string.
        /// </summary>
        public static string getLastPath(string sPath)
        {
            if (sPath.Length <= 3)
                return sPath;
            if (sPath.EndsWith("\\"))
                sPath = sPath.Substring(0, sPath.Length - 1);
            int i = sPath.LastIndexOf('\\');
            if(i >= 0)
                return sPath.Substring(i + 1, sPath.Length- i - 1);
            else
                return "";
        }

        /// <summary>
        /// Replaces the text after the last dot with sExt, which must be given without a dot: a.txt
        /// with py gives a.py. A name without a dot is returned unchanged, so no extension is
        /// added.
        /// </summary>
        public static string changeFilenameExt(string sPathFilename, string sExt)
        {
            int i = sPathFilename.LastIndexOf('.');
            if (i >= 0)
                return sPathFilename.Substring(0,i + 1) + sExt;
            else
                return sPathFilename;
        }


        /// <summary>
        /// Splits into the path with its trailing backslash, the name, and the extension with its
        /// leading dot; only the last dot counts. Example: C:\a\b.tar.gz gives C:\a\, b.tar and
        /// .gz. The extension keeps its case here, unlike in getFilenameExt.
        /// </summary>
        public static void splitFilename(string sPathFilename, out string path, out string name, out string ext)
        {
            string s = sPathFilename;
            int i = s.LastIndexOf('\\');
            if (i >= 0)
            {
                path = s.Substring(0, i + 1);
                s = s.Substring(i + 1);
            }
            else
                path = "";

            // The dot search runs on the name alone, after the path was cut off, so a dot in a
            // folder name is not taken as the extension.
            i = s.LastIndexOf('.');
            if (i >= 0)
            {
                name = s.Substring(0, i);
                ext = s.Substring(i );
            }
            else
            {
                name = s;
                ext = "";
            }


        }

        /// <summary>
        /// Returns which of Yes, No or Cancel was pressed; closing the box counts as Cancel.
        /// </summary>
        public static MessageBoxResult readYesNoCancel(string message, string title)
        {
            return MessageBox.Show(message, title, MessageBoxButton.YesNoCancel, MessageBoxImage.Question);
        }

        public static bool readYesNo(string message, string title)
        {
            return (MessageBox.Show(message, title, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes);
        }

        /// <summary>
        /// splitet einen Pfad mit Dateinamen in Pfad und  Dateinamen
        /// </summary>
        public static void splitFilename(string pathFilename, out string path, out string filename)
        {
            // The path part keeps its trailing backslash. Without a backslash, the whole string is
            // the file name and path is empty.
            int i = pathFilename.LastIndexOf("\\");
            if (i >= 0)
            {
                path = pathFilename.Substring(0, i + 1);
                filename = pathFilename.Substring(i + 1);
            }
            else
            {
                filename = pathFilename;
                path = "";
            }
        }


        /// <summary>
        /// aktuelles Tagesdatum ermitteln
        /// </summary>
        public static int NowDay()
        {
            // NowDay, NowMonth and NowYear each read the clock on their own, so calls that span
            // midnight can mix two dates; NowDate reads the clock once.
            return DateTime.Now.Day;
        }

        /// <summary>
        /// aktuelles Monatsdatum ermitteln
        /// </summary>
        public static int NowMonth()
        {
            return DateTime.Now.Month;
        }
        /// <summary>
        /// aktuelles Jahresdatum ermitteln
        /// </summary>
        public static int NowYear()
        {
            return DateTime.Now.Year;
        }
        /// <summary>
        /// aktuelles Datum ermitteln
        /// </summary>
        public static string NowDate()
        {
            // Formats as dd.MM.yyyy, for example "05.03.2021". Day, month and year come from
            // one DateTime.Now read.
            DateTime now = DateTime.Now;
            return now.Day.ToString("00") + "." + now.Month.ToString("00") + "." + now.Year.ToString();
        }

        #region registry handling
        /// <summary>
        /// Registry-Eintrag (String) lesen
        /// </summary>
        public static string ReadRegString(string root, string KeyName)
        {
            // Opens root under HKEY_CURRENT_USER read-only. A missing key or value gives an empty
            // string, and a non-string value comes back as its ToString text.
            try
            {


                string sString;
                RegistryKey regKey = Registry.CurrentUser.OpenSubKey(root);
                if (regKey == null)
                {
                    return "";
                }

                if (regKey.GetValue(KeyName) == null)
                    sString = "";
                else
                {
                    sString = regKey.GetValue(KeyName).ToString();
                }
                regKey.Close();
                return sString;
            }
           
           
            catch (Exception e)
            {
                MessageBox.Show(e.ToString(), "Writing registry " + KeyName.ToUpper());
                return "";
            }

        }

        /// <summary>
        /// Registry-Eintrag (int64) lesen
        /// </summary>
        public static long ReadRegLong(string root, string KeyName)
        {
            // The value's text is parsed as an unsigned number, so a negative value or non-numeric
            // text throws, is shown, and 0 is returned. A missing key or value also gives 0.
            long nLong = 0;
            string sString;
            try
            {
                RegistryKey regKey = Registry.CurrentUser.OpenSubKey(root);
                if (regKey == null)
                {
                    return 0;
                }

                if (regKey.GetValue(KeyName) == null)
                    nLong = 0;
                else
                {
                    sString = regKey.GetValue(KeyName).ToString();
                    nLong = (long)Convert.ToUInt64(sString);
                }
                regKey.Close();
                return nLong;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString(), "Reading registry long" + KeyName.ToUpper());
                return 0;
            }

        }
        /// <summary>
        /// Registry-Eintrag (int) lesen
        /// </summary>
        public static int ReadRegInt(string root, string KeyName)
        {
            // Parses the value's text with Convert.ToInt32, so both a DWord written by WriteRegInt
            // and a numeric string work. Non-numeric text or text outside the int range is shown
            // as an error and gives 0.
            int nInt = 0;
            string sString;
            try
            {
                RegistryKey regKey = Registry.CurrentUser.OpenSubKey(root);
                if (regKey == null)
                {
                    return 0;
                }

                if (regKey.GetValue(KeyName) == null)
                    nInt = 0;
                else
                {
                    sString = regKey.GetValue(KeyName).ToString();
                    nInt = Convert.ToInt32(sString);
                }
                regKey.Close();
                return nInt;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString(), "Reading registry int" + KeyName.ToUpper());
                return 0;
            }
        }

        /// <summary>
        /// Registry-Eintrag (uint64) lesen
        /// </summary>
        public static ulong ReadRegULong(string root, string KeyName)
        {
            // A QWord written by WriteRegULong comes back as a long, whose text parses to the same
            // value. A negative stored number throws, is shown, and gives 0.
            string sString;
            ulong nULong = 0;
            try
            {

            
                RegistryKey regKey = Registry.CurrentUser.OpenSubKey(root);
                if (regKey == null)
                {
                    return 0;
                }

                if (regKey.GetValue(KeyName) == null)
                    nULong = 0;
                else
                {
                    sString = regKey.GetValue(KeyName).ToString();
                    nULong = Convert.ToUInt64(sString);
                }
                regKey.Close();
                return nULong;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString(), "Reading registry double" + KeyName.ToUpper());
                return 0;
            }

        }
        /// <summary>
        /// Registry-Eintrag (double) lesen
        /// </summary>
        public static double ReadRegDouble(string root, string KeyName)
        {
            // Parses with the current culture, as WriteRegDouble formats with it. A value written
            // under another decimal separator, say 1,5, may parse to a different number or fail.
            string sString;
            double dReturn = 0;
            try
            { 
            RegistryKey regKey = Registry.CurrentUser.OpenSubKey(root);
            if (regKey == null)
            {
                return 0;
            }

            if (regKey.GetValue(KeyName) == null)
                dReturn = 0;
            else
            {
                sString = regKey.GetValue(KeyName).ToString();
                dReturn = Convert.ToDouble(sString);
            }
            regKey.Close();
            return dReturn;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString(), "Reading registry double" + KeyName.ToUpper());
                return 0;
            }
        }
        /// <summary>
        /// Registry-Eintrag (String) schreiben
        /// </summary>
        public static bool WriteRegString(string root, string KeyName, string Value)
        {
            // CreateSubKey opens root for writing and creates any missing keys along the path
            // under HKEY_CURRENT_USER. An existing value of the same name is overwritten as a
            // string.
            try
            {
                RegistryKey regKey = Registry.CurrentUser.CreateSubKey(root);
                if (regKey == null)
                {
                    return false;
                }

                regKey.SetValue(KeyName, Value, RegistryValueKind.String);
                regKey.Close();
                return true;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString(), "Writing registry string" + KeyName.ToUpper());
                return false;
            }

        }
        /// <summary>
        /// Registry-Eintrag (uint64) schreiben
        /// </summary>
        public static bool WriteRegULong(string root, string KeyName, ulong Value)
        {
            try
            {
                RegistryKey regKey = Registry.CurrentUser.CreateSubKey(root);
                if (regKey == null)
                {
                    return false;
                }
                // Stored as a QWord. A value above long.MaxValue makes SetValue throw, which is
                // shown and returns false.
                regKey.SetValue(KeyName, Value, RegistryValueKind.QWord);
                regKey.Close();
                return true;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString(), "Writing registry long" + KeyName.ToUpper());
                return false;
            }

        }
        /// <summary>
        /// Registry-Eintrag (int) schreiben
        /// </summary>
        public static bool WriteRegInt(string root, string KeyName, int Value)
        {
            try
            {
                RegistryKey regKey = Registry.CurrentUser.CreateSubKey(root);
                if (regKey == null)
                {
                    return false;
                }
                regKey.SetValue(KeyName, Value, RegistryValueKind.DWord);
                regKey.Close();
                return true;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString(), "Writing registry int" + KeyName.ToUpper());
                return false;
            }
        }

        /// <summary>
        /// Registry-Eintrag (double) schreiben
        /// </summary>
        public static bool WriteRegDouble(string root, string KeyName, double Value)
        {
           
            try
            {
                // The double is stored as text in the current culture's format, not as a binary
                // value; e.g. 1.5 becomes 1,5 under German settings.
                RegistryKey regKey = Registry.CurrentUser.CreateSubKey(root);
                if (regKey == null)
                {
                    return false;
                }
                regKey.SetValue(KeyName, Value.ToString(), RegistryValueKind.String);
                regKey.Close();
                return true;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString(), "Writing registry double" + KeyName.ToUpper());
                return false;
            }

        }

        /// <summary>
        /// Registry-Eintrag (int) lesen für Bool-Werte
        /// </summary>
        public static bool ReadRegBool(string root, string KeyName)
        {
            // Only a stored integer of exactly 1 is true; a missing key or value and any other
            // number give false. The value is cast straight to int, so a string or QWord value
            // throws InvalidCastException, which is shown and gives false.
            int nBool = 0;
            try
            {
                RegistryKey regKey = Registry.CurrentUser.OpenSubKey(root);
                if (regKey == null)
                {
                    return false;
                }

                if (regKey.GetValue(KeyName) == null)
                    nBool = 0;
                else
                    nBool = (int)regKey.GetValue(KeyName);
                regKey.Close();
                return nBool == 1;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString(), "Reading registry bool" + KeyName.ToUpper());
                return false;
            }

        }

        /// <summary>
        /// Registry-Eintrag (int) schreiben für Bool-Werte
        /// </summary>
        public static bool WriteRegBool(string root, string KeyName, bool Value)
        {
            // Stores 1 or 0 as a DWord, the form ReadRegBool expects.
            try
            {
                RegistryKey regKey = Registry.CurrentUser.CreateSubKey(root);
                if (regKey == null)
                {
                    return false;
                }
                if (Value)
                    regKey.SetValue(KeyName, 1, RegistryValueKind.DWord);
                else
                    regKey.SetValue(KeyName, 0, RegistryValueKind.DWord);
                regKey.Close();

                return true;

            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString(), "Writing registry bool" + KeyName.ToUpper());
                return false;
            }


        }
        #endregion








    }
}
