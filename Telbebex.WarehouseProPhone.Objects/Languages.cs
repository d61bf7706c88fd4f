namespace Telbebex.WarehouseProPhone.Objects
{
    /// <summary>
    /// Enumeration representing the different available languages in the WPPhone application.
    /// </summary>
    public enum Languages
    {
        /// <summary>
        /// The numeric values may be stored, so keep the existing ones when adding a language.
        /// </summary>
        English = 0,
        Bulgarian = 1,
        Russian = 2,
        Romanian = 3,
        Ukrainian = 4,
        Armenian = 5,
        Greek = 6
    }
}
