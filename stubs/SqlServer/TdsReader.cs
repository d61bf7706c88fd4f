// Part of the SQL Server stand-in: reads the parts of client messages that SqlClient sends.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace SqlServerStandIn
{
    internal class TdsReader
    {
        private readonly byte[] data;

        public TdsReader(byte[] data)
        {
            this.data = data;
        }

        public int Position { get; private set; }

        public byte ReadByte() { return data[Position++]; }

        public ushort ReadUInt16() { Position += 2; return BitConverter.ToUInt16(data, Position - 2); }

        public int ReadInt32() { Position += 4; return BitConverter.ToInt32(data, Position - 4); }

        public long ReadInt64() { Position += 8; return BitConverter.ToInt64(data, Position - 8); }

        public byte[] ReadBytes(int count)
        {
            byte[] result = new byte[count];
            Buffer.BlockCopy(data, Position, result, 0, count);
            Position += count;
            return result;
        }

        public string ReadUnicode(int byteCount)
        {
            Position += byteCount;
            return Encoding.Unicode.GetString(data, Position - byteCount, byteCount);
        }

        public void SkipAllHeaders()
        {
            // The ALL_HEADERS block, with its transaction descriptor, is skipped unread, while SQL
            // Server uses it to tie the request to a transaction.
            int length = BitConverter.ToInt32(data, Position);
            Position += length;
        }

        /// <summary>The catalog of a LOGIN7 message (ibDatabase and cchDatabase at offset 68).</summary>
        public string Login7Database()
        {
            int offset = BitConverter.ToUInt16(data, 68);
            int length = BitConverter.ToUInt16(data, 70);
            return Encoding.Unicode.GetString(data, offset, length * 2);
        }

        /// <summary>Reads an RPC call of sp_executesql: the statement and its named parameters.</summary>
        public void ReadExecuteSql(out string statement, out Dictionary<string, object> parameters)
        {
            int nameLength = ReadUInt16();
            // Any procedure other than sp_executesql throws here, whether it is given by name or
            // by ID, while SQL Server runs it.
            if (nameLength == 0xFFFF ? ReadUInt16() != 10 : !string.Equals(ReadUnicode(nameLength * 2), "sp_executesql", StringComparison.OrdinalIgnoreCase))
                throw new NotSupportedException("The SQL Server stand-in runs only sp_executesql");
            ReadUInt16();

            statement = null;
            parameters = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            for (int index = 0; Position < data.Length; index++)
            {
                string name = ReadUnicode(ReadByte() * 2);
                ReadByte();
                object value = ReadValue();
                if (index == 0)
                    statement = (string)value;
                else if (index > 1)
                    parameters[name.StartsWith("@") ? name : "@" + name] = ToSqlite(value);
            }
        }

        private static object ToSqlite(object value)
        {
            if (value is bool)
                return (bool)value ? 1L : 0L;
            if (value is DateTime)
                return ((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);
            if (value is decimal)
                return (double)(decimal)value;
            if (value is Guid)
                return value.ToString();
            return value;
        }

        // TYPE_INFO then the value, for the types that SqlClient sends as parameters.
        private object ReadValue()
        {
            byte type = ReadByte();
            switch (type)
            {
                case 0x26: // INTN
                case 0x68: // BITN
                case 0x6D: // FLTN
                case 0x6E: // MONEYN
                case 0x6F: // DATETIMN
                case 0x24: // GUID
                    {
                        ReadByte();
                        int length = ReadByte();
                        if (length == 0)
                            return DBNull.Value;
                        byte[] v = ReadBytes(length);
                        switch (type)
                        {
                            case 0x26: return length == 1 ? v[0] : length == 2 ? BitConverter.ToInt16(v, 0) : length == 4 ? BitConverter.ToInt32(v, 0) : (object)BitConverter.ToInt64(v, 0);
                            case 0x68: return v[0] != 0;
                            case 0x6D: return length == 4 ? BitConverter.ToSingle(v, 0) : BitConverter.ToDouble(v, 0);
                            case 0x6E: return (length == 4 ? BitConverter.ToInt32(v, 0) : ((long)BitConverter.ToInt32(v, 0) << 32) | BitConverter.ToUInt32(v, 4)) / 10000m;
                            case 0x6F:
                                return length == 4
                                    ? new DateTime(1900, 1, 1).AddDays(BitConverter.ToUInt16(v, 0)).AddMinutes(BitConverter.ToUInt16(v, 2))
                                    : new DateTime(1900, 1, 1).AddDays(BitConverter.ToInt32(v, 0)).AddMilliseconds(Math.Round(BitConverter.ToUInt32(v, 4) * 10 / 3.0));
                            default: return new Guid(v);
                        }
                    }
                case 0x6A: // DECIMALN
                case 0x6C: // NUMERICN
                    {
                        ReadByte();
                        ReadByte();
                        byte scale = ReadByte();
                        int length = ReadByte();
                        if (length == 0)
                            return DBNull.Value;
                        bool positive = ReadByte() == 1;
                        byte[] magnitude = new byte[16];
                        Buffer.BlockCopy(ReadBytes(length - 1), 0, magnitude, 0, length - 1);
                        return new decimal(BitConverter.ToInt32(magnitude, 0), BitConverter.ToInt32(magnitude, 4), BitConverter.ToInt32(magnitude, 8), !positive, scale);
                    }
                case 0x28: // DATEN
                case 0x29: // TIMEN
                case 0x2A: // DATETIME2N
                    {
                        byte scale = type == 0x28 ? (byte)0 : ReadByte();
                        int length = ReadByte();
                        if (length == 0)
                            return DBNull.Value;
                        byte[] v = ReadBytes(length);
                        int timeLength = type == 0x28 ? 0 : length - (type == 0x29 ? 0 : 3);
                        long time = 0;
                        for (int i = timeLength - 1; i >= 0; i--)
                            time = (time << 8) | v[i];
                        TimeSpan timeOfDay = TimeSpan.FromTicks(time * (long)Math.Pow(10, 7 - scale));
                        if (type == 0x29)
                            return timeOfDay;
                        int days = v[timeLength] | (v[timeLength + 1] << 8) | (v[timeLength + 2] << 16);
                        return new DateTime(1, 1, 1).AddDays(days).Add(timeOfDay);
                    }
                case 0xE7: // NVARCHAR
                case 0xEF: // NCHAR
                case 0xA7: // VARCHAR
                case 0xAF: // CHAR
                case 0xA5: // VARBINARY
                case 0xAD: // BINARY
                    {
                        int maxLength = ReadUInt16();
                        bool text = type != 0xA5 && type != 0xAD;
                        if (text)
                            ReadBytes(5);
                        byte[] v = maxLength == 0xFFFF ? ReadPartiallyLengthPrefixed() : ReadShortLengthPrefixed();
                        if (v == null)
                            return DBNull.Value;
                        if (!text)
                            return v;
                        return type == 0xE7 || type == 0xEF ? Encoding.Unicode.GetString(v) : Encoding.GetEncoding(28591).GetString(v);
                    }
                default:
                    // Other types, such as xml, text or table-valued parameters, throw here, while
                    // SQL Server accepts them.
                    throw new NotSupportedException("The SQL Server stand-in does not take parameters of TDS type 0x" + type.ToString("X2"));
            }
        }

        private byte[] ReadShortLengthPrefixed()
        {
            int length = ReadUInt16();
            return length == 0xFFFF ? null : ReadBytes(length);
        }

        private byte[] ReadPartiallyLengthPrefixed()
        {
            if (ReadInt64() == -1)
                return null;
            MemoryStream value = new MemoryStream();
            for (int chunk = ReadInt32(); chunk > 0; chunk = ReadInt32())
                value.Write(ReadBytes(chunk), 0, chunk);
            return value.ToArray();
        }
    }
}
