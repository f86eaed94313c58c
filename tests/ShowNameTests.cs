/*
 * Checks GetShowName: it should keep the text before a season/episode marker in any of the listed
 * forms, keep a year such as 2010 that sits before the marker, and leave a name with no marker
 * whole. A name that is only the marker should give the video's folder name.
 */
using System.IO;
using Xunit;

namespace WDTVHubGen.Tests
{
    public class ShowNameTests
    {
        [Theory]
        [InlineData("Show.Name.S02E05.720p", "Show.Name.")]
        [InlineData("Show Name [2x05]", "Show Name ")]
        [InlineData("Show.Name.205", "Show.Name.")]
        [InlineData("Show.Name.2x05", "Show.Name.")]
        [InlineData("Show.Name.2x05.720p", "Show.Name.")]
        [InlineData("Show.Name.2010.2x05", "Show.Name.2010.")]
        [InlineData("Show Name", "Show Name")]
        [InlineData("S02E05", "Show Name")]
        public void ShowNameComesFromTheCleanFileNameOrItsFolder(string cleanFileName, string showName)
        {
            // The folder is named "Show Name" so the S02E05 case has a folder name to fall back
            // on.
            string file = Path.Combine(Path.GetTempPath(), "Show Name", cleanFileName + ".mkv");
            var item = new TVItem(cleanFileName, file, 2, 5, false, false, false);
            Assert.Equal(showName, item.GetShowName());
        }
    }
}
