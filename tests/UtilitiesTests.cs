/*
 * Checks the Utilities helpers: lists of strings and ints written by SerializeObject and read back
 * by Deserialize, a broken file that must leave the caller's list unchanged, and
 * GetValidExtensions splitting a comma list.
 */
using System.Collections.Generic;
using System.IO;
using WDTVHubGen.Util;
using Xunit;

namespace WDTVHubGen.Tests
{
    public class UtilitiesTests
    {
        [Fact]
        public void ListsSavedAsXmlReadBack()
        {
            string file = Path.GetTempFileName();
            Utilities.SerializeObject(new List<string> { "avi", "mkv" }, file);
            // A pre-filled list shows that Deserialize replaces the contents rather than appending
            // to them.
            var strings = new List<string> { "old" };
            Utilities.Deserialize(strings, file);
            Assert.Equal(new[] { "avi", "mkv" }, strings);

            Utilities.SerializeObject(new List<int> { 3, 5 }, file);
            var ints = new List<int> { 1 };
            Utilities.Deserialize(ints, file);
            Assert.Equal(new[] { 3, 5 }, ints);
        }

        [Fact]
        public void BrokenFileLeavesTheCallersListAsItWas()
        {
            string file = Path.GetTempFileName();
            // Truncated XML; the read must fail before the caller's list is changed.
            File.WriteAllText(file, "<ArrayOfString><string>cut off");
            var strings = new List<string> { "old" };
            Assert.ThrowsAny<System.Exception>(() => Utilities.Deserialize(strings, file));
            Assert.Equal(new[] { "old" }, strings);

            var ints = new List<int> { 1 };
            Assert.ThrowsAny<System.Exception>(() => Utilities.Deserialize(ints, file));
            Assert.Equal(new[] { 1 }, ints);
        }

        [Fact]
        public void ValidExtensionsSplitOnCommasOnly()
        {
            // Only commas split, so the space stays on " avi"; an empty string gives one empty
            // entry, as String.Split does.
            Assert.Equal(new[] { "mp4", " avi" }, Utilities.GetValidExtensions("mp4, avi"));
            Assert.Equal(new[] { "" }, Utilities.GetValidExtensions(""));
        }
    }
}
