/*
 * Builds a real folder of videos, opens it in the program's main form, copies the list back from
 * the screen and counts pixels of given colours. ShowFolder writes a fresh temp folder with two
 * videos and one other file, and returns the form's only ObjectListView once the form has painted.
 * Screen and Count turn a control into a bitmap and a colour tally, so every assertion is a pixel
 * count over a rectangle. The window must be visible and uncovered, because the pixels come from
 * the screen and not from the control.
 */
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BrightIdeasSoftware;
using Xunit;

namespace WDTVHubGen.Tests
{
    /// <summary>
    /// The main window as the program builds it, read back from the screen (Xvfb).
    /// </summary>
    public class MainFormTests
    {
        /// <summary>
        /// Background colour the tests expect on each card; Count matches exact ARGB, so blended
        /// edge pixels don't count.
        /// </summary>
        private static readonly Color CardBack = Color.LemonChiffon;

        private static ObjectListView ShowFolder()
        {
            // A random folder name keeps runs apart, and the list shows only what this test wrote.
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "Show.Name.S02E05.mkv"), "");
            // A solid red 40x60 thumbnail (2400 pixels) with the video's base name, so red on
            // screen marks where this thumbnail was drawn.
            using (var thumb = new Bitmap(40, 60))
            {
                using (Graphics g = Graphics.FromImage(thumb))
                    g.Clear(Color.Red);
                thumb.Save(Path.Combine(folder, "Show.Name.S02E05.jpg"));
            }
            File.WriteAllText(Path.Combine(folder, "Other.Show.S01E01.avi"), "");
            // Metadata beside the .avi, with the details root and the title and overview fields
            // that the details class reads.
            File.WriteAllText(Path.Combine(folder, "Other.Show.S01E01.xml"),
                "<details><title>Pilot</title><overview>It starts.</overview></details>");
            // Not a video; the item count of 2 asserted below expects it to be left out.
            File.WriteAllText(Path.Combine(folder, "notes.txt"), "");

            Application.EnableVisualStyles();
            Form form = Program.CreateMainForm(Program.LoadFolder(folder));
            form.Show();
            // Lets the shown form paint before the list is returned.
            Application.DoEvents();
            return form.Controls.OfType<ObjectListView>().Single();
        }

        private static Bitmap Screen(Control control)
        {
            // Flushes pending paints first, or the copy could catch a half-drawn list.
            Application.DoEvents();
            var shot = new Bitmap(control.Width, control.Height);
            using (Graphics g = Graphics.FromImage(shot))
                g.CopyFromScreen(control.PointToScreen(Point.Empty), Point.Empty, control.Size);
            return shot;
        }

        private static int Count(Bitmap shot, Rectangle area, Color color)
        {
            int count = 0;
            for (int x = area.Left; x < area.Right; x++)
                for (int y = area.Top; y < area.Bottom; y++)
                    if (shot.GetPixel(x, y).ToArgb() == color.ToArgb())
                        count++;
            return count;
        }

        [Fact]
        public void TileViewDrawsEveryVideoAsACard()
        {
            ObjectListView list = ShowFolder();
            Assert.Equal(2, list.Items.Count);
            using (Bitmap shot = Screen(list))
                foreach (ListViewItem item in list.Items)
                {
                    var tile = new Rectangle(item.Bounds.Location, list.TileSize);
                    // More than a third of each tile must be card background.
                    Assert.True(Count(shot, tile, CardBack) > tile.Width * tile.Height / 3);
                    // Only the item with a thumbnail may show red; the threshold of 1000 is under
                    // the thumbnail's 2400 pixels, and the other tile must show none.
                    Assert.Equal(item.Text == "Show.Name.S02E05", Count(shot, tile, Color.Red) > 1000);
                }
            list.FindForm().Close();
        }

        [Fact]
        public void DetailsViewShowsTheHotRowsCardAtTheBottomRight()
        {
            ObjectListView list = ShowFolder();
            list.View = View.Details;
            // A 370x140 area at the list's bottom right, where the hot row's card is expected.
            var corner = new Rectangle(list.Width - 370, list.Height - 140, 370, 140);
            ListViewItem show = list.Items.Cast<ListViewItem>().Single(i => i.Text == "Show.Name.S02E05");

            // Mid-height on the left is expected to be below both rows, so HotRowIndex stays -1
            // and the corner shows no card.
            Cursor.Position = list.PointToScreen(new Point(20, list.Height / 2));
            using (Bitmap shot = Screen(list))
                Assert.Equal(0, Count(shot, corner, CardBack));

            // Over the show's row, OnMouseMove sets HotRowIndex and invalidates the list, so the
            // card should appear with its background (over 10000 pixels) and its red thumbnail.
            Cursor.Position = list.PointToScreen(new Point(20, show.Bounds.Top + show.Bounds.Height / 2));
            using (Bitmap shot = Screen(list))
            {
                Assert.True(Count(shot, corner, CardBack) > 10000);
                Assert.True(Count(shot, corner, Color.Red) > 1000);
            }
            list.FindForm().Close();
        }
    }
}
