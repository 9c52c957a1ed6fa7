/*
 * Holds one downloadable file's details and derives display strings from them: a lowercased icon
 * name, an underscore variant of it, and a formatted update date.
 */
using System;
using Xamarin.Forms;

namespace VelreRex
{
	public class DownloadsData
	{
		public int Download_id { get; set; }
		public string Icon_file { get; set; }
        public string IconFile
        {
            get
            {
                // Needs Icon_file to be set. For example, "Pdf-Icon" becomes "pdf-icon".
                return string.Format("{0}", Icon_file.ToLower());
            }
        }
        public string IconFileString
        {
            get
            {
                // Builds on IconFile, so "Pdf-Icon" becomes "pdf_icon".
                return string.Format("{0}", IconFile.Replace("-", "_"));
            }
        }
        public string Download_File { get; set; }
		public string File_Name { get; set; }
        public string FileNameSub
        {
            get
            {
                return File_Name;
            }
        }
        public string Thumbnail { get; set; }
		public DateTime UpdatedDate { get; set; }
		public string FileType { get; set; }
        public string FileSize { get; set; }
        public int LanguageId { get; set; }
        public string LanguageName { get; set; }
        public string UpdatedDateString
        {
            get
            {
                // Two-digit day and month and a four-digit year, joined by hyphens.
                return UpdatedDate.ToString("dd-MM-yyyy");
            }
        }
    }
}
