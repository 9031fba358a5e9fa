/*
 * A progress window that rebuilds the card database from the card website and then fetches the
 * card pictures. Window_Loaded starts a thread that runs Reload_Data. That method reads the list
 * of sets from the home page, replaces DataBase.AllCard with the cards of the sets found and saves
 * them with DataBase.SaveXML. It then runs DownloadImages, which stores each missing picture on
 * disk. Both steps update the bar and the text through the Dispatcher and check the closed flag,
 * so closing the window stops the work between items. The window closes itself once the pictures
 * are done.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Net;
using System.IO;
using System.Threading;

using Star_Wars_Destiny.Classes;
using System.Reflection;

namespace Star_Wars_Destiny.Fenetre
{
    /// <summary>
    /// Logique d'interaction pour reload_time.xaml
    /// </summary>
    public partial class Reload_Time : Window
    {
        /// <summary>
        /// Worker started in Window_Loaded. It runs Reload_Data only until the first await that
        /// does not complete at once, and the thread ends after that.
        /// </summary>
        private Thread t;
        /// <summary>
        /// Set when the window closes; the download stops at the next set or picture.
        /// </summary>
        private volatile bool closed = false;
        public Reload_Time()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Runs on a worker thread, then on pool threads after the first await, so every UI change
        /// goes through Dispatcher.Invoke and closing the window is seen through closed.
        /// </summary>
        private async void Reload_Data()
        {
            Dispatcher.Invoke(() => Text1.Text = "Téléchargement de la base de donnée en cours");

            DataBase.Extensions_Name.Clear();

            string Html = DataBase_Loader.GetHTML("http://fr.swdestinydb.com");

            string[] extensions = DataBase_Loader.GetAllExtension(Html);

            int count = extensions.Count();
            // No set read (the site could not be reached): the saved cards are kept as they are.
            if (count == 0)
            {
                Dispatcher.Invoke(() => Text1.Text = "Le site est inaccessible, la base de donnée n'a pas été modifiée");
                return;
            }

            // The old cards are dropped only once at least one set is known, and the list is then
            // rebuilt set by set. Stopping early leaves it holding just the sets read so far.
            DataBase.AllCard.Clear();

            for (int i = 0 ; i < count ; i++)
            {
                Console.WriteLine("Loading :   " + extensions[i]);
                string HTML = DataBase_Loader.GetHTML(extensions[i]);

                DataBase.AllCard = (DataBase.AllCard.Concat(await DataBase_Loader.LoadData(HTML))).ToList();
                // Closed before the end: nothing is saved, the files on disk stay as they were.
                if (closed) return;

                // Invoke waits for the UI thread, so the lambda reads i before it changes. The bar
                // shows the share of sets done before this one: with 4 sets it reads 0, 25, 50 and
                // 75, and DownloadImages then restarts it from its own count.
                Dispatcher.Invoke(() => progress.Value = 100.0 / count * i);
            }

            DataBase.SaveXML();

                // Any exception from the picture step is swallowed, so the window still closes
                // after a failed download phase.
                try
                {
                    Dispatcher.Invoke(() => Text1.Text = "Téléchargement de la base d'image en cours");
                    await DownloadImages();
                }
                catch (Exception)
                {
                    
                }

            // Skipped when the closed flag is set, since the window is already closing.
            if (!closed) Dispatcher.Invoke(() => this.Close());
        }

        public async Task<int> DownloadImages()
        {

            int nbr = DataBase.AllCard.Count;
            int i = 0;

            float Actualpercent = 0;

            Directory.CreateDirectory("Images");

            string currentAssemblyPath = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

            foreach (Card c in DataBase.AllCard)
            {
                if (closed) break;
                // Folder and file names are zero-padded numbers: Extension 0 and ID 7 give Ext 01
                // and id 007, so the file is 01007.jpg inside folder 01 on the site.
                string Ext = (c.Extension + 1).ToString().PadLeft(2, '0');
                string id = c.ID.ToString().PadLeft(3, '0');

                string web =  "http://fr.swdestinydb.com/bundles/cards/fr/" + Ext + "/" + Ext + id + ".jpg";
                string pathfile = "";

                using (WebClient client = new WebClient())
                {
                    pathfile = DataBase.pathImagesFolder + "/" + Ext + id + ".jpg";
                    try
                    {
                        // An existing file is not fetched again, so a rerun downloads only the
                        // pictures missing from the folder.
                        if(!File.Exists(pathfile))
                            await client.DownloadFileTaskAsync(new Uri(web), pathfile);

                        // The file is opened as a bitmap so that a failed download or an
                        // unreadable file ends in the catch below.
                        string path =  string.Format("file:///{0}/Images/{1}.jpg", currentAssemblyPath, Ext + id);
                        BitmapImage CardBitmap = new BitmapImage(new Uri(path));
                    }
                    catch (Exception)
                    {
                        // Removing the bad file lets a later run download it again, since only
                        // existing files are skipped.
                        if (File.Exists(pathfile))
                            File.Delete(pathfile);
                    }
                }

                i++;

                Dispatcher.Invoke(() => progress.Value = (double)i / nbr * 100.0);

                // Logs at most one line per 10% step. With 50 cards, i = 1 prints 0% and i = 6
                // prints about 10%; the figure printed is the step reached, not the exact share.
                if (Actualpercent < ( i / (float)nbr))
                {
                    Console.WriteLine("Image :" + (Actualpercent * 100).ToString() + "%" );
                    Actualpercent += 0.1f;
                } 

            }

            return 0;
        }
        
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The flag is set first because the download loop has left the worker thread after its
            // first await, so aborting t alone would not stop it.
            closed = true;
            if (t != null && t.IsAlive)
                t.Abort();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            t = new Thread(new ThreadStart(delegate ()
                {
                    Reload_Data();
                }));

                t.Start();
        }
    }
}
