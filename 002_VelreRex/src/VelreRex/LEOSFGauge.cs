using System.Linq;
using Syncfusion.SfGauge.XForms;
using VelreRex.Models;
using GaugeDetail = Models.GaugeDetail;

namespace VelreRex.Controls
{
    /// <summary>
    /// Draws a GaugeData onto a circular gauge of 0 to 100: one range per milestone, sized by its
    /// share in Models.GaugeDetail, dark when reached and grey when not. The pointer shows the
    /// reached shares as a percentage of all shares, and the centre the current rank.
    /// </summary>
    public class LEOSFGauge
    {
        public GaugeData Data { get; set; }
        public SfCircularGauge circulargauge { get; set; }

        public void Proceed()
        {
            int[] reached = { Data.Gl, Data.Ve, Data.Lm, Data.Inv, Data.Mt, Data.Inv10, Data.Fu, Data.Inv100, Data.Br, Data.Sl, Data.Go, Data.Pl };
            int[] shares = { GaugeDetail.PercentageGetBrarevel, GaugeDetail.PercentageVerifyEmail, GaugeDetail.PercentageBrarevelMember, GaugeDetail.PercentageInvite,
                GaugeDetail.PercentageMyTeam, GaugeDetail.PercentageInvite10, GaugeDetail.PercentageFollowUp, GaugeDetail.PercentageInvite100,
                GaugeDetail.PercentageBronze, GaugeDetail.PercentageSilver, GaugeDetail.PercentageGold, GaugeDetail.PercentagePlatinum };

            double total = shares.Sum();
            double start = 0;
            double value = 0;
            circulargauge.Ranges.Clear();
            for (int i = 0; i < shares.Length; i++)
            {
                circulargauge.Ranges.Add(new GaugeRange
                {
                    StartValue = start * 100 / total,
                    EndValue = (start + shares[i]) * 100 / total,
                    Color = reached[i] > 0 ? GaugeDetail.GaugeDarkColor : GaugeDetail.GaugeNoColor
                });
                value += reached[i] > 0 ? shares[i] : 0;
                start += shares[i];
            }
            circulargauge.Value = value * 100 / total;
            circulargauge.HeaderText = Data.CurrentRank;
        }
    }
}
