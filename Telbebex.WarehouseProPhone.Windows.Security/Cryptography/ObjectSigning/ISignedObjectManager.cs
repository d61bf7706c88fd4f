namespace Telbebex.WarehouseProPhone.Windows.Security.Cryptography.ObjectSigning
{
    /// <summary>
    /// Defines an entity that can sign and validate an object.
    /// </summary>
    public interface ISignedObjectManager
    {
        /// <summary>
        /// Signs an object, where the object is an implementation of <see cref="ISignableObject"/>
        /// </summary>
        /// <param name="signableObject">The object to be signed.</param>
        /// <returns>
        /// Boolean value indicating if the object was successfully signed 
        /// or not.
        /// </returns>
        bool SignObject(ISignableObject signableObject);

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
        bool ValidateObjectSignature(ISignableObject signableObject);
    }
}
