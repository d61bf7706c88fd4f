/*
 * Looks up the good, serial number, assigned user name and partner company for an NFC tag, and
 * records a tag check with the scanner's location. CheckNFCTag and ReadTagData run the same SELECT
 * against the same tables and fill the result the same way, but only CheckNFCTag then writes a row
 * to NFCTracker_TagsChecks. Each call opens its own connection from connectionString and closes it
 * on exit. The static dictionaries at the end are shared by every instance of the partial class.
 */
using Telbebex.WarehouseProPhone.Objects;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Device.Location;
using System.Text;
using System.Threading;

namespace Telbebex.WarehouseProPhone.SqlServerDataManagement
{
    /// <summary>
    /// Provides SQL Server data manager for WarehouseProPhone.
    /// </summary>
    public partial class SqlServerWarehouseProPhoneDataManager : DataManagement.IWarehouseProPhoneDataManager
    {
        /// <summary>
        /// Returns good name, serial number, user name and partner company for tagID in Item1 to
        /// Item4. It inserts a check row with userID and the coordinates only when the good, user
        /// and partner names are all non-empty; the serial number is not required.
        /// </summary>
        public Tuple<string, string, string, string> CheckNFCTag(int tagID, int userID, GeoCoordinate coordinates)
        {
            // If no row matches, the reader loop never runs and this object is returned as the
            // constructor built it.
            Tuple<string, string, string, string> result = new Tuple<string, string, string, string>();

            using (SqlConnection conn = new SqlConnection(connectionString))
            {
                using (SqlCommand cmd = new SqlCommand())
                {
                    cmd.CommandType = CommandType.Text;
                    cmd.Connection = conn;
                    // The connection is opened once and reused for both the SELECT and the INSERT
                    // below.
                    conn.Open();
                    // The join keeps a tag only when its GoodID matches a good. Each nested
                    // subquery must return at most one value or SQL Server raises an error, so a
                    // tag needs at most one row in NFCTracker_TagsAssignments. With no assignment
                    // row, both subqueries give NULL and UserName and PartnerName come back as
                    // DBNull.
                    cmd.CommandText = string.Format(@"SELECT [Goods].[Name] AS [GoodName], [NFCTracker_Tags].[SerialNumber],
                                                             (SELECT [Name]
                                                              FROM [Users]
                                                              WHERE [ID] = (SELECT [UserID]
                                                                            FROM [NFCTracker_TagsAssignments]
                                                                            WHERE [TagID] = [NFCTracker_Tags].[ID])) AS [UserName],
                                                             (SELECT [Company]
                                                              FROM [Partners]
															  WHERE [ID] = (SELECT [PartnerID]
															          	    FROM [NFCTracker_TagsAssignments]
																		    WHERE [TagID] = [NFCTracker_Tags].[ID])) AS [PartnerName]
                                                    FROM [NFCTracker_Tags], [Goods]
                                                    WHERE [NFCTracker_Tags].[GoodID] = [Goods].[ID] AND [NFCTracker_Tags].[ID] = {0}",
                        tagID);
                    using (SqlDataReader reader = cmd.ExecuteReader())
                    {
                        if (reader.HasRows)
                        {
                            // If several rows were returned, each pass overwrites all four items,
                            // so the last row read wins.
                            while (reader.Read())
                            {
                                // Each column is checked for DBNull before GetString, because
                                // GetString throws on a NULL column value.
                                if (reader.IsDBNull(reader.GetOrdinal("GoodName")))
                                {
                                    result.Item1 = null;
                                }
                                else
                                {
                                    result.Item1 = reader.GetString(reader.GetOrdinal("GoodName"));
                                }

                                if (reader.IsDBNull(reader.GetOrdinal("SerialNumber")))
                                {
                                    result.Item2 = null;
                                }
                                else
                                {
                                    result.Item2 = reader.GetString(reader.GetOrdinal("SerialNumber"));
                                }

                                if (reader.IsDBNull(reader.GetOrdinal("UserName")))
                                {
                                    result.Item3 = null;
                                }
                                else
                                {
                                    result.Item3 = reader.GetString(reader.GetOrdinal("UserName"));
                                }

                                if (reader.IsDBNull(reader.GetOrdinal("PartnerName")))
                                {
                                    result.Item4 = null;
                                }
                                else
                                {
                                    result.Item4 = reader.GetString(reader.GetOrdinal("PartnerName"));
                                }
                            }
                        }
                    }

                    // Example: if the tag exists but has no assignment, Item3 and Item4 are null,
                    // no check row is written, and the caller still gets the good name and serial
                    // number.
                    if (!string.IsNullOrEmpty(result.Item1) && !string.IsNullOrEmpty(result.Item3) && !string.IsNullOrEmpty(result.Item4))
                    {
                        // This runs after the reader's using block has disposed the reader, so the
                        // command can execute on the same connection. geography::Point takes
                        // latitude first, then longitude, with SRID 4326. Each double goes through
                        // DoubleToInvariant before being placed into the statement text.
                        cmd.CommandText = string.Format(@"INSERT INTO [NFCTracker_TagsChecks]([TagID], [UserID], [Coordinates], [Accuracy])
                                                             VALUES({0}, {1}, geography::Point({2}, {3}, 4326), {4})",
                            tagID, userID, DoubleToInvariant(coordinates.Latitude), DoubleToInvariant(coordinates.Longitude),
                                DoubleToInvariant(coordinates.HorizontalAccuracy));
                        cmd.ExecuteNonQuery();
                    }

                    // The same result is returned whether or not the INSERT ran, so callers cannot
                    // tell from it whether a check row was stored.
                    return result;
                }
            }
        }

        /// <summary>
        /// Read-only counterpart of CheckNFCTag: it has the same query and the same result layout,
        /// and it writes nothing.
        /// </summary>
        public Tuple<string, string, string, string> ReadTagData(int tagID)
        {
            Tuple<string, string, string, string> result = new Tuple<string, string, string, string>();

            using (SqlConnection conn = new SqlConnection(connectionString))
            {
                using (SqlCommand cmd = new SqlCommand())
                {
                    cmd.CommandType = CommandType.Text;
                    cmd.Connection = conn;
                    conn.Open();
                    // This text must match the query in CheckNFCTag; the aliases GoodName,
                    // UserName and PartnerName are the names that GetOrdinal reads below.
                    cmd.CommandText = string.Format(@"SELECT [Goods].[Name] AS [GoodName], [NFCTracker_Tags].[SerialNumber],
                                                             (SELECT [Name]
                                                              FROM [Users]
                                                              WHERE [ID] = (SELECT [UserID]
                                                                            FROM [NFCTracker_TagsAssignments]
                                                                            WHERE [TagID] = [NFCTracker_Tags].[ID])) AS [UserName],
                                                             (SELECT [Company]
                                                              FROM [Partners]
															  WHERE [ID] = (SELECT [PartnerID]
															          	    FROM [NFCTracker_TagsAssignments]
																		    WHERE [TagID] = [NFCTracker_Tags].[ID])) AS [PartnerName]
                                                    FROM [NFCTracker_Tags], [Goods]
                                                    WHERE [NFCTracker_Tags].[GoodID] = [Goods].[ID] AND [NFCTracker_Tags].[ID] = {0}",
                        tagID);
                    using (SqlDataReader reader = cmd.ExecuteReader())
                    {
                        if (reader.HasRows)
                        {
                            // As in CheckNFCTag, a NULL column sets its item to null and later
                            // rows overwrite earlier ones.
                            while (reader.Read())
                            {
                                if (reader.IsDBNull(reader.GetOrdinal("GoodName")))
                                {
                                    result.Item1 = null;
                                }
                                else
                                {
                                    result.Item1 = reader.GetString(reader.GetOrdinal("GoodName"));
                                }

                                if (reader.IsDBNull(reader.GetOrdinal("SerialNumber")))
                                {
                                    result.Item2 = null;
                                }
                                else
                                {
                                    result.Item2 = reader.GetString(reader.GetOrdinal("SerialNumber"));
                                }

                                if (reader.IsDBNull(reader.GetOrdinal("UserName")))
                                {
                                    result.Item3 = null;
                                }
                                else
                                {
                                    result.Item3 = reader.GetString(reader.GetOrdinal("UserName"));
                                }

                                if (reader.IsDBNull(reader.GetOrdinal("PartnerName")))
                                {
                                    result.Item4 = null;
                                }
                                else
                                {
                                    result.Item4 = reader.GetString(reader.GetOrdinal("PartnerName"));
                                }
                            }
                        }
                    }

                    return result;
                }
            }
        }

        /// <summary>
        /// Static, so a single map per process is shared by all instances and threads. Entries stay
        /// until something removes them.
        /// </summary>
        private static Dictionary<string, AutoResetEvent> uploadDoneEvents = new Dictionary<string, AutoResetEvent>();
        /// <summary>
        /// Keyed by string like uploadDoneEvents. It holds a separate AutoResetEvent per key, so
        /// the two signals for a key are set and waited on independently.
        /// </summary>
        private static Dictionary<string, AutoResetEvent> uploadCommitEvents = new Dictionary<string, AutoResetEvent>();
        /// <summary>
        /// Holds a bool per string key, next to the two event maps above. Being static, it also
        /// outlives any single manager instance.
        /// </summary>
        private static Dictionary<string, bool> transactionCommitResults = new Dictionary<string, bool>();
    }
}
