// Stand-in for the Syncfusion SfCircularGauge control (Syncfusion.SfGauge.XForms): a plain Forms view that holds
// what a circular gauge shows (coloured ranges, a pointer value, a header text). It renders nothing.
using System.Collections.Generic;
using Xamarin.Forms;

namespace Syncfusion.SfGauge.XForms
{
    public class SfCircularGauge : View
    {
        /// <summary>The pointer's value on the scale.</summary>
        public double Value { get; set; }

        /// <summary>The text shown in the gauge's centre.</summary>
        public string HeaderText { get; set; }

        /// <summary>The coloured arcs of the scale.</summary>
        public IList<GaugeRange> Ranges { get; } = new List<GaugeRange>();
    }

    public class GaugeRange
    {
        public double StartValue { get; set; }
        public double EndValue { get; set; }
        public Color Color { get; set; }
    }
}
