/*
 * Maps a ds:Signature element onto plain classes that XmlSerializer can fill, keeping the
 * algorithm attributes, the references with their transforms and digests, and the signature value.
 * Every type declares the XML-Signature namespace through XmlType, so child elements bound by
 * property name are read in that namespace.
 */
using System.Xml.Serialization;

namespace MSValidaciones.UBL21.Estandar.Firma
{
    /// <summary>
    /// Firma XML-Signature (ds:Signature) para XmlSerializer; solo los elementos que lee
    /// Validador21Manual.ValidarFirma.
    /// </summary>
    [XmlRoot("Signature", Namespace = Ds)]
    [XmlType(Namespace = Ds)]
    public class SignatureType
    {
        /// <summary>
        /// Shared by every XmlType attribute in this file; the other types refer to it as
        /// SignatureType.Ds.
        /// </summary>
        internal const string Ds = "http://www.w3.org/2000/09/xmldsig#";

        /// <summary>
        /// If the attribute is absent, this stays null.
        /// </summary>
        [XmlAttribute]
        public string Id { get; set; }

        public SignedInfoType SignedInfo { get; set; }

        public string SignatureValue { get; set; }
    }

    [XmlType(Namespace = SignatureType.Ds)]
    public class SignedInfoType
    {
        public CanonicalizationMethodType CanonicalizationMethod { get; set; }

        public SignatureMethodType SignatureMethod { get; set; }

        /// <summary>
        /// No wrapper element: each repeated ds:Reference sibling becomes one array entry.
        /// </summary>
        [XmlElement("Reference")]
        public ReferenceType[] Reference { get; set; }
    }

    [XmlType(Namespace = SignatureType.Ds)]
    public class ReferenceType
    {
        [XmlAttribute]
        public string URI { get; set; }

        /// <summary>
        /// XmlArrayItem makes ds:Transforms a wrapper element whose ds:Transform children fill the
        /// array.
        /// </summary>
        [XmlArrayItem("Transform")]
        public TransformType[] Transforms { get; set; }

        public DigestMethodType DigestMethod { get; set; }

        public string DigestValue { get; set; }
    }

    [XmlType(Namespace = SignatureType.Ds)]
    public class CanonicalizationMethodType
    {
        [XmlAttribute]
        public string Algorithm { get; set; }
    }

    [XmlType(Namespace = SignatureType.Ds)]
    public class SignatureMethodType
    {
        [XmlAttribute]
        public string Algorithm { get; set; }
    }

    [XmlType(Namespace = SignatureType.Ds)]
    public class TransformType
    {
        [XmlAttribute]
        public string Algorithm { get; set; }
    }

    [XmlType(Namespace = SignatureType.Ds)]
    public class DigestMethodType
    {
        [XmlAttribute]
        public string Algorithm { get; set; }
    }
}
