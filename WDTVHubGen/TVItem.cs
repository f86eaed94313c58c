#region

using System;
using System.Text.RegularExpressions;
using System.IO;
using log4net;
using WDTVHubGen;

#endregion

namespace WDTVHubGen
{
    public class TVItem : Base.VideoItem
    {
        #region Properties

        public Base.VideoTypeEnum VideoType
        {
            get { return Base.VideoTypeEnum.TV; }
        }

        public string CleanFileName
        {
            get { return _cleanFileName; }
            set { _cleanFileName = value; }
        }

        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }

        public string FullFileName
        {
            get { return _fullFileName; }
            set { _fullFileName = value; }
        }

        public bool ThumbnailPresent
        {
            get { return _thumbnailPresent; }
            set { _thumbnailPresent = value; }
        }

        public string Title
        {
            get { return _title; }
            set { _title = value; }
        }

        public bool XmlPresent
        {
            get { return _xmlPresent; }
            set { _xmlPresent = value; }
        }

        public string ThumbPath
        {
            get { return _thumbPath; }
            set { _thumbPath = value; }
        }

        public details MovieDetail
        {
            get { return _tvMovieDetail; }
            // Replaces Description and Title with the detail's overview and title, overwriting any
            // earlier values. A null value throws here.
            set
            {
                _tvMovieDetail = value;

                Description = _tvMovieDetail.overview;
                Title = _tvMovieDetail.title;
            }
        }

       


        public string UncleanFileName
        {
            get { return _uncleanFileName; }
            set { _uncleanFileName = value; }
        }

        public int Season
        {
            get { return _season; }
            set { _season = value; }
        }

        public int Episode
        {
            get { return _episode; }
            set { _episode = value; }
        }

        public string SeriesName
        {
            get { return _seriesname; }
            set { _seriesname = value; }
        }

        public string EpisodeName
        {
            get { return _episodeName; }
            set { _episodeName = value; }
        }

        public bool SubsPresent
        {
            get { return _subsPresent; }
            set { _subsPresent = value; }
        }

        public DateTime ProcessedDate
        {
            get { return _processedDate; }
            set { _processedDate = value; }
        }

        #endregion

        /// <summary>
        /// Multi-episode format cleansed.
        /// </summary>
        private string _cleanFileName; //multi-episode format cleansed
        private string _uncleanFileName; //original filename
        private string _description; // Description from XML (Episode Description)
        private string _fullFileName; // Full path and filename
        private bool _thumbnailPresent;
        private string _title; // Title of the Episode
        private bool _xmlPresent;
        private string _thumbPath;
        private details _tvMovieDetail;
		
		private int _season;
        private int _episode; 
        
        private string _seriesname;
        private string _episodeName;
        private bool _subsPresent;
        private DateTime _processedDate;


        // This contructor is used when the Episode has not been processed.
        public TVItem(string cleanFileName, string description, string fullFileName, int season, int episode, string thumbpath, bool xmlPresent, bool thumbnailPresent, bool subspresent, string title, details movieDetail)
        {
            _cleanFileName = cleanFileName;
            _description = description;
            _fullFileName = fullFileName;
            _thumbPath = thumbpath;
            _thumbnailPresent = thumbnailPresent;
            _subsPresent = subspresent;
            _title = title;
            _xmlPresent = xmlPresent;
            _episode = episode;
            _season = season;
           
                // The detail is kept only when XML is present, so a detail passed in for an item
                // without XML is dropped.
                if (_xmlPresent)
                {
                    _tvMovieDetail = movieDetail;

                }
                else
                {
                    _tvMovieDetail = null;
                }
            

            UpdateProcessedDate();
        }

        // This contructor is used when the Episode has been processed
        public TVItem(string cleanFileName, string fullFileName, int season, int episode, bool thumbnailPresent,
            bool xmlPresent, bool subspresent)
        {
            _cleanFileName = cleanFileName;
            _fullFileName = fullFileName;
            // No separate original name is given here, so the full path stands in as the unclean
            // name.
            _uncleanFileName = fullFileName;
            _thumbnailPresent = thumbnailPresent;
            _subsPresent = subspresent;
            _season = season;
            _episode = episode;
            _xmlPresent = xmlPresent;


            // Items without a thumbnail get a fixed placeholder image name. Items with one leave
            // ThumbPath null.
            if (!_thumbnailPresent)
            {
                _thumbPath = "notfound.jpg";
            }
            // Items without XML get placeholder description text built from the clean name.
            if (!_xmlPresent)
            {
                _description = "File Note Processed: " + _cleanFileName;
            }

            UpdateProcessedDate();
        }

        /// <summary>
        /// Takes the show name from the clean file name, cut at its episode marker. When nothing
        /// stands before the marker, the name is that of the folder that holds the file. The
        /// result is not trimmed.
        /// </summary>
        public string GetShowName()
        {
            string showName = _cleanFileName;

            showName = RemoveEpisodeAndBeyondInformation(showName);

            if (showName.Trim() == string.Empty)
            {
                string[] splitFile = _fullFileName.Split(Path.DirectorySeparatorChar);

                showName = splitFile[splitFile.Length - 2];
            }

            return showName;
        }

        /// <summary>
        /// Cuts the name at the first episode marker and drops everything after it. The patterns
        /// are tried in a fixed order and the first one that matches wins. "S02E05" or "[2x05]" is
        /// tried first, then "2x05", so "Show.Name.S02E05.720p" and "Show.Name.2x05.720p" give
        /// "Show.Name." and are not cut at "720"; a run of 3 or 4 digits comes last. If
        /// no pattern matches, the input comes back unchanged. A null input throws in Matches.
        /// </summary>
        private string RemoveEpisodeAndBeyondInformation(string cleanfilename)
        {
            // find the first occurance of "s'number'e'number'" then remove it along with the rest of the string

            Regex rgx = new Regex(@"(S(?<season>\d{1,2})E(?<episode>\d{2}))|(\[(?<season>\d{1,2})x(?<episode>\d{2})\])",
                RegexOptions.IgnoreCase);

            MatchCollection matches = rgx.Matches(cleanfilename);

            if (matches.Count > 0)
            {
                // The separator before the marker stays attached, so "Show.Name." keeps its
                // trailing dot. Callers trim if they need to.
                cleanfilename = cleanfilename.Substring(0, matches[0].Index);

                return cleanfilename;
            }
            else
            {
                // find the first unbracketed "2x05", not part of a longer number such as
                // "1920x1080", then remove it along with the rest of the string

                rgx = new Regex(@"(?<!\d)(?<season>\d{1,2})x(?<episode>\d{2})(?!\d)",
                    RegexOptions.IgnoreCase);

                matches = rgx.Matches(cleanfilename);
				
                if (matches.Count > 0)
                {
                    cleanfilename = cleanfilename.Substring(0, matches[0].Index);
                    return cleanfilename;
                }
                else
                {
                    // find the first run of 3 or 4 digits then remove it along with the rest of the string
                    rgx = new Regex(@"(?<combined>\d{3,4})",
                    RegexOptions.IgnoreCase);

                    matches = rgx.Matches(cleanfilename);

                    if (matches.Count > 0)
                    {
                        cleanfilename = cleanfilename.Substring(0, matches[0].Index);
                        return cleanfilename;
                    }
                }
            }

            return cleanfilename;
        }

        /// <summary>
        /// Once XML metadata exists, the date comes from the sidecar file at the same path with its
        /// extension changed to "xml". Otherwise it comes from the media file itself. Depends on
        /// _xmlPresent and _fullFileName, so the constructors call it only after both are set.
        /// </summary>
        public void UpdateProcessedDate()
        {
            if (!_xmlPresent)
            {
                _processedDate = File.GetCreationTime(_fullFileName);
                return;
            }

            _processedDate = File.GetCreationTime(Path.ChangeExtension(_fullFileName, "xml"));
        }
    }
}
