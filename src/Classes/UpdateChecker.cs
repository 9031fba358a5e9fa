/*
 * Checks online for a newer release. It downloads a text file, takes the version number from its
 * second line, and compares it part by part with VERSION. If the online version is newer, it asks
 * the user through a message box and, on Yes, opens the download address with the system's default
 * handler.
 */
using System;
using System.IO;
using System.Net;
using System.Windows;
using System.Diagnostics;

namespace Star_Wars_Destiny.Classes
{
    public static class UpdateChecker
    {
        private static readonly string UPDATE_INFO_LINK = "https://updates.example/deckbuilder/master/Note%20Mise%20A%20Jour.txt?token=YOUR_TOKEN_HERE";
        private static readonly string DOWNLOAD_LINK = "https://updates.example/deckbuilder/archive/master.zip";

        public static string VERSION = "1.1";

        public static void CheckUpdate()
        {
            string FileContent ="";
            try
            {
                 FileContent = GetFileInfoFile();
            }
            catch(Exception ex)
            {
                // Download errors are rethrown as a plain Exception carrying a French message, so
                // the caller must catch it.
                throw new Exception("Une erreur de téléchargement est survenue : \n" + ex.Message);
            }
            if (FileContent == null)
                return;

            string V = GetVersionsFromFile(FileContent);

            Console.WriteLine(string.Format("Version actuel en ligne : {0}", V));
            if (CheckUpdateVersion(V))
            {
                switch (MessageBox.Show("Une nouvelle version est disponible voulez-vous la télécharger?", "Mise a jour", MessageBoxButton.YesNoCancel, MessageBoxImage.Question, MessageBoxResult.Yes))
                {
                    case MessageBoxResult.Yes:
                        Process.Start(DOWNLOAD_LINK);
                        break;
                    case MessageBoxResult.No:
                        break;
                    case MessageBoxResult.Cancel:
                        break;
                }
            }
            else
                Console.WriteLine("No Update");
        }

        private static string GetFileInfoFile()
        {
            using (WebClient Client = new WebClient())
            {
                Stream strm = Client.OpenRead(UPDATE_INFO_LINK);
                using (StreamReader sr = new StreamReader(strm))
                    return sr.ReadToEnd();
            }
        }

        private static string GetVersionsFromFile(string content)
        {
            string[] lignes = content.Split(new char[] { '\n' });
            string vActual = "";
            // Expects the second line to contain "V" followed by the version, ended by a space, a
            // carriage return or the end of the line, e.g. "V1.2 notes" gives "1.2".
            string afterV = lignes[1].Split(new char[] { 'V' })[1];

            int index = 0;
            // Copies characters until a space, a carriage return or the end of the text.
            while (index < afterV.Length && afterV[index] != ' ' && afterV[index] != '\r')
            {
                vActual += afterV[index].ToString();
                index++;
            }
            return vActual;
        }

        private static bool CheckUpdateVersion(string NewV)
        {
            // Parts are compared as integers from left to right. For example, 1.2 against 1.1 is
            // newer. 1.1.1 against 1.1 is newer because the online version has an extra part. 1
            // against 1.1 and equal versions both count as not newer.
            string[] Vs = NewV.Split(new char[] { '.' });
            string[] VsA = VERSION.Split(new char[] { '.' });
            for (int i = 0; i < Vs.Length; i++)
            {
                if (i >= VsA.Length) return true;
                if (int.Parse(Vs[i]) > int.Parse(VsA[i])) return true;
                if (int.Parse(Vs[i]) < int.Parse(VsA[i])) return false;
            }
            return false;
        }
       
    }
}
