// Stand-in for the SimpleFileBrowser plugin, written for this project's scripts: a dialog
// prints what it shows and takes the next line of standard input as the chosen path.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace SimpleFileBrowser
{
    public class FileBrowser
    {
        public class Filter
        {
            internal readonly string name;
            internal readonly string extension;

            public Filter(string name, string extension)
            {
                this.name = name;
                this.extension = extension;
            }
        }

        public enum PickMode
        {
            Files = 0,
            Folders = 1,
            FilesAndFolders = 2
        }

        private static Filter[] filters = new Filter[0];
        private static string defaultFilter = "";
        private static string[] excluded = new string[0];
        private static readonly List<string> quickLinks = new List<string>();

        public static bool Success { get; private set; }

        public static string[] Result { get; private set; }

        public static void SetFilters(bool showAllFilesFilter, params Filter[] filters)
        {
            // showAllFilesFilter is ignored, so no all-files entry is added as the plugin does.
            FileBrowser.filters = filters;
        }

        public static bool SetDefaultFilter(string defaultFilter)
        {
            FileBrowser.defaultFilter = defaultFilter;
            return true;
        }

        public static void SetExcludedExtensions(params string[] excludedExtensions)
        {
            excluded = excludedExtensions;
        }

        public static bool AddQuickLink(string name, string path, Sprite icon = null)
        {
            if (quickLinks.Contains(name))
                return false;
            quickLinks.Add(name);
            return true;
        }

        public static IEnumerator WaitForLoadDialog(PickMode pickMode, bool allowMultiSelection, string initialPath, string initialFilename, string title, string loadButtonText)
        {
            // The pick mode, multi-selection, initial path and name and button text are ignored,
            // and standard input is read on the coroutine's first step, which then ends, where the
            // plugin's dialog waits across frames for the user.
            Ask(title, true);
            yield break;
        }

        public static IEnumerator WaitForSaveDialog(PickMode pickMode, bool allowMultiSelection, string initialPath, string initialFilename, string title, string saveButtonText)
        {
            Ask(title, false);
            yield break;
        }

        // A load succeeds when the file exists, a save when the path's folder exists; an empty line cancels.
        private static void Ask(string title, bool load)
        {
            List<string> shown = new List<string>();
            foreach (Filter f in filters)
                shown.Add(f.name + " (" + f.extension + ")");
            System.Console.Out.WriteLine("[" + title + "] filters: " + string.Join(", ", shown) + " (default " + defaultFilter
                + "); excluded: " + string.Join(" ", excluded) + "; quick links: " + string.Join(", ", quickLinks) + "; path?");
            string line = System.Console.In.ReadLine();
            line = line == null ? "" : line.Trim();
            bool ok = false;
            if (line.Length > 0)
            {
                string folder = Path.GetDirectoryName(Path.GetFullPath(line));
                ok = load ? File.Exists(line) : Directory.Exists(folder);
            }
            Success = ok;
            Result = ok ? new[] { Path.GetFullPath(line) } : null;
        }
    }

    public static class FileBrowserHelpers
    {
        public static string GetFilename(string path)
        {
            return Path.GetFileName(path);
        }

        public static void CopyFile(string sourcePath, string destinationPath)
        {
            File.Copy(sourcePath, destinationPath, true);
        }
    }
}
