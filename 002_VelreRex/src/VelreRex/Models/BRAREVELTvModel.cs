/*
 * Describes one video entry with its category, language and flags, and derives display strings
 * from its name and description on each read. The derived getters read VideoName or
 * VideoDescription directly, so those must be set before the getters are used.
 */
using System;
using System.Linq;
using VelreRex;

namespace VelreRex.Models
{
    public class BRAREVELTvModel
    {
        public string VideoName { get; set; }
        /// <summary>
        /// Built on each read by inserting VZaar_ID into a fixed address pattern; nothing is
        /// stored.
        /// </summary>
        public string VideoThumbnail { get { return String.Format("https://view.vzaar.com/{0}/image", VZaar_ID); } }
        public string VideoDescription { get; set; }
        public string VZaar_ID { get; set; }
        public int CategoryId { get; set; }
        public string CategoryName { get; set; }
        public int LanguageId { get; set; }
        public string LanguageName { get; set; }
        public string Symbol { get; set; }
        public DateTime UpdatedDate { get; set; }
        public bool Featured { get; set; }
        public bool Recommended { get; set; }
        public string VideoNameSub
        {
            get
            {
                // Keeps at most 28 characters and always appends three dots: a 40-character name
                // gives its first 28 characters plus "...", and a 10-character name gives all 10
                // plus "...".
                int cutoffAt = VideoName.Length;
                if (cutoffAt > 28)
                    cutoffAt = 28;
                return VideoName.Substring(0, cutoffAt) + "...";
            }
        }

        public string VideoNameTitle
        {
            get
            {
                string nameTitle = String.Empty;
                // Both searches find the last occurrence, and -1 means the character is absent.
                var index1 = VideoName.LastIndexOf("(");
                var index2 = VideoName.LastIndexOf("-");

                if (!String.IsNullOrEmpty(index1.ToString()) && !String.IsNullOrEmpty(index2.ToString())
                    && (index1 != -1) && (index2 != -1) )
                {
                    // Cuts before whichever mark comes first: for "Intro - Part (EN)" the dash is
                    // at 6 and the bracket at 13, so the title is "Intro " with its trailing space
                    // kept.
                    if (index1 < index2)
                        nameTitle = VideoName.Substring(0, index1);
                    else
                        nameTitle = VideoName.Substring(0, index2);
                }
                else if (VideoName.Contains("("))
                {
                    nameTitle = VideoName.Substring(0, index1);
                }
                else if (VideoName.Contains("-"))
                {
                    nameTitle = VideoName.Substring(0, index2);
                }
                else
                {
                    nameTitle = VideoName;
                }
                return nameTitle;
            }
        }

        public string VideoDescriptionSub
        {
            get
            {
                // Same rule as VideoNameSub, with a 45-character limit.
                int cutoffAt1 = VideoDescription.Length;
                if (cutoffAt1 > 45)
                    cutoffAt1 = 45;
                return VideoDescription.Substring(0, cutoffAt1) + "...";

            }
        }


    }
}
