namespace qualelia.CaptureCAM.HMI.PDA
{
    /// <summary>
    /// The statistics of one qualeliaPDA connection; two are equal when address and port are.
    /// </summary>
    public class PdaConnStats
    {
        public string Address { get; set; }
        public int PortNr { get; set; }

        /// <summary>
        /// Milliseconds between two packets.
        /// </summary>
        public int SamplePeriod { get; set; }

        public long SentPackets { get; set; }
        public long DroppedPackets { get; set; }

        public void CopyFrom(PdaConnStats other)
        {
            Address = other.Address;
            PortNr = other.PortNr;
            SamplePeriod = other.SamplePeriod;
            SentPackets = other.SentPackets;
            DroppedPackets = other.DroppedPackets;
        }

        public override bool Equals(object obj)
        {
            var other = obj as PdaConnStats;
            return other != null && other.Address == Address && other.PortNr == PortNr;
        }

        public override int GetHashCode()
        {
            return (Address ?? "").GetHashCode() ^ PortNr;
        }
    }
}
