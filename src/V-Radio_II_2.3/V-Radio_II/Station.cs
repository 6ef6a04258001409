/*
 * Holds one radio station's name, stream, website, play time in seconds, hit count, rating and
 * OriginalName.
 */
using System;

namespace V_Radio_II
{
    public class Station
    {
        public string Name;
        public string Stream;
        public string Website;
        public string OriginalName;
        public int PlayTime;
        public int Hits;
        public int Rating;

        /// <summary>
        /// This constructor takes hits before playTime, which is the reverse of the full
        /// constructor. It truncates the TimeSpan to whole seconds (90.7 s becomes 90), sets the
        /// rating to 0 and uses the name as OriginalName.
        /// </summary>
        public Station(string name, string stream, string website, int hits, TimeSpan playTime)
            : this(name, stream, website, (int)playTime.TotalSeconds, hits, 0, name)
        {
        }

        public Station(string name, string stream, string website, int playTime, int hits, int rating, string originalName)
        {
            Name = name;
            Stream = stream;
            Website = website;
            PlayTime = playTime;
            Hits = hits;
            Rating = rating;
            OriginalName = originalName;
        }

        /// <summary>
        /// Copies every field from another station, so later changes to the copy's fields leave the
        /// source unchanged.
        /// </summary>
        public Station(Station Other)
            : this(Other.Name, Other.Stream, Other.Website, Other.PlayTime, Other.Hits, Other.Rating, Other.OriginalName)
        {
        }
    }
}
