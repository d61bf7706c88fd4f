// Part of the SQL Server stand-in: the SQL Server type of a result column, from the declared
// type of the SQLite column, or from the values for computed columns, and its TDS encoding.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace SqlServerStandIn
{
    internal class ColumnType
    {
        private enum Kind { Int, BigInt, Bit, Float, Decimal, DateTime, NVarChar, VarBinary }

        private readonly Kind kind;
        private readonly byte scale;

        private ColumnType(Kind kind, byte scale)
        {
            this.kind = kind;
            this.scale = scale;
        }

        public static ColumnType Of(string declaredType, List<object[]> rows, int column)
        {
            Match declared = Regex.Match(declaredType ?? string.Empty, @"^\s*(\w+)\s*(\(\s*\d+\s*(,\s*(\d+)\s*)?\))?");
            switch (declared.Groups[1].Value.ToUpperInvariant())
            {
                // SMALLINT and TINYINT columns are reported as 4-byte int here, while SQL Server
                // sends them with their own 2-byte and 1-byte sizes.
                case "INT": case "INTEGER": case "SMALLINT": case "TINYINT": return new ColumnType(Kind.Int, 0);
                case "BIGINT": return new ColumnType(Kind.BigInt, 0);
                case "BIT": return new ColumnType(Kind.Bit, 0);
                case "FLOAT": case "REAL": return new ColumnType(Kind.Float, 0);
                case "MONEY": return new ColumnType(Kind.Decimal, 4);
                case "DECIMAL": case "NUMERIC": return new ColumnType(Kind.Decimal, declared.Groups[4].Success ? byte.Parse(declared.Groups[4].Value) : (byte)0);
                // DATE, DATETIME2 and SMALLDATETIME all go out as 8-byte datetime, while SQL
                // Server sends each of them with its own type.
                case "DATETIME": case "DATETIME2": case "DATE": case "SMALLDATETIME": return new ColumnType(Kind.DateTime, 0);
                case "VARBINARY": case "BINARY": case "IMAGE": case "TIMESTAMP": case "ROWVERSION": return new ColumnType(Kind.VarBinary, 0);
                case "": break;
                // Any other declared type, VARCHAR and UNIQUEIDENTIFIER included, goes out as
                // nvarchar text, unlike SQL Server, which keeps the column's type.
                default: return new ColumnType(Kind.NVarChar, 0);
            }

            // A column with no declared type gets its type from the row values, while SQL Server
            // takes it from the expression.
            Kind kind = Kind.NVarChar;
            bool seen = false;
            foreach (object[] row in rows)
            {
                object value = row[column];
                if (value == null || value is DBNull)
                    continue;
                Kind valueKind = value is long ? ((long)value >= int.MinValue && (long)value <= int.MaxValue ? Kind.Int : Kind.BigInt)
                    : value is double ? Kind.Float : value is byte[] ? Kind.VarBinary : Kind.NVarChar;
                kind = !seen ? valueKind : kind == valueKind ? kind
                    : (kind == Kind.Int || kind == Kind.BigInt) && (valueKind == Kind.Int || valueKind == Kind.BigInt) ? Kind.BigInt
                    : (kind == Kind.Int || kind == Kind.BigInt || kind == Kind.Float) && (valueKind == Kind.Int || valueKind == Kind.BigInt || valueKind == Kind.Float) ? Kind.Float
                    : Kind.NVarChar;
                seen = true;
            }
            return new ColumnType(kind, 0);
        }

        public void WriteTypeInfo(BinaryWriter writer, byte[] collation)
        {
            switch (kind)
            {
                case Kind.Int: writer.Write(new byte[] { 0x26, 4 }); break;
                case Kind.BigInt: writer.Write(new byte[] { 0x26, 8 }); break;
                case Kind.Bit: writer.Write(new byte[] { 0x68, 1 }); break;
                case Kind.Float: writer.Write(new byte[] { 0x6D, 8 }); break;
                // Precision is always 38 here, not the declared precision that SQL Server reports.
                case Kind.Decimal: writer.Write(new byte[] { 0x6A, 17, 38, scale }); break;
                case Kind.DateTime: writer.Write(new byte[] { 0x6F, 8 }); break;
                case Kind.NVarChar: writer.Write(new byte[] { 0xE7, 0xFF, 0xFF }); writer.Write(collation); break;
                case Kind.VarBinary: writer.Write(new byte[] { 0xA5, 0xFF, 0xFF }); break;
            }
        }

        public void WriteValue(BinaryWriter writer, object value)
        {
            bool isNull = value == null || value is DBNull;
            switch (kind)
            {
                case Kind.Int:
                case Kind.BigInt:
                case Kind.Bit:
                case Kind.Float:
                case Kind.Decimal:
                case Kind.DateTime:
                    if (isNull)
                    {
                        writer.Write((byte)0);
                        return;
                    }
                    break;
                default:
                    if (isNull)
                    {
                        writer.Write(-1L);
                        return;
                    }
                    break;
            }

            switch (kind)
            {
                case Kind.Int: writer.Write((byte)4); writer.Write(Convert.ToInt32(value, CultureInfo.InvariantCulture)); break;
                case Kind.BigInt: writer.Write((byte)8); writer.Write(Convert.ToInt64(value, CultureInfo.InvariantCulture)); break;
                case Kind.Bit: writer.Write((byte)1); writer.Write(Convert.ToBoolean(value, CultureInfo.InvariantCulture)); break;
                case Kind.Float: writer.Write((byte)8); writer.Write(Convert.ToDouble(value, CultureInfo.InvariantCulture)); break;
                case Kind.Decimal:
                    decimal number = Convert.ToDecimal(value, CultureInfo.InvariantCulture);
                    int[] bits = decimal.GetBits(decimal.Truncate(Math.Abs(decimal.Round(number, scale)) * (decimal)Math.Pow(10, scale)));
                    writer.Write((byte)17);
                    writer.Write((byte)(number < 0 ? 0 : 1));
                    writer.Write(bits[0]);
                    writer.Write(bits[1]);
                    writer.Write(bits[2]);
                    writer.Write(0);
                    break;
                case Kind.DateTime:
                    DateTime date = value is DateTime ? (DateTime)value : DateTime.Parse(Convert.ToString(value, CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
                    writer.Write((byte)8);
                    writer.Write((date.Date - new DateTime(1900, 1, 1)).Days);
                    writer.Write((uint)Math.Round(date.TimeOfDay.TotalMilliseconds * 0.3));
                    break;
                default:
                    byte[] bytes = kind == Kind.VarBinary && value is byte[] ? (byte[])value : Encoding.Unicode.GetBytes(ToText(value));
                    writer.Write((long)bytes.Length);
                    if (bytes.Length > 0)
                    {
                        writer.Write(bytes.Length);
                        writer.Write(bytes);
                    }
                    writer.Write(0);
                    break;
            }
        }

        private static string ToText(object value)
        {
            return value is DateTime ? ((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture) : Convert.ToString(value, CultureInfo.InvariantCulture);
        }
    }
}
