namespace Telbebex.WarehouseProPhone.Windows.Security.Cryptography.Xml
{
    using System.Xml;

    /// <summary>
    /// Defines an entity that can provide digital signature functionalities in XML.
    /// </summary>
    public interface ISignedXmlManager
    {
        /// <summary>
        /// Computes a signature for an XML document.
        /// </summary>
        /// <param name="unsignedContent">
        /// An <see cref="XmlDocument"/> containing unsigned content.
        /// </param>
        /// <returns>
        /// An <see cref="XmlElement"/> containing the signature produced by the manager.
        /// </returns>
        XmlElement ComputeSignature(XmlDocument unsignedContent);

        /// <summary>
        /// Verifies an <see cref="XmlElement"/> containing a signature against an XML document.
        /// </summary>
        /// <param name="signedContent">
        /// An <see cref="XmlDocument"/> containing the signed content.
        /// </param>
        /// <param name="signature">
        /// An <see cref="XmlElement"/> containing the signature to verify.
        /// </param>
        /// <returns>
        /// True if the signature matches, false if it doesn't.
        /// </returns>
        bool CheckSignature(XmlDocument signedContent, XmlElement signature);
    }
}
