/*
 * Copies a QGIS plugin from the folder this setup runs in to a user's QGIS3 default-profile plugin
 * folder. Window_Loaded fills in the plugin name (the source folder's name), the user name and the
 * target path, records the plugin folder in the registry and lists the source files. Editing the
 * user name afterwards rebuilds the target path. The OK handler empties or creates the target,
 * copies the root files and the images subfolder, writes the registry value again and closes; Esc
 * closes without copying.
 */
using System;
using System.IO;
using System.Timers;
using System.Windows;
using System.Windows.Controls;

namespace QGisSetup
{
    /// <summary>
    /// Interaktionslogik für MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// True while Window_Loaded runs, so the TextChanged raised by setting tUsername.Text there
        /// does not rebuild the paths.
        /// </summary>
        private bool bStart = true;
        private string _sourcepath = "";
        /// <summary>
        /// Target folder without a trailing backslash; bnOk_Click appends one.
        /// </summary>
        private string _targetPath = "";
        private string _pluginpath = "";


        public MainWindow()
        {
            InitializeComponent();
        }






        public static string C_REG_ADR_IGM = "SOFTWARE\\IXTADOR\\QGIS30";

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            _sourcepath = Basis.getProgPath(); 
            char[] chars = { '\\' };
            string[] tokens = _sourcepath.Split(chars);
            // _sourcepath ends with a backslash, so the last token is empty and the one before it
            // is the folder name, e.g. D:\dist\myplugin\ gives myplugin.
            tPluginName.Text = tokens[tokens.Length - 2];
            string username = System.Environment.UserName;
            // Some login names are replaced by a fixed profile folder name; any other name is used
            // as is.
            if (System.Environment.UserName.Equals("anders"))
            {
                username = "admin";

            }
            if (System.Environment.UserName.Equals("braun"))
            {
                username = "braun.SYNOVIA";

            }
            if (System.Environment.UserName.Equals("schulz"))
            {
                username = "schulz-PC";

            }
            if (System.Environment.UserName.Equals("lorenz"))
            {
                username = "lorenz-PC";

            }
            if (System.Environment.UserName.Equals("petra"))
            {
                username = "schulz-PC";

            }
            if (System.Environment.UserName.Equals("vogel"))
            {
                username = "vogel";

            }
            if (System.Environment.UserName.Equals("krause"))
            {
                username = "krause.SYNOVIA";
            }
            if (System.Environment.UserName.Equals("braun"))
            {
                username = "braun.SYNOVIA";
            }
            // The profile root is fixed to C:\Users and does not follow the system's profile
            // location.
            _pluginpath = "C:\\Users\\" + username + "\\AppData\\Roaming\\QGIS\\QGIS3\\profiles\\default\\python\\plugins\\";
            _targetPath = _pluginpath + tPluginName.Text;
                tTargetPath.Text = _targetPath;
            tUsername.Text = username;
            // Stored with forward slashes, e.g.
            // C:/Users/x/AppData/Roaming/QGIS/QGIS3/profiles/default/python/plugins/.
            Basis.WriteRegString(C_REG_ADR_IGM, "PythonPath", _pluginpath.Replace('\\','/'));

            insertFiles();
            bStart = false;

        }




        /// <summary>
        /// Lists only the top-level files of the source folder; the images subfolder is not shown.
        /// </summary>
        private void insertFiles()
        {
            DirectoryInfo aDirectoryInfo = new DirectoryInfo(_sourcepath);
            FileInfo[] fileInfo = aDirectoryInfo.GetFiles();
            foreach( FileInfo f in fileInfo)
            {
                listbox.Items.Add(f);
            }

        }

        private void bnOk_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string targetPath = _targetPath + "\\";

                if (System.IO.Directory.Exists(targetPath) == true)
                {
                    if (Basis.readYesNo( "Das Plugin ist schon vorhanden\r\nAlte Dateien Löschen?", "Hinweis"))
                    {
                        // deleteDir keeps the folder itself but removes its subfolders, so images
                        // is created again below. Answering No returns with the window still open.
                        Basis.deleteDir(targetPath);
                    }
                    else
                    {
                        return;
                    }
                }
                else
                {
                    System.IO.Directory.CreateDirectory(targetPath);
                }

                if(!System.IO.Directory.Exists(targetPath + "images"))
                {
                    System.IO.Directory.CreateDirectory(targetPath + "images"); 
                }

                // Dateien kopieren root
                DirectoryInfo aDirectoryInfo = new DirectoryInfo(_sourcepath);
                FileInfo[] fileInfo = aDirectoryInfo.GetFiles();

                foreach (FileInfo fi in fileInfo)
                {
                    // File.Copy does not overwrite, so a file left over after a partial delete
                    // throws. The setup's own files in the source folder are copied as well. A
                    // missing images source folder also throws. Any exception is shown below, the
                    // files copied so far stay, and the window stays open.
                    File.Copy(_sourcepath + fi.Name, targetPath + fi.Name);
                }
                // Dateien kopieren images
                aDirectoryInfo = new DirectoryInfo(_sourcepath + "images");
                fileInfo = aDirectoryInfo.GetFiles();
                foreach (FileInfo fi in fileInfo)
                {
                    File.Copy(_sourcepath + "images" + "\\" + fi.Name, targetPath + "images" + "\\" + fi.Name);
                }
                Basis.WriteRegString(C_REG_ADR_IGM, "PythonPath", _pluginpath.Replace('\\','/'));

                Close();
            }
            catch(Exception ex)
            {
                Basis.ErrorMsg("Fehlerhafte Dateioperation\r\n" + ex, "Fehler");
            }
               
            

            

        }

        private void bnEsc_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void tUsername_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (bStart)
                return;
            // The plugin path follows the edited user name. bnOk_Click writes it to the registry
            // once the files are copied.
            _pluginpath = "C:\\Users\\" + tUsername.Text + "\\AppData\\Roaming\\QGIS\\QGIS3\\profiles\\default\\python\\plugins\\";
            _targetPath = _pluginpath + tPluginName.Text;
            tTargetPath.Text = _targetPath;
        }
    }
}
