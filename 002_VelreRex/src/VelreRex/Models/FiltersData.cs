/*
 * Plain data shapes for filter options: languages with a name, symbol and numeric id, file types
 * by name, and categories with or without a numeric id. FiltersData itself declares no members.
 */
using Newtonsoft.Json;
using System.Net.Http;
namespace VelreRex.Models
{
    public class FiltersData
    {
    }

    public class LanguageFilterData
    {
        public string LanguageName { get; set; }
        public string Symbol { get; set; }
        public int LanguageId { get; set; }
    }

    public class FileTypeFilterData
    {
        public string FileType { get; set; }
    }

    public class CategoryFilterData
    {
        public string CategoryName { get; set; }
        public int CategoryId { get; set; }
    }

    public class CategoryFilterDt
    {
        public string CategoryName { get; set; }
    }
}
