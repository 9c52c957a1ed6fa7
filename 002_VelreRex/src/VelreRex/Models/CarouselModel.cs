/*
 * Wraps a single image name, which the constructor sets and a private field holds behind a
 * read-write Image property.
 */
namespace VelreRex.Models
{
    public class CarouselModel
    {
        private string _image;
        public CarouselModel(string imagestr)
        {
            Image = imagestr;
        }
        public string Image
        {
            get
            {
                return _image;
            }
            set
            {
                _image = value;
            }
        }
    }
}
