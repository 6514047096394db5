/*
 * Holds measurement settings and constants that a data contract serializer reads and writes. The
 * two mode values are stored as plain ints and exposed as enums by casting in both directions, so
 * any int round-trips even if no enum member matches it.
 */
using System.Runtime.Serialization;

namespace qualelia.Capture.GigE
{
	[DataContract]
	public class FlirAx5MeasurementData
	{
		private int _linearModeIsOn;
		private int _linearResolution;

		[DataMember]
		public FlirAx5LinearMode LinearMode
		{
			get { return (FlirAx5LinearMode)_linearModeIsOn; }
			set { _linearModeIsOn = (int)value; }
		}

		[DataMember]
		public FlirAx5LinearResolution LinearResolution
		{
			get { return (FlirAx5LinearResolution)_linearResolution; }
			set { _linearResolution = (int)value; }
		}

		[DataMember]
		public int ConstR
		{ get; set; }

		[DataMember]
		public double ConstB
		{ get; set; }

		[DataMember]
		public double ConstF
		{ get; set; }

		[DataMember]
		public double ConstO
		{ get; set; }
	}
}
