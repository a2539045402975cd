// Small working replacement of the SimpleFileBrowser dialogs, written for this project from what
// Guardador calls: the dialog is a prompt on the console that reads one path from standard input.
using System;
using System.IO;

namespace SimpleFileBrowser
{
    public static class FileBrowser
    {
        public enum PickMode { Files }

        public delegate void OnSuccess(string[] paths);

        public delegate void OnCancel();

        /// <summary>
        /// An empty answer takes the proposed file name.
        /// </summary>
        public static void ShowSaveDialog(OnSuccess onSuccess, OnCancel onCancel, PickMode pickMode, bool allowMultiSelection, string initialPath, string initialFilename, string title, string saveButtonText)
        {
            Preguntar(onSuccess, onCancel, initialPath, initialFilename, title + " [" + initialFilename + "]");
        }

        /// <summary>
        /// An empty answer cancels.
        /// </summary>
        public static void ShowLoadDialog(OnSuccess onSuccess, OnCancel onCancel, PickMode pickMode, bool allowMultiSelection, string initialPath, string initialFilename, string title, string loadButtonText)
        {
            Preguntar(onSuccess, onCancel, initialPath, initialFilename, title);
        }

        static void Preguntar(OnSuccess exito, OnCancel cancelar, string carpeta, string propuesto, string titulo)
        {
            Console.WriteLine(titulo + ":");
            string linea = Console.ReadLine();
            linea = string.IsNullOrEmpty(linea) ? propuesto : linea;
            if (string.IsNullOrEmpty(linea))
            {
                cancelar?.Invoke();
                return;
            }
            exito(new[] { Path.GetFullPath(linea, carpeta ?? Directory.GetCurrentDirectory()) });
        }
    }
}
