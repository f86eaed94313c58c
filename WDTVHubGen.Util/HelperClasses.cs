using System;
using System.Collections.Generic;
using System.Linq;

namespace WDTVHubGen.Util
{
    class HelperClasses
    {
    }

    /// <summary>
    /// Used to pass a node and its parent to another form.
    /// </summary>
    public class NodePasser
    {
        DevComponents.AdvTree.Node parentNode, childnode;

        public NodePasser(DevComponents.AdvTree.Node parent, DevComponents.AdvTree.Node node)
        {
            parentNode = parent;
            childnode = node;
        }

        public DevComponents.AdvTree.Node ParentNode
        {
            get { return parentNode; }
            set { parentNode = value; }
        }

        public DevComponents.AdvTree.Node ChildNode
        {
            get { return childnode; }
            set { childnode = value; }
        }
    }

    public static class Utilities
    {
        /// <summary>
        /// Serialize a string list to an xml file.
        /// </summary>
        public static void SerializeObject(List<string> list, string fileName)
        {
            var serializer = new System.Xml.Serialization.XmlSerializer(typeof(List<string>));
            // File.Create truncates any existing file first, so if serializing then fails, the old
            // contents are already gone.
            using (var stream = System.IO.File.Create(fileName))
            {
                serializer.Serialize(stream, list);
            }
        }

        /// <summary>
        /// Serialize a int list to an xml file.
        /// </summary>
        public static void SerializeObject(List<int> list, string fileName)
        {
            var serializer = new System.Xml.Serialization.XmlSerializer(typeof (List<int>));
            using (var stream = System.IO.File.Create(fileName))
            {
                serializer.Serialize(stream, list);
            }
        }

        /// <summary>
        /// Deserialize an xml file to a string list.
        /// </summary>
        public static void Deserialize(List<string> list, string fileName)
        {
            var serializer = new System.Xml.Serialization.XmlSerializer(typeof(List<string>));
            // DTDs in the file are skipped and, with no resolver, no external resources are
            // fetched while reading.
            using (var stream = System.IO.File.OpenRead(fileName))
            using (var reader = System.Xml.XmlReader.Create(stream, new System.Xml.XmlReaderSettings { DtdProcessing = System.Xml.DtdProcessing.Ignore, XmlResolver = null }))
            {
                // The file is read into a separate list first, so if deserializing throws, the
                // caller's list keeps its old contents.
                var tlist = (List<string>)serializer.Deserialize(reader);
                list.Clear();
                list.AddRange(tlist);
            }
        }

        /// <summary>
        /// Deserialize an xml file to an integer list.
        /// </summary>
        public static void Deserialize(List<int> list, string fileName)
        {
            var serializer = new System.Xml.Serialization.XmlSerializer(typeof(List<int>));

            using (var stream = System.IO.File.OpenRead(fileName))
            using (var reader = System.Xml.XmlReader.Create(stream, new System.Xml.XmlReaderSettings { DtdProcessing = System.Xml.DtdProcessing.Ignore, XmlResolver = null }))
            {
                // Same order as the string version: the list is cleared only after the whole file
                // has parsed.
                var tlist = (List<int>)serializer.Deserialize(reader);
                list.Clear();

                foreach (var i in tlist)
                    list.Add(i);
            }
        }

        /// <summary>
        /// Breaks valid extensions into its own list.
        /// </summary>
        public static List<string> GetValidExtensions(string ve)
        {
            // Splits on commas only. Spaces are kept, so "mp4, avi" gives "mp4" and " avi", and an
            // empty string gives one empty entry.
            return ve.Split(',').ToList<string>();
        }
    }
}
