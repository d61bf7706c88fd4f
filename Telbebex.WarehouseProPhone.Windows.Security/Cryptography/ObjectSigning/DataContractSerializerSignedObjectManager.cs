namespace Telbebex.WarehouseProPhone.Windows.Security.Cryptography.ObjectSigning
{
    using System.IO;
    using System.Runtime.Serialization;
    using System.Xml;

    /// <summary>
    /// Manages the signing and validation of objects marked with Data Contract using the
    /// DataContractSerializer
    /// </summary>
    public class DataContractSerializerSignedObjectManager : ISignedObjectManager
    {
        private Xml.ISignedXmlManager signedXmlManager;

        /// <summary>
        /// Initializes a new instance of the <see cref="DataContractSerializerSignedObjectManager"/> class
        /// with the specified XML manager implementation.
        /// </summary>
        /// <param name="signedXmlManager">
        /// The implementation of <see cref="Xml.ISignedXmlManager"/> that will be
        /// used to sign the content of the object.
        /// </param>
        public DataContractSerializerSignedObjectManager(Xml.ISignedXmlManager signedXmlManager)
        {
            this.signedXmlManager = signedXmlManager;
        }

        /// <summary>
        /// Generates a signature for a given <see cref="ISignableObject"/>
        /// </summary>
        /// <param name="signableObject">
        /// The <see cref="ISignableObject"/> for which a signature should be generated.
        /// </param>
        /// <returns>
        /// Generated signature in Xml form as a string.
        /// </returns>
        private string ComputeObjectSignature(ISignableObject signableObject)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                // serialize the signable object
                DataContractSerializer dcs = new DataContractSerializer(signableObject.GetType());
                // The serializer is built for the runtime type, so a derived class is serialized
                // with its own contract. If Signature is a data member, its current value becomes
                // part of the signed content, which is why both callers clear it first.
                dcs.WriteObject(ms, signableObject);
                // WriteObject leaves the stream positioned at its end. Without rewinding, Load
                // would start reading there and fail with no root element.
                ms.Seek(0, SeekOrigin.Begin);

                // load the serialized object into a new XmlDocument instance
                XmlDocument serializedObject = new XmlDocument();
                serializedObject.Load(ms);

                // return the signature of the document containing the serialized object
                return this.signedXmlManager.ComputeSignature(serializedObject).InnerText;
            }
        }

        /// <summary>
        /// Signs an object, where the object is an implementation of <see cref="ISignableObject"/>
        /// </summary>
        /// <param name="signableObject">The object to be signed.</param>
        /// <returns>
        /// Boolean value indicating if the object was successfully signed 
        /// or not.
        /// </returns>
        public bool SignObject(ISignableObject signableObject)
        {
            // A null object yields false instead of throwing.
            if (signableObject == null)
            {
                return false;
            }

            // in order to generate the signature we need an empty signature
            signableObject.Signature = null;

            // sign the object
            signableObject.Signature = ComputeObjectSignature(signableObject);

            // Any non-null object reports true. A serializer or signing failure throws rather than
            // returning false.
            return true;
        }

        /// <summary>
        /// Validates the signature of a given object, where the object is an 
        /// implementation of <see cref="ISignableObject"/>
        /// </summary>
        /// <param name="signableObject">
        /// The object to be checked for data integrity.
        /// </param>
        /// <returns>
        /// Boolean value indicating whether the object is valid or not.
        /// </returns>
        /// <remarks>
        /// The check is done by computing the signature for the object and comparing it
        /// to the one in the object. If they match, the object is considered valid.
        /// </remarks>
        public bool ValidateObjectSignature(ISignableObject signableObject)
        {
            if (signableObject == null)
            {
                return false;
            }

            // The stored signature is cleared so the recomputed one covers the same content
            // SignObject signed. It is then restored so validation leaves the object as it was. If
            // computing throws, Signature stays null.
            string objectSignature = signableObject.Signature;
            signableObject.Signature = null;
            // A null stored signature never equals the computed text, so an unsigned object yields
            // false.
            bool isValid = objectSignature == ComputeObjectSignature(signableObject);
            signableObject.Signature = objectSignature;

            return isValid;
        }
    }
}
