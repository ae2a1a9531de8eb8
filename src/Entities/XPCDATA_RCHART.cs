namespace DALSARIO.Entities
{
    /// <summary>
    /// One group of an R chart: its range and the limits, for the chart and grid only.
    /// </summary>
    public class XPCDATA_RCHART
    {
        public string No { get; set; }
        public string Gugan { get; set; }
        public double Gugan_Max { get; set; }
        public double Gugan_Min { get; set; }
        public double Gugan_R { get; set; }
        public double LCL { get; set; }
        public double UCL { get; set; }
        public double LSL { get; set; }
        public double USL { get; set; }
    }
}
