/*
 * Checks how TVItem fills its shown fields from what lies beside the video. The cases are
 * placeholders with no thumbnail or metadata, a detail dropped when no xml is present, title and
 * description taken from MovieDetail, and a processed date taken first from the video file and
 * then from its xml.
 */
using System;
using System.IO;
using Xunit;

namespace WDTVHubGen.Tests
{
    public class TVItemTests
    {
        [Fact]
        public void ProcessedEpisodeWithoutThumbnailOrXmlGetsPlaceholders()
        {
            string file = Path.GetTempFileName();
            var item = new TVItem("Show.S01E02", file, 1, 2, false, false, false);
            // A temp file has no thumbnail beside it, so the placeholder image name is expected,
            // and the description text must match exactly.
            Assert.Equal("notfound.jpg", item.ThumbPath);
            Assert.Equal("File Note Processed: Show.S01E02", item.Description);
        }

        [Fact]
        public void UnprocessedEpisodeDropsTheDetailWithoutXml()
        {
            var detail = new details { title = "Pilot", overview = "It starts." };
            // The detail handed to this constructor is expected to be dropped, leaving MovieDetail
            // null.
            var item = new TVItem("Show.S01E02", "", Path.GetTempFileName(), 1, 2, null, false, false, false, null, detail);
            Assert.Null(item.MovieDetail);
        }

        [Fact]
        public void MovieDetailFillsTitleAndDescription()
        {
            var item = new TVItem("Show.S01E02", Path.GetTempFileName(), 1, 2, false, true, false);
            // Setting MovieDetail after construction must still change Title and Description.
            item.MovieDetail = new details { title = "Pilot", overview = "It starts." };
            Assert.Equal("Pilot", item.Title);
            Assert.Equal("It starts.", item.Description);
        }

        [Fact]
        public void ProcessedDateComesFromTheXmlOnceXmlIsPresent()
        {
            string file = Path.GetTempFileName();
            string xml = Path.ChangeExtension(file, "xml");
            File.WriteAllText(xml, "<details />");
            // Mono reads a file's creation time from its last write.
            File.SetLastWriteTime(file, new DateTime(2001, 1, 1));
            // Different dates on the video and its xml let the assertions tell which file
            // ProcessedDate came from.
            File.SetLastWriteTime(xml, new DateTime(2002, 2, 2));

            var item = new TVItem("Show.S01E02", file, 1, 2, false, false, false);
            Assert.Equal(File.GetCreationTime(file), item.ProcessedDate);
            // Setting XmlPresent alone is not what is asserted; UpdateProcessedDate must run after
            // it for the xml's date to be used.
            item.XmlPresent = true;
            item.UpdateProcessedDate();
            Assert.Equal(File.GetCreationTime(xml), item.ProcessedDate);
        }
    }
}
