/*
 * Scans a folder for video files and shows one card per video in a window. Each card carries
 * season and episode numbers read from the file name, and flags for a thumbnail, an XML details
 * file and a subtitle file beside the video. Main loads the folder named by the first argument, or
 * else the working directory, and runs the form built from that list.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml.Serialization;
using BrightIdeasSoftware;
using WDTVHubGen.Util;

namespace WDTVHubGen
{
    public static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.Run(CreateMainForm(LoadFolder(args.Length > 0 ? args[0] : Environment.CurrentDirectory)));
        }

        /// <summary>
        /// One TVItem for each video in the folder, with the files that lie beside it.
        /// </summary>
        public static List<TVItem> LoadFolder(string folder)
        {
            List<string> validExtensions = Utilities.GetValidExtensions("avi,mkv,mp4");
            var items = new List<TVItem>();
            foreach (string file in Directory.GetFiles(folder))
            {
                // The extension loses its dot and is lowercased before lookup, so "Show.MKV" is
                // tested as "mkv".
                if (!validExtensions.Contains(Path.GetExtension(file).TrimStart('.').ToLowerInvariant()))
                    continue;
                string name = Path.GetFileNameWithoutExtension(file);
                string thumbPath = Path.ChangeExtension(file, "jpg");
                string xmlPath = Path.ChangeExtension(file, "xml");
                // "Show.S3E07" gives season 3, episode 7; the first match wins, and a name with no
                // match gets 0 for both.
                Match marker = Regex.Match(name, @"S(\d{1,2})E(\d{2})", RegexOptions.IgnoreCase);
                var item = new TVItem(name, file,
                    marker.Success ? int.Parse(marker.Groups[1].Value) : 0,
                    marker.Success ? int.Parse(marker.Groups[2].Value) : 0,
                    File.Exists(thumbPath), File.Exists(xmlPath), File.Exists(Path.ChangeExtension(file, "srt")));
                if (item.ThumbnailPresent)
                    item.ThumbPath = thumbPath;
                // An XML file that does not fit the details type makes Deserialize throw, which
                // ends the whole folder load.
                if (item.XmlPresent)
                    using (var stream = File.OpenRead(xmlPath))
                        item.MovieDetail = (details)new XmlSerializer(typeof(details)).Deserialize(stream);
                items.Add(item);
            }
            return items;
        }

        /// <summary>
        /// The main window: the items as cards, and a drop-down that switches the view.
        /// </summary>
        public static Form CreateMainForm(List<TVItem> items)
        {
            var list = new ObjectListView { Dock = DockStyle.Fill, View = View.Tile, TileSize = new Size(350, 120) };
            list.ItemRenderer = new MovieCardRenderer();
            list.AddOverlay(new MovieCardOverlay());
            // Columns bind by property name through AspectName; the four tile-view columns become
            // the extra text lines on each card.
            list.Columns.Add(new OLVColumn { Text = "Name", AspectName = "CleanFileName", Width = 250 });
            foreach (string aspect in new[] { "Description", "Season", "Episode", "ProcessedDate" })
                list.Columns.Add(new OLVColumn { Text = aspect, AspectName = aspect, IsTileViewColumn = true, Width = 120 });
            list.SetObjects(items);

            var viewChooser = new ComboBox { Dock = DockStyle.Top, DropDownStyle = ComboBoxStyle.DropDownList };
            viewChooser.Items.AddRange(new object[] { View.Tile, View.Details });
            viewChooser.SelectedItem = View.Tile;
            viewChooser.SelectedIndexChanged += (sender, e) => list.View = (View)viewChooser.SelectedItem;

            var form = new Form { Text = "WDTVHubGen", Size = new Size(800, 600) };
            // The fill-docked list is added first and the top-docked drop-down last, so the
            // drop-down claims the top strip and the list fills the rest.
            form.Controls.Add(list);
            form.Controls.Add(viewChooser);
            return form;
        }
    }
}
