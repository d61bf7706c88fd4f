// Part of the SQL Server stand-in: one client connection. Reads TDS messages (pre-login, login,
// SQL batches, RPC calls of sp_executesql, transaction requests) and answers with TDS tokens.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;
using Mono.Data.Sqlite;

namespace SqlServerStandIn
{
    internal class TdsSession
    {
        private const byte SqlBatch = 0x01, Rpc = 0x03, Reply = 0x04, Attention = 0x06, TransactionRequest = 0x0E, Login7 = 0x10, PreLogin = 0x12;
        private const int PacketSize = 4096;

        private readonly TcpClient client;
        private readonly TdsServer server;
        private readonly Stream stream;
        private SqliteConnection database;
        private SqliteTransaction transaction;
        private long transactionId;

        public TdsSession(TcpClient client, TdsServer server)
        {
            this.client = client;
            this.server = server;
            this.stream = client.GetStream();
        }

        public void Run()
        {
            try
            {
                byte type, status;
                byte[] message;
                while ((message = ReadMessage(out type, out status)) != null)
                {
                    // Both reset bits roll back an open transaction here and nothing else of the
                    // session is reset. SQL Server resets the session state, and under the
                    // skip-transaction bit (0x10) it keeps the transaction open.
                    if ((status & 0x18) != 0)
                        EndTransaction(false);
                    Handle(type, message);
                }
            }
            catch (IOException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
            finally
            {
                EndTransaction(false);
                if (database != null)
                    database.Dispose();
                client.Close();
            }
        }

        private byte[] ReadMessage(out byte type, out byte status)
        {
            MemoryStream message = new MemoryStream();
            byte[] header = new byte[8];
            do
            {
                if (!ReadExactly(header, 8))
                {
                    type = status = 0;
                    return null;
                }
                type = header[0];
                status = header[1];
                byte[] payload = new byte[((header[2] << 8) | header[3]) - 8];
                if (!ReadExactly(payload, payload.Length))
                    return null;
                message.Write(payload, 0, payload.Length);
            }
            while ((status & 0x01) == 0);
            return message.ToArray();
        }

        private bool ReadExactly(byte[] buffer, int count)
        {
            for (int read = 0, n; read < count; read += n)
                if ((n = stream.Read(buffer, read, count - read)) <= 0)
                    return false;
            return true;
        }

        private void Send(TdsWriter tokens)
        {
            byte[] data = tokens.ToArray();
            byte packetId = 1;
            int offset = 0;
            do
            {
                int size = Math.Min(PacketSize - 8, data.Length - offset);
                bool last = offset + size == data.Length;
                byte[] packet = new byte[size + 8];
                packet[0] = Reply;
                packet[1] = (byte)(last ? 0x01 : 0x00);
                packet[2] = (byte)((size + 8) >> 8);
                packet[3] = (byte)(size + 8);
                packet[6] = packetId++;
                Buffer.BlockCopy(data, offset, packet, 8, size);
                stream.Write(packet, 0, packet.Length);
                offset += size;
            }
            while (offset < data.Length);
            stream.Flush();
        }

        private void Handle(byte type, byte[] message)
        {
            TdsReader reader = new TdsReader(message);
            switch (type)
            {
                case PreLogin:
                    Send(TdsWriter.PreLoginResponse());
                    break;
                case Login7:
                    // Only the database name is read from the login, and no credentials are
                    // checked, unlike SQL Server. An empty name falls back to master rather than
                    // the login's default database.
                    string catalog = reader.Login7Database();
                    database = server.OpenCatalog(catalog.Length == 0 ? "master" : catalog);
                    // The packet size is always 4096, where SQL Server takes the size the client
                    // asks for within its limits.
                    Send(TdsWriter.LoginResponse(catalog.Length == 0 ? "master" : catalog, PacketSize));
                    break;
                case SqlBatch:
                    reader.SkipAllHeaders();
                    Send(Execute(reader.ReadUnicode(message.Length - reader.Position), new Dictionary<string, object>(), false));
                    break;
                case Rpc:
                    reader.SkipAllHeaders();
                    string statement;
                    Dictionary<string, object> parameters;
                    TdsWriter error = null;
                    try
                    {
                        reader.ReadExecuteSql(out statement, out parameters);
                    }
                    catch (NotSupportedException ex)
                    {
                        statement = null;
                        parameters = null;
                        error = new TdsWriter();
                        error.Error(ex.Message);
                        error.Done(0xFE, 0x02, 0);
                    }
                    Send(error ?? Execute(statement, parameters, true));
                    break;
                case TransactionRequest:
                    reader.SkipAllHeaders();
                    Send(HandleTransactionRequest(reader.ReadUInt16()));
                    break;
                // Attention gets an immediate acknowledgement. Each message is handled to the end
                // before the next is read, so there is no running batch to stop.
                case Attention:
                    TdsWriter done = new TdsWriter();
                    done.Done(0xFD, 0x20, 0);
                    Send(done);
                    break;
            }
        }

        private TdsWriter HandleTransactionRequest(int request)
        {
            TdsWriter tokens = new TdsWriter();
            if (request == 5)
            {
                EndTransaction(false);
                transaction = database.BeginTransaction();
                transactionId++;
                tokens.TransactionChange(8, transactionId, true);
            }
            else if (request == 7 || request == 8)
            {
                if (EndTransaction(request == 7))
                    tokens.TransactionChange((byte)(request == 7 ? 9 : 10), transactionId, false);
            }
            tokens.Done(0xFD, 0x00, 0);
            return tokens;
        }

        private bool EndTransaction(bool commit)
        {
            if (transaction == null)
                return false;
            if (commit)
                transaction.Commit();
            else
                transaction.Rollback();
            transaction.Dispose();
            transaction = null;
            return true;
        }

        private TdsWriter Execute(string sql, Dictionary<string, object> parameters, bool isProcedure)
        {
            TdsWriter tokens = new TdsWriter();
            byte doneToken = isProcedure ? (byte)0xFF : (byte)0xFD;
            bool failed = false;
            try
            {
                foreach (string statement in TSqlTranslator.Translate(sql))
                {
                    using (SqliteCommand command = database.CreateCommand())
                    {
                        command.CommandText = statement;
                        command.Transaction = transaction;
                        foreach (KeyValuePair<string, object> parameter in parameters)
                            if (statement.IndexOf(parameter.Key, StringComparison.OrdinalIgnoreCase) >= 0)
                                command.Parameters.AddWithValue(parameter.Key, parameter.Value);

                        using (SqliteDataReader reader = command.ExecuteReader())
                        {
                            if (reader.FieldCount == 0)
                            {
                                tokens.Done(doneToken, 0x11, Math.Max(reader.RecordsAffected, 0));
                                continue;
                            }

                            List<object[]> rows = new List<object[]>();
                            while (reader.Read())
                            {
                                object[] row = new object[reader.FieldCount];
                                reader.GetValues(row);
                                rows.Add(row);
                            }

                            ColumnType[] columns = new ColumnType[reader.FieldCount];
                            string[] names = new string[reader.FieldCount];
                            for (int i = 0; i < columns.Length; i++)
                            {
                                columns[i] = ColumnType.Of(reader.GetDataTypeName(i), rows, i);
                                names[i] = reader.GetName(i);
                            }
                            tokens.Rows(columns, names, rows);
                            tokens.Done(doneToken, 0x11, rows.Count, true);
                        }
                    }
                }
            }
            catch (Exception ex) when (ex is SqliteException || ex is FormatException || ex is InvalidCastException || ex is OverflowException || ex is ArgumentException)
            {
                failed = true;
                tokens.Error(ex.Message);
            }

            if (isProcedure)
                tokens.ReturnStatus(failed ? 1 : 0);
            tokens.Done(isProcedure ? (byte)0xFE : (byte)0xFD, (ushort)(failed ? 0x02 : 0x00), 0);
            return tokens;
        }
    }
}
