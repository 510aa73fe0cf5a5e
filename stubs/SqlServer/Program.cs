// Stand-in for Microsoft SQL Server, which can't be had here: it is not SQL Server. It listens on
// 127.0.0.1, speaks as much of the TDS protocol as Mono's System.Data.SqlClient uses (pre-login
// without encryption, login, RPC calls of stored procedures with named parameters, result sets,
// errors) and hands each procedure call on to MariaDB as CALL name(...), through MySqlConnector.
// A MariaDB procedure names its parameters as the SQL Server callers do with the prefix p_
// (@Login arrives in p_Login); a parameter that is not sent, or is sent as a C# null, is NULL.
//
// Usage: SqlServer <port> <MySqlConnector connection string of the MariaDB database>
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using MySqlConnector;

namespace SqlServerStandIn
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 14330;
            string mariaDb = args.Length > 1 ? args[1] : "Server=127.0.0.1;User ID=root;Database=GpsDb";
            // Only clients on the same machine can connect, because the listener binds to the
            // loopback address alone. SQL Server listens on whatever addresses and port it is
            // configured for.
            TcpListener listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Console.WriteLine("SQL Server stand-in on 127.0.0.1:" + port);
            while (true)
            {
                Session session = new Session(listener.AcceptTcpClient(), mariaDb);
                new Thread(session.Run) { IsBackground = true }.Start();
            }
        }
    }

    /// <summary>One client connection: reads TDS messages and answers each.</summary>
    internal class Session
    {
        private const int PacketSize = 4096;
        private static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };

        private readonly TcpClient client;
        private readonly Stream stream;
        private readonly string connectionString;
        private MySqlConnection db;

        public Session(TcpClient client, string connectionString)
        {
            this.client = client;
            this.stream = client.GetStream();
            this.connectionString = connectionString;
        }

        public void Run()
        {
            try
            {
                byte type;
                byte[] message;
                while ((message = ReadMessage(out type)) != null)
                {
                    // The login is always acknowledged whatever user and password it carries,
                    // whereas SQL Server checks them. Any message type other than pre-login,
                    // login, RPC and attention, a SQL batch for instance, gets an error here,
                    // while SQL Server would run it.
                    if (type == 0x12) Send(PreLoginAnswer());
                    else if (type == 0x10) Send(LoginAnswer());
                    else if (type == 0x03) Send(Rpc(message));
                    else if (type == 0x06) Send(Done(0xFD, 0x0020, 0));
                    else Send(Failure(40000, "Only stored procedure calls are served."));
                }
            }
            catch (IOException) { }
            catch (SocketException) { }
            finally
            {
                if (db != null) db.Dispose();
                client.Close();
            }
        }

        /// <summary>A whole message, its packets joined; null when the client closed.</summary>
        private byte[] ReadMessage(out byte type)
        {
            MemoryStream body = new MemoryStream();
            byte[] header = new byte[8];
            type = 0;
            while (true)
            {
                if (!ReadFully(header, body.Length == 0)) return null;
                type = header[0];
                int length = (header[2] << 8) | header[3];
                byte[] data = new byte[length - 8];
                if (!ReadFully(data, false)) return null;
                body.Write(data, 0, data.Length);
                if ((header[1] & 0x01) != 0) return body.ToArray();
            }
        }

        private bool ReadFully(byte[] buffer, bool closeAllowed)
        {
            int read = 0;
            while (read < buffer.Length)
            {
                int n = stream.Read(buffer, read, buffer.Length - read);
                if (n == 0)
                {
                    if (read == 0 && closeAllowed) return false;
                    throw new IOException("connection closed inside a packet");
                }
                read += n;
            }
            return true;
        }

        private void Send(byte[] payload)
        {
            int offset = 0;
            byte packetId = 1;
            do
            {
                int size = Math.Min(PacketSize - 8, payload.Length - offset);
                bool last = offset + size == payload.Length;
                byte[] packet = new byte[size + 8];
                packet[0] = 0x04;
                packet[1] = (byte)(last ? 0x01 : 0x00);
                packet[2] = (byte)((size + 8) >> 8);
                packet[3] = (byte)(size + 8);
                packet[6] = packetId++;
                Buffer.BlockCopy(payload, offset, packet, 8, size);
                stream.Write(packet, 0, packet.Length);
                offset += size;
            } while (offset < payload.Length);
            stream.Flush();
        }

        private static byte[] PreLoginAnswer()
        {
            // VERSION, ENCRYPTION (0x02: not supported, so no TLS), INSTOPT, THREADID, MARS.
            byte[][] options =
            {
                new byte[] { 15, 0, 0x07, 0xD0, 0, 0 },
                new byte[] { 0x02 },
                new byte[] { 0x00 },
                new byte[0],
                new byte[] { 0x00 },
            };
            MemoryStream ms = new MemoryStream();
            int offset = options.Length * 5 + 1;
            for (int i = 0; i < options.Length; i++)
            {
                ms.WriteByte((byte)i);
                ms.WriteByte((byte)(offset >> 8));
                ms.WriteByte((byte)offset);
                ms.WriteByte(0);
                ms.WriteByte((byte)options[i].Length);
                offset += options[i].Length;
            }
            ms.WriteByte(0xFF);
            foreach (byte[] option in options) ms.Write(option, 0, option.Length);
            return ms.ToArray();
        }

        private static byte[] LoginAnswer()
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter w = new BinaryWriter(ms);
            string program = "SqlServer stand-in";
            w.Write((byte)0xAD);
            w.Write((ushort)(1 + 4 + 1 + program.Length * 2 + 4));
            w.Write((byte)1);
            w.Write(new byte[] { 0x74, 0x00, 0x00, 0x04 });
            WriteBVarchar(w, program);
            w.Write(new byte[] { 15, 0, 0x07, 0xD0 });
            w.Write((byte)0xE3);
            w.Write((ushort)(1 + 1 + Collation.Length + 1));
            w.Write((byte)7);
            w.Write((byte)Collation.Length);
            w.Write(Collation);
            w.Write((byte)0);
            w.Write(Done(0xFD, 0, 0));
            return ms.ToArray();
        }

        private static byte[] Done(byte token, ushort status, long count)
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter w = new BinaryWriter(ms);
            w.Write(token);
            w.Write(status);
            w.Write((ushort)0);
            w.Write(count);
            return ms.ToArray();
        }

        private static byte[] Failure(int number, string message)
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter w = new BinaryWriter(ms);
            w.Write((byte)0xAA);
            byte[] text = Encoding.Unicode.GetBytes(message);
            string server = "127.0.0.1";
            w.Write((ushort)(4 + 1 + 1 + 2 + text.Length + 1 + server.Length * 2 + 1 + 4));
            w.Write(number);
            w.Write((byte)1);
            w.Write((byte)16);
            w.Write((ushort)message.Length);
            w.Write(text);
            WriteBVarchar(w, server);
            WriteBVarchar(w, "");
            w.Write(0);
            w.Write(Done(0xFE, 0x0002, 0));
            return ms.ToArray();
        }

        private static void WriteBVarchar(BinaryWriter w, string s)
        {
            w.Write((byte)s.Length);
            w.Write(Encoding.Unicode.GetBytes(s));
        }

        // ---- RPC: the stored procedure call ----

        private byte[] Rpc(byte[] m)
        {
            string procedure;
            Dictionary<string, object> values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            try
            {
                int pos = BitConverter.ToInt32(m, 0); // skip ALL_HEADERS
                int nameLength = BitConverter.ToUInt16(m, pos);
                pos += 2;
                // Calls by procedure ID are refused here, although SQL Server accepts them for its
                // system procedures.
                if (nameLength == 0xFFFF) return Failure(40000, "Procedure IDs are not served.");
                procedure = Encoding.Unicode.GetString(m, pos, nameLength * 2);
                pos += nameLength * 2 + 2; // name, option flags
                while (pos < m.Length)
                {
                    int n = m[pos++];
                    string name = Encoding.Unicode.GetString(m, pos, n * 2).TrimStart('@');
                    pos += n * 2;
                    byte status = m[pos++];
                    object value = ReadValue(m, ref pos);
                    // Status 0x02 asks for the procedure's default: not supplied.
                    if ((status & 0x02) == 0) values[name] = value;
                }
            }
            catch (Exception ex)
            {
                return Failure(40000, "Malformed RPC request: " + ex.Message);
            }

            try
            {
                return Call(procedure, values);
            }
            catch (MySqlException ex)
            {
                return Failure(50000, ex.Message);
            }
            catch (CallException ex)
            {
                return Failure(ex.Number, ex.Message);
            }
        }

        private static object ReadValue(byte[] m, ref int pos)
        {
            byte type = m[pos++];
            switch (type)
            {
                case 0xE7: // NVARCHAR
                case 0xEF: // NCHAR
                case 0xA7: // VARCHAR
                case 0xAF: // CHAR
                {
                    int max = BitConverter.ToUInt16(m, pos);
                    // The collation sent with the parameter is skipped, so VARCHAR and CHAR values
                    // are always decoded as Latin-1. SQL Server decodes them by the collation's
                    // code page.
                    pos += 2 + 5; // max length, collation
                    Encoding encoding = type == 0xE7 || type == 0xEF ? Encoding.Unicode : Encoding.Latin1;
                    if (max == 0xFFFF) return ReadPlp(m, ref pos, encoding);
                    int length = BitConverter.ToUInt16(m, pos);
                    pos += 2;
                    if (length == 0xFFFF) return null;
                    string s = encoding.GetString(m, pos, length);
                    pos += length;
                    return s;
                }
                case 0x26: // INTN
                case 0x68: // BITN
                case 0x6F: // DATETIMEN
                case 0x6D: // FLTN
                case 0x24: // GUID
                {
                    pos++; // max length
                    int length = m[pos++];
                    int start = pos;
                    pos += length;
                    if (length == 0) return null;
                    if (type == 0x68) return m[start] != 0;
                    if (type == 0x24) return new Guid(new ReadOnlySpan<byte>(m, start, 16)).ToString();
                    if (type == 0x6D) return length == 4 ? BitConverter.ToSingle(m, start) : BitConverter.ToDouble(m, start);
                    if (type == 0x6F)
                    {
                        if (length == 4)
                            return new DateTime(1900, 1, 1).AddDays(BitConverter.ToUInt16(m, start)).AddMinutes(BitConverter.ToUInt16(m, start + 2));
                        return new DateTime(1900, 1, 1).AddDays(BitConverter.ToInt32(m, start))
                            .AddMilliseconds(Math.Round(BitConverter.ToUInt32(m, start + 4) * 10 / 3.0));
                    }
                    switch (length)
                    {
                        case 1: return (int)m[start];
                        case 2: return (int)BitConverter.ToInt16(m, start);
                        case 4: return BitConverter.ToInt32(m, start);
                        default: return BitConverter.ToInt64(m, start);
                    }
                }
                default:
                    // Other parameter types, such as decimal or binary ones, are refused here,
                    // though SQL Server accepts them.
                    throw new NotSupportedException("parameter type 0x" + type.ToString("X2"));
            }
        }

        private static string ReadPlp(byte[] m, ref int pos, Encoding encoding)
        {
            ulong total = BitConverter.ToUInt64(m, pos);
            pos += 8;
            if (total == ulong.MaxValue) return null;
            MemoryStream data = new MemoryStream();
            while (true)
            {
                int chunk = BitConverter.ToInt32(m, pos);
                pos += 4;
                if (chunk == 0) break;
                data.Write(m, pos, chunk);
                pos += chunk;
            }
            return encoding.GetString(data.ToArray());
        }

        private static readonly Dictionary<string, List<string>> parameterNames = new Dictionary<string, List<string>>(StringComparer.OrdinalIgnoreCase);

        /// <summary>The procedure's parameter names in order, from MariaDB's catalogue.</summary>
        private List<string> Parameters(string procedure)
        {
            lock (parameterNames)
            {
                List<string> names;
                if (parameterNames.TryGetValue(procedure, out names)) return names;
                MySqlCommand exists = new MySqlCommand("SELECT COUNT(*) FROM information_schema.ROUTINES WHERE ROUTINE_SCHEMA = DATABASE() AND ROUTINE_TYPE = 'PROCEDURE' AND ROUTINE_NAME = @name", db);
                exists.Parameters.AddWithValue("@name", procedure);
                if (Convert.ToInt32(exists.ExecuteScalar()) == 0)
                    throw new CallException(2812, "Could not find stored procedure '" + procedure + "'.");
                MySqlCommand cmd = new MySqlCommand("SELECT PARAMETER_NAME FROM information_schema.PARAMETERS WHERE SPECIFIC_SCHEMA = DATABASE() AND SPECIFIC_NAME = @name AND ROUTINE_TYPE = 'PROCEDURE' ORDER BY ORDINAL_POSITION", db);
                cmd.Parameters.AddWithValue("@name", procedure);
                names = new List<string>();
                using (MySqlDataReader r = cmd.ExecuteReader())
                    while (r.Read()) names.Add(r.GetString(0));
                parameterNames[procedure] = names;
                return names;
            }
        }

        private byte[] Call(string procedure, Dictionary<string, object> values)
        {
            // Any schema or database prefix is dropped, so dbo.Name and other.Name reach the same
            // MariaDB procedure. SQL Server resolves them as separate objects.
            procedure = procedure.Substring(procedure.LastIndexOf('.') + 1).Trim('[', ']');
            if (db == null)
            {
                db = new MySqlConnection(connectionString);
                db.Open();
            }
            List<string> names = Parameters(procedure);
            MySqlCommand cmd = new MySqlCommand("", db);
            StringBuilder sql = new StringBuilder("CALL `" + procedure.Replace("`", "") + "`(");
            HashSet<string> known = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            for (int i = 0; i < names.Count; i++)
            {
                string name = names[i].StartsWith("p_") ? names[i].Substring(2) : names[i];
                known.Add(name);
                object value;
                values.TryGetValue(name, out value);
                sql.Append(i == 0 ? "@p0" : ", @p" + i);
                // A parameter that is not sent gets NULL. SQL Server would use the procedure's
                // declared default, or fail when there is none.
                cmd.Parameters.AddWithValue("@p" + i, value ?? DBNull.Value);
            }
            foreach (string name in values.Keys)
                if (!known.Contains(name))
                    throw new CallException(8145, "@" + name + " is not a parameter for procedure " + procedure + ".");
            cmd.CommandText = sql.Append(")").ToString();

            MemoryStream ms = new MemoryStream();
            BinaryWriter w = new BinaryWriter(ms);
            int affected;
            using (MySqlDataReader reader = cmd.ExecuteReader())
            {
                do
                {
                    if (reader.FieldCount > 0) WriteResultSet(w, reader);
                } while (reader.NextResult());
                reader.Close();
                affected = Math.Max(reader.RecordsAffected, 0);
            }
            w.Write((byte)0x79);
            w.Write(0);
            w.Write(Done(0xFE, 0x0010, affected));
            return ms.ToArray();
        }

        /// <summary>A call refused with SQL Server's error number.</summary>
        private class CallException : Exception
        {
            public readonly int Number;

            public CallException(int number, string message) : base(message)
            {
                Number = number;
            }
        }

        private enum Column { Int, BigInt, Bit, DateTime, Float, Text }

        private static void WriteResultSet(BinaryWriter w, MySqlDataReader reader)
        {
            int count = reader.FieldCount;
            Column[] columns = new Column[count];
            w.Write((byte)0x81);
            w.Write((ushort)count);
            for (int i = 0; i < count; i++)
            {
                Type t = reader.GetFieldType(i);
                if (t == typeof(int) || t == typeof(short) || t == typeof(sbyte) || t == typeof(byte) || t == typeof(ushort)) columns[i] = Column.Int;
                else if (t == typeof(long) || t == typeof(uint) || t == typeof(ulong)) columns[i] = Column.BigInt;
                else if (t == typeof(bool)) columns[i] = Column.Bit;
                else if (t == typeof(DateTime)) columns[i] = Column.DateTime;
                else if (t == typeof(double) || t == typeof(float) || t == typeof(decimal)) columns[i] = Column.Float;
                else columns[i] = Column.Text;
                w.Write(0);          // user type
                w.Write((ushort)1);  // nullable
                switch (columns[i])
                {
                    case Column.Int: w.Write(new byte[] { 0x26, 4 }); break;
                    case Column.BigInt: w.Write(new byte[] { 0x26, 8 }); break;
                    case Column.Bit: w.Write(new byte[] { 0x68, 1 }); break;
                    case Column.DateTime: w.Write(new byte[] { 0x6F, 8 }); break;
                    case Column.Float: w.Write(new byte[] { 0x6D, 8 }); break;
                    // Every other column goes out as nvarchar(max), short strings included. The
                    // column metadata a reader sees therefore differs from a SQL Server column of
                    // a sized type.
                    default: w.Write(new byte[] { 0xE7, 0xFF, 0xFF }); w.Write(Collation); break;
                }
                WriteBVarchar(w, reader.GetName(i));
            }

            long rows = 0;
            while (reader.Read())
            {
                rows++;
                w.Write((byte)0xD1);
                for (int i = 0; i < count; i++)
                {
                    object v = reader.GetValue(i);
                    if (v == null || v is DBNull)
                    {
                        // NULL: the PLP null for text, a zero length for the others.
                        if (columns[i] == Column.Text) w.Write(ulong.MaxValue);
                        else w.Write((byte)0);
                        continue;
                    }
                    switch (columns[i])
                    {
                        case Column.Int: w.Write((byte)4); w.Write(Convert.ToInt32(v)); break;
                        case Column.BigInt: w.Write((byte)8); w.Write(Convert.ToInt64(v)); break;
                        case Column.Bit: w.Write((byte)1); w.Write((byte)((bool)v ? 1 : 0)); break;
                        case Column.DateTime:
                            DateTime d = (DateTime)v;
                            w.Write((byte)8);
                            w.Write((int)(d.Date - new DateTime(1900, 1, 1)).TotalDays);
                            w.Write((uint)Math.Round(d.TimeOfDay.TotalMilliseconds * 0.3));
                            break;
                        case Column.Float: w.Write((byte)8); w.Write(Convert.ToDouble(v)); break;
                        default:
                            string s = v is byte[] b ? Encoding.UTF8.GetString(b) : Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture);
                            byte[] data = Encoding.Unicode.GetBytes(s);
                            w.Write((ulong)data.Length);
                            if (data.Length > 0) { w.Write(data.Length); w.Write(data); }
                            w.Write(0);
                            break;
                    }
                }
            }
            w.Write(Done(0xFF, 0x0011, rows));
        }
    }
}
