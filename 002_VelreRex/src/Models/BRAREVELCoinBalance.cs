/*
 * Plain data holder for a member's coin balance: description, quantity as text, three image URLs
 * and a frame name.
 */
namespace Models
{
    public class BRAREVELCoinBalance
    {
        public string MemberName { get; set; }
        public string Description { get; set; }
        public string Quantity { get; set; }
        public string SmallImageURL { get; set; }
        public string MediumImageURL { get; set; }
        public string LargeImageURL { get; set; }
        public string FrameName { get; set; }
    }
}
