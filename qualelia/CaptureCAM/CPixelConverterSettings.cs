/*
 * Holds the pixel converter's settings: the target pixel format, the color value and position
 * strings, a scale flag and a list of raw-code gradients. The same data travels two ways, as a WCF
 * data contract and through SaveToXml and LoadFromXml. IsSame compares two instances field by
 * field. LoadFromXml sorts the gradients by RawCode, so instances loaded from XML compare in a
 * stable order.
 */
using System;
using System.Runtime.Serialization;
using System.Xml;
using qualelia.CaptureCAM.Utility;

namespace qualelia.CaptureCAM
{
    [DataContract]
    public class CPixelConverterSettings : ICCConfiguration
    {
        private String _defaultColorValueString;
        private String _defaultColorPositionString;

        public CPixelConverterSettings()
        {
            Gradients = new System.Collections.Generic.List<CPixelConverterGradient>();
            TargetFourCC = ConverterFourCC.NV12;
            ColorValueList = _defaultColorValueString;
            ColorPositionList = _defaultColorPositionString;

            SetScaleInEncodedFrame = true;
        }

        /// <summary>
        /// Copies every setting from source. Gradients becomes a new list that holds the same
        /// gradient objects, so editing one gradient changes both copies. A null source leaves all
        /// members at their type defaults, and Gradients stays null.
        /// </summary>
        public CPixelConverterSettings(CPixelConverterSettings source)
        {
            if (source != null)
            {
                TargetFourCC = source.TargetFourCC;
                Gradients = new System.Collections.Generic.List<CPixelConverterGradient>(source.Gradients);
                ColorValueList = source.ColorValueList;
                ColorPositionList = source.ColorPositionList;
                _defaultColorValueString = source._defaultColorValueString;
                _defaultColorPositionString = source._defaultColorPositionString;
                SetScaleInEncodedFrame = source.SetScaleInEncodedFrame;
            }
        }


        #region ICCConfiguration Members

        [DataMember]
        public System.Collections.Generic.List<CPixelConverterGradient> Gradients { get; set; }

        /// <summary>
        /// Stored as an int in fourCCSerialized. The XML form writes that int, and a missing
        /// TargetFourCC element loads as 0, which is NV12.
        /// </summary>
        [DataMember]
        public ConverterFourCC TargetFourCC
        {
            get 
            {
                return (ConverterFourCC)fourCCSerialized; 
            }
            set 
            {
                fourCCSerialized = (int)value;
            }
        }

        [DataMember]
        public string ColorValueList { get; set; }

        [DataMember]
        public string ColorPositionList { get; set; }

        [DataMember]
        public bool SetScaleInEncodedFrame { get; set; }

        private int fourCCSerialized;


        /// <summary>
        /// Writes the scalar elements first, then a Gradients element holding one Gradient child
        /// for each entry, in current list order.
        /// </summary>
        public void SaveToXml(XmlWriter writer)
        {
            XmlHelper.AddElement(writer, "TargetFourCC", fourCCSerialized);
            XmlHelper.AddElement(writer, "ColorValueList", ColorValueList);
            XmlHelper.AddElement(writer, "ColorPositionList", ColorPositionList);
            XmlHelper.AddElement(writer, "SetScaleInEncodedFrame", SetScaleInEncodedFrame);


            writer.WriteStartElement("Gradients");
            foreach (CPixelConverterGradient gradient in Gradients)
            {
                writer.WriteStartElement("Gradient");
                gradient.SaveToXml(writer);
                writer.WriteEndElement();
            }
            writer.WriteEndElement();

        }

        /// <summary>
        /// Replaces all settings from root. Absent elements fall back to the defaults given here,
        /// so SetScaleInEncodedFrame defaults to true. bIsReadOnly is passed on to each gradient.
        /// </summary>
        public void LoadFromXml(XmlNode root, bool bIsReadOnly)
        {
            fourCCSerialized = XmlHelper.LoadElementInt(root, "TargetFourCC", 0);
            ColorValueList = XmlHelper.LoadElementString(root, "ColorValueList", _defaultColorValueString);
            ColorPositionList = XmlHelper.LoadElementString(root, "ColorPositionList", _defaultColorPositionString);
            SetScaleInEncodedFrame = XmlHelper.LoadElementBool(root, "SetScaleInEncodedFrame", true);

            // Always starts with a fresh list, so a root without a Gradients element yields an
            // empty list rather than keeping the old entries.
            Gradients = new System.Collections.Generic.List<CPixelConverterGradient>();
            XmlNode grads = root["Gradients"];
            if (grads != null)
            {
                foreach (XmlNode nd in grads.ChildNodes)
                {
                    // Child nodes with any other name are skipped.
                    if (nd.Name != "Gradient")
                        continue;
                    CPixelConverterGradient cc = new CPixelConverterGradient();
                    cc.LoadFromXml(nd, bIsReadOnly);
                    Gradients.Add(cc);
                }
                // Sorts by RawCode through CPixelConverterGradient.CompareTo, so the order in
                // which the gradients were saved no longer matters after loading.
                Gradients.Sort();
            }
        }

        /// <summary>
        /// Returns false for null. Gradients are compared pairwise by index on RawCode and the
        /// three bands, so two lists holding the same entries in different orders count as
        /// different.
        /// </summary>
        public bool IsSame(CPixelConverterSettings other)
        {
            if (other == null)
                return false;
            if (ColorValueList != other.ColorValueList)
                return false;
            if (ColorPositionList != other.ColorPositionList)
                return false;
            if (TargetFourCC != other.TargetFourCC || SetScaleInEncodedFrame != other.SetScaleInEncodedFrame)
                return false;
            if (Gradients.Count != other.Gradients.Count)
                return false;
            for (int i = 0; i < Gradients.Count; i++)
            {
                if (Gradients[i].RawCode != other.Gradients[i].RawCode || Gradients[i].Band0 != other.Gradients[i].Band0
                    || Gradients[i].Band1 != other.Gradients[i].Band1 || Gradients[i].Band2 != other.Gradients[i].Band2)
                    return false;
            }
            return true;
        }

        #endregion
    }
}
