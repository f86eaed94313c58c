namespace WDTVHubGen
{
    /// <summary>
    /// The metadata file (name.xml) beside a video: root element details, read by XmlSerializer.
    /// </summary>
    public class details
    {
        public string title;
        public string overview;
    }
}
