/*
 * Starts outside programs for the file manager. It can open the shell explorer on a chosen folder,
 * or open a kifu file either in a GUI named in the application settings or by handing the bare
 * path to Process.Start. Both methods are static and keep no state. They read the GUI path and
 * argument template from Setting.Settings.AppSettings on every call, so a settings change applies
 * to the next launch.
 */
using System.Diagnostics;

namespace ShogiExplorer.Domain
{
    public static class ExternalProgram
    {
        /// <summary>
        /// エクスプローラを起動する
        /// </summary>
        /// <param name="folder">選択対象のアイテム</param>
        /// <param name="currentPath"><b>folder</b>がnullの場合に開くフォルダのパス</param>
        public static void ShowExplorer(IFileSystemItem folder, string currentPath)
        {
            // The selected item takes precedence. currentPath is used only when folder is null,
            // and it is passed on as given.
            string path = string.Empty;
            if (folder != null)
            {
                path = folder.ParsingName;
            }
            else
            {
                path = currentPath;
            }
            Process.Start("EXPLORER.EXE", path);
        }

        public static void ExceExternalGUI(string path, int number = -1)
        {
            // With no GUI configured, the file path alone goes to Process.Start and number is not
            // used.
            string GUIPath = Setting.Settings.AppSettings.ExternalGUIPath;
            if (string.IsNullOrEmpty(GUIPath))
            {
                Process.Start(path);
            }
            else
            {
                string argument = Setting.Settings.AppSettings.ExternalGUIArgument;
                if (string.IsNullOrEmpty(argument))
                {
                    // With no template, the whole argument is the path in double quotes, so a path
                    // containing spaces stays one argument. number is ignored here.
                    argument = "\"" + path + "\"";
                }
                else
                {
                    // In a template, %f becomes the path with no quotes added, so the template
                    // must quote it itself. %n becomes the number, and any negative value (the -1
                    // default) is sent as 0. Example: template -f "%f" -n %n with path C:\k.kif
                    // and number -1 gives -f "C:\k.kif" -n 0.
                    argument = argument.Replace("%f", path);
                    argument = argument.Replace("%n", number >= 0 ? number.ToString() : "0");
                }

                Process.Start(GUIPath, argument);
            }
        }
    }
}
