namespace Telbebex.WarehouseProPhone.Windows.Security.Cryptography.ObjectSigning
{
    /// <summary>
    /// Defines an entity that can be signed and validated using a <see cref="ISignedObjectManager"/>
    /// </summary>
    public interface ISignableObject
    {
        /// <summary>
        /// Gets or sets the signature of the object.
        /// </summary>
        string Signature { get; set; }
    }
}
