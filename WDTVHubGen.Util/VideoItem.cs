namespace WDTVHubGen.Base
{
    /// <summary>
    /// A video file that MovieCardRenderer draws as a card.
    /// </summary>
    public interface VideoItem
    {
        string ThumbPath { get; }
        string Title { get; }
        string CleanFileName { get; }
        string FullFileName { get; }
        bool XmlPresent { get; }
        VideoTypeEnum VideoType { get; }
    }

    public enum VideoTypeEnum
    {
        Movie,
        TV
    }
}
