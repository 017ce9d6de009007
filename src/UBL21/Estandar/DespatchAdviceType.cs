using System.Collections.Generic;
using System.Xml.Serialization;

namespace MSValidaciones.UBL21.Estandar
{
    /// <summary>
    /// Guia de remision UBL 2.1 (DespatchAdvice) para XmlSerializer; solo los elementos que lee
    /// Validador21Manual, los demas se ignoran al deserializar.
    /// </summary>
    [XmlRoot("DespatchAdvice", Namespace = "urn:oasis:names:specification:ubl:schema:xsd:DespatchAdvice-2")]
    public class DespatchAdviceType
    {
        internal const string Cbc = "urn:oasis:names:specification:ubl:schema:xsd:CommonBasicComponents-2";
        internal const string Cac = "urn:oasis:names:specification:ubl:schema:xsd:CommonAggregateComponents-2";

        [XmlElement(Namespace = Cbc)]
        public IdentifierType UBLVersionID { get; set; }

        [XmlElement(Namespace = Cbc)]
        public IdentifierType CustomizationID { get; set; }

        [XmlElement(Namespace = Cbc)]
        public IdentifierType ID { get; set; }

        [XmlElement(Namespace = Cbc)]
        public CodeType DespatchAdviceTypeCode { get; set; }

        /// <summary>
        /// Lista y no arreglo: XmlSerializer la deja vacia, no null, cuando la guia no trae notas.
        /// </summary>
        [XmlElement("Note", Namespace = Cbc)]
        public List<TextType> Note { get; set; }

        [XmlElement("OrderReference", Namespace = Cac)]
        public OrderReferenceType[] OrderReference { get; set; }
    }

    public class OrderReferenceType
    {
        [XmlElement(Namespace = DespatchAdviceType.Cbc)]
        public IdentifierType ID { get; set; }

        [XmlElement(Namespace = DespatchAdviceType.Cbc)]
        public CodeType OrderTypeCode { get; set; }
    }

    public class IdentifierType
    {
        [XmlText]
        public string Value { get; set; }
    }

    public class TextType
    {
        [XmlText]
        public string Value { get; set; }
    }

    public class CodeType
    {
        [XmlText]
        public string Value { get; set; }

        [XmlAttribute]
        public string name { get; set; }
    }
}
