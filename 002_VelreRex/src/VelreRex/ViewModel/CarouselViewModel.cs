/*
 * Supplies a carousel with three fixed image names, added in order in the constructor. The setter
 * can replace the whole list, and the constructor's entries are then dropped.
 */
using System.Collections.Generic;
using VelreRex.Models;
namespace VelreRex.ViewModel
{
    public class CarouselViewModel
    {
        private List<CarouselModel> imageCollection = new List<CarouselModel>();
        public CarouselViewModel()
        {
            ImageCollection.Add(new CarouselModel("month_pack_one"));
            ImageCollection.Add(new CarouselModel("month_pack_four"));
            ImageCollection.Add(new CarouselModel("month_pack_twelve"));
        }
        public List<CarouselModel> ImageCollection
        {
            get
            {
                return imageCollection;
            }
            set
            {
                imageCollection = value;
            }
        }
    }
}
