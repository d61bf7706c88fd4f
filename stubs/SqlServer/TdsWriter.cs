// Part of the SQL Server stand-in: builds the TDS tokens of the server's replies.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace SqlServerStandIn
{
    internal class TdsWriter
    {
        // Latin1_General_CI_AS
        private static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };

        private readonly MemoryStream buffer = new MemoryStream();
        private readonly BinaryWriter writer;

        public TdsWriter()
        {
            writer = new BinaryWriter(buffer, Encoding.Unicode);
        }

        public byte[] ToArray()
        {
            writer.Flush();
            return buffer.ToArray();
        }

        /// <summary>Pre-login answer: version 14.0, encryption not supported, MARS off.</summary>
        public static TdsWriter PreLoginResponse()
        {
            TdsWriter tokens = new TdsWriter();
            byte[][] options = { new byte[] { 14, 0, 0x07, 0xD0, 0, 0 }, new byte[] { 0x02 }, new byte[] { 0x00 }, new byte[] { 0x00 } };
            byte[] ids = { 0x00, 0x01, 0x02, 0x04 };
            int offset = options.Length * 5 + 1;
            for (int i = 0; i < options.Length; i++)
            {
                tokens.writer.Write(ids[i]);
                tokens.WriteBigEndian16(offset);
                tokens.WriteBigEndian16(options[i].Length);
                offset += options[i].Length;
            }
            tokens.writer.Write((byte)0xFF);
            foreach (byte[] option in options)
                tokens.writer.Write(option);
            return tokens;
        }

        public static TdsWriter LoginResponse(string catalog, int packetSize)
        {
            TdsWriter tokens = new TdsWriter();
            tokens.EnvironmentChange(1, catalog, "master");
            tokens.EnvironmentChange(4, packetSize.ToString(CultureInfo.InvariantCulture), packetSize.ToString(CultureInfo.InvariantCulture));
            tokens.writer.Write((byte)0xE3);
            tokens.writer.Write((ushort)(1 + 1 + Collation.Length + 1));
            tokens.writer.Write((byte)7);
            tokens.writer.Write((byte)Collation.Length);
            tokens.writer.Write(Collation);
            tokens.writer.Write((byte)0);

            const string program = "Microsoft SQL Server";
            tokens.writer.Write((byte)0xAD);
            tokens.writer.Write((ushort)(1 + 4 + 1 + program.Length * 2 + 4));
            tokens.writer.Write((byte)1);
            // LOGINACK gives fixed TDS and program versions, where SQL Server reports the version
            // agreed with the client and its own build.
            tokens.writer.Write(new byte[] { 0x74, 0x00, 0x00, 0x04 });
            tokens.WriteShortString(program);
            tokens.writer.Write(new byte[] { 14, 0, 0x07, 0xD0 });
            tokens.Done(0xFD, 0x00, 0);
            return tokens;
        }

        private void EnvironmentChange(byte type, string newValue, string oldValue)
        {
            writer.Write((byte)0xE3);
            writer.Write((ushort)(1 + 1 + newValue.Length * 2 + 1 + oldValue.Length * 2));
            writer.Write(type);
            WriteShortString(newValue);
            WriteShortString(oldValue);
        }

        /// <summary>Begin (8), commit (9) or rollback (10) of a transaction, with its descriptor.</summary>
        public void TransactionChange(byte type, long id, bool begun)
        {
            writer.Write((byte)0xE3);
            writer.Write((ushort)(1 + 1 + 8 + 1));
            writer.Write(type);
            if (!begun)
                writer.Write((byte)0);
            writer.Write((byte)8);
            writer.Write(id);
            if (begun)
                writer.Write((byte)0);
        }

        /// <summary>DONE, DONEPROC or DONEINPROC; SqlClient counts affected rows only where the command is not a SELECT (0xC1).</summary>
        public void Done(byte token, ushort status, long rowCount, bool select = false)
        {
            writer.Write(token);
            writer.Write(status);
            writer.Write((ushort)(select ? 0xC1 : 0xC3));
            writer.Write(rowCount);
        }

        public void ReturnStatus(int value)
        {
            writer.Write((byte)0x79);
            writer.Write(value);
        }

        public void Error(string message)
        {
            const string serverName = "SqlServerStandIn";
            writer.Write((byte)0xAA);
            writer.Write((ushort)(4 + 1 + 1 + 2 + message.Length * 2 + 1 + serverName.Length * 2 + 1 + 4));
            writer.Write(50000);
            writer.Write((byte)1);
            writer.Write((byte)16);
            writer.Write((ushort)message.Length);
            writer.Write(Encoding.Unicode.GetBytes(message));
            WriteShortString(serverName);
            WriteShortString(string.Empty);
            writer.Write(1);
        }

        /// <summary>COLMETADATA then a ROW token for each row.</summary>
        public void Rows(ColumnType[] columns, string[] names, List<object[]> rows)
        {
            writer.Write((byte)0x81);
            writer.Write((ushort)columns.Length);
            for (int i = 0; i < columns.Length; i++)
            {
                writer.Write(0);
                // Every column is marked nullable with user type 0, where SQL Server sends each
                // column's real nullability and flags.
                writer.Write((ushort)0x0001);
                columns[i].WriteTypeInfo(writer, Collation);
                WriteShortString(names[i]);
            }

            foreach (object[] row in rows)
            {
                writer.Write((byte)0xD1);
                for (int i = 0; i < columns.Length; i++)
                    columns[i].WriteValue(writer, row[i]);
            }
        }

        private void WriteShortString(string value)
        {
            writer.Write((byte)value.Length);
            writer.Write(Encoding.Unicode.GetBytes(value));
        }

        private void WriteBigEndian16(int value)
        {
            writer.Write((byte)(value >> 8));
            writer.Write((byte)value);
        }
    }
}
