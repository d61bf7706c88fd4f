namespace Telbebex.WarehouseProPhone.Windows.Security.Cryptography.Xml
{
    using System.Security.Cryptography;
    using System.Security.Cryptography.Xml;
    using System.Xml;

    /// <summary>
    /// Provides RSA signature functionalities.
    /// </summary>
    public class RSASignedXmlManager : ISignedXmlManager
    {
        #region constants

        /// <summary>
        /// Provider type 1 selects the full RSA provider.
        /// </summary>
        private const int PROV_RSA_FULL = 1;
        /// <summary>
        /// Key number 2 picks the container's signature key pair rather than the exchange pair (1).
        /// </summary>
        private const int AT_SIGNATURE = 2;

        #endregion

        private RSACryptoServiceProvider rsaCryptoServiceProvider;

        /// <summary>
        /// Private constructor used to instantiate this class.
        /// </summary>
        /// <param name="rsaCryptoServiceProvider">
        /// RSACryptoServiceProvider instance used to perform all operations.
        /// </param>
        private RSASignedXmlManager(RSACryptoServiceProvider rsaCryptoServiceProvider)
        {
            // Every public constructor arrives here. This one provider's key is used for both
            // signing and checking for the manager's whole lifetime.
            this.rsaCryptoServiceProvider = rsaCryptoServiceProvider;
        }

        /// <summary>
        /// Instantiates a new <see cref="RSASignedXmlManager"/> based on a machine wide key.
        /// </summary>
        /// <param name="machineKeyStoreKeyContainerName">
        /// Name of the key container to identify it.
        /// </param>
        /// <remarks>
        /// If a machine wide key with the provided name already exists, it will be used.
        /// If not, a new one will be created.
        /// </remarks>
        public RSASignedXmlManager(string machineKeyStoreKeyContainerName)
            : this(new RSACryptoServiceProvider(CreateRSACspParameters(machineKeyStoreKeyContainerName)))
        {
        }

        /// <summary>
        /// Instantiates a new <see cref="RSASignedXmlManager"/> based on a machine wide key.
        /// </summary>
        /// <param name="dwKeySize">The size of the key to generate.</param>
        /// <param name="machineKeyStoreKeyContainerName">
        /// Name of the key container to identify it.
        /// </param>
        /// <remarks>
        /// If a machine wide key with the provided name already exists, it will be used.
        /// If not, a new one will be created.
        /// </remarks>
        public RSASignedXmlManager(int dwKeySize, string machineKeyStoreKeyContainerName)
            : this(new RSACryptoServiceProvider(dwKeySize, CreateRSACspParameters(machineKeyStoreKeyContainerName)))
        {
        }

        /// <summary>
        /// Instantiates a new <see cref="RSASignedXmlManager"/> based on a predefined key.
        /// </summary>
        /// <param name="rsaCspParameters">
        /// The <see cref="CspParameters"/> of the predefined key to be loaded.
        /// </param>
        /// <remarks>
        /// <see cref="CspParameters"/> can specify if the key is going to be created anew or is already
        /// available.
        /// </remarks>
        public RSASignedXmlManager(CspParameters rsaCspParameters)
            : this(new RSACryptoServiceProvider(rsaCspParameters))
        {
        }

        /// <summary>
        /// Instantiates a new <see cref="RSASignedXmlManager"/> based on a predefined key.
        /// </summary>
        /// <param name="dwKeySize">The size of the key to generate.</param>
        /// <param name="rsaCspParameters">
        /// The <see cref="CspParameters"/> of the predefined key to be loaded.
        /// </param>
        /// <remarks>
        /// <see cref="CspParameters"/> can specify if the key is going to be created anew or is already
        /// available.
        /// </remarks>
        public RSASignedXmlManager(int dwKeySize, CspParameters rsaCspParameters)
            : this(new RSACryptoServiceProvider(dwKeySize, rsaCspParameters))
        {
        }

        /// <summary>
        /// Creates the <see cref="CspParameters"/> based on the provided key container name.
        /// </summary>
        /// <param name="machineKeyStoreKeyContainerName">
        /// Key container name.
        /// </param>
        /// <returns>Newly created <see cref="CspParameters"/> instance.</returns>
        private static CspParameters CreateRSACspParameters(string machineKeyStoreKeyContainerName)
        {
            // UseMachineKeyStore places the container in the machine store instead of the current
            // user's store. Every account on the machine resolves the same name to the same key,
            // and an existing container's key is reused rather than regenerated.
            return new CspParameters(PROV_RSA_FULL)
            {
                Flags = CspProviderFlags.UseMachineKeyStore,
                KeyContainerName = machineKeyStoreKeyContainerName,
                KeyNumber = AT_SIGNATURE
            };
        }

        /// <summary>
        /// Instantiates a new <see cref="RSASignedXmlManager"/> by using information found in an RSAKeyValue
        /// element of the provided XML content.
        /// </summary>
        /// <param name="xmlString">
        /// The content of the RSAKeyValue element to initialize from.
        /// </param>
        /// <returns><see cref="RSASignedXmlManager"/> instance that was initialized based on the key value data.</returns>
        /// <remarks>
        /// This happens when you want to check signature of XML that has been signed with a key created by the RSACryptoServiceProvider
        /// class on either this computer or some other computer.
        /// </remarks>
        public static RSASignedXmlManager FromXmlString(string xmlString)
        {
            // The parameterless provider starts with a random key, which FromXmlString then
            // replaces. If the XML holds only modulus and exponent, this manager can check
            // signatures but ComputeSignature fails for lack of a private key.
            RSACryptoServiceProvider rsaProvider = new RSACryptoServiceProvider();
            rsaProvider.FromXmlString(xmlString);

            return new RSASignedXmlManager(rsaProvider);
        }

        /// <summary>
        /// Computes a signature for an XML document.
        /// </summary>
        /// <param name="unsignedContent">
        /// An <see cref="XmlDocument"/> containing unsigned content.
        /// </param>
        /// <returns>
        /// An <see cref="XmlElement"/> containing the signature produced by the manager.
        /// </returns>
        /// <remarks>
        /// The signature produced is over the entire document, signaled by an empty 
        /// reference URI and a digest calculation over an Enveloped Signature transform.
        /// </remarks>
        public XmlElement ComputeSignature(XmlDocument unsignedContent)
        {
            // begin with creating and populating a new signature reference
            Reference documentReference = new Reference(string.Empty);
            // The empty URI references the whole document. The enveloped-signature transform
            // strips any Signature element before digesting, so a signature already inside the
            // document does not alter its own digest. False excludes comments.
            documentReference.AddTransform(new XmlDsigEnvelopedSignatureTransform(false));

            // set up the SignedXml manager
            SignedXml signedXml = new SignedXml(unsignedContent);
            // Signing needs the private half of this key. A provider loaded from public-only key
            // XML throws at ComputeSignature.
            signedXml.SigningKey = rsaCryptoServiceProvider;
            // Canonical XML without comments normalizes attribute order and namespace
            // declarations. Equivalent serializations of the same object therefore produce the
            // same digest.
            signedXml.SignedInfo.CanonicalizationMethod = SignedXml.XmlDsigCanonicalizationUrl;
            signedXml.AddReference(documentReference); // add the document-wide reference

            // and finally compute the signature
            signedXml.ComputeSignature();

            // return the XML element content of the signature
            return signedXml.GetXml();
        }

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
        public bool CheckSignature(XmlDocument signedContent, XmlElement signature)
        {
            SignedXml signedXml = new SignedXml(signedContent);
            // LoadXml expects a Signature element in the XML-DSig namespace, the form
            // ComputeSignature returns from GetXml.
            signedXml.LoadXml(signature);

            // Verification uses this manager's own key rather than any KeyInfo carried in the
            // signature element. A signature made with another key fails.
            return signedXml.CheckSignature(rsaCryptoServiceProvider);
        }
    }
}
