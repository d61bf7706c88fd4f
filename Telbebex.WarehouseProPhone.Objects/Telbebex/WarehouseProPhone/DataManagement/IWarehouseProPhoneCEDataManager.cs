using System.Collections.Generic;
using Telbebex.WarehouseProPhone.Objects;

namespace Telbebex.WarehouseProPhone.DataManagement
{
    /// <summary>
    /// Interface that defines data access methods for Windows CE database.
    /// </summary>
    public interface IWarehouseProPhoneCEDataManager
    {
        /// <summary>
        /// Creates the CE database if it does not exist
        /// </summary>
        void CreateDatabase();

        /// <summary>
        /// Inserts an enumerable collection of objects into the CE database.
        /// </summary>
        /// <param name="objects">Enumerable collection of objects</param>
        void Insert(IEnumerable<Objects.ObjectBase> objects);

        /// <summary>
        /// Dispose of the CE database datacontext.
        /// </summary>
        void DisposeDataContext();
    }
}
