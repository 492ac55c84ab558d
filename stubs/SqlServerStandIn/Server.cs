// The TDS side of the SQL Server stand-in (see Program.cs): one thread a connection.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace SqlServerStandIn
{
    public class Server
    {
        private const byte Rpc = 0x03, Reply = 0x04, Login7 = 0x10, PreLogin = 0x12;
        private const byte TokenError = 0xAA, TokenLoginAck = 0xAD, TokenEnvChange = 0xE3, TokenReturnStatus = 0x79;
        private const byte TokenDone = 0xFD, TokenDoneProc = 0xFE;
        private const ushort DoneError = 0x02;
        private const int PacketSize = 4096;

        private readonly TcpListener listener;
        private readonly string user, password, dataFolder, backupFolder;

        public Server(IPAddress address, int port, string user, string password, string dataFolder, string backupFolder)
        {
            listener = new TcpListener(address, port);
            this.user = user;
            this.password = password;
            this.dataFolder = dataFolder;
            this.backupFolder = backupFolder;
        }

        /// <summary>The port listened on; a free one when 0 was asked for.</summary>
        public int Port { get { return ((IPEndPoint)listener.LocalEndpoint).Port; } }

        public void Start()
        {
            listener.Start();
            Thread accept = new Thread(() =>
            {
                while (true)
                {
                    TcpClient client;
                    try { client = listener.AcceptTcpClient(); }
                    catch (Exception) { return; }
                    new Thread(() => Serve(client)) { IsBackground = true }.Start();
                }
            });
            accept.IsBackground = true;
            accept.Start();
        }

        public void Stop()
        {
            listener.Stop();
        }

        private void Serve(TcpClient client)
        {
            using (client)
            using (NetworkStream stream = client.GetStream())
            {
                try
                {
                    byte type;
                    byte[] message;
                    while ((message = ReadMessage(stream, out type)) != null)
                    {
                        Tokens reply = new Tokens();
                        bool keepOpen = true;
                        switch (type)
                        {
                            // Only PRELOGIN, LOGIN7 and RPC messages are answered. A SQL batch or
                            // any other message type ends the connection without a reply, whereas
                            // SQL Server would run the batch.
                            case PreLogin: reply = PreLoginReply(); break;
                            case Login7: keepOpen = Login(message, reply); break;
                            case Rpc: RunRpc(message, reply); break;
                            default: return;
                        }
                        Send(stream, reply.ToArray());
                        if (!keepOpen)
                            return;
                    }
                }
                catch (IOException)
                {
                }
            }
        }

        private static byte[] ReadMessage(Stream stream, out byte type)
        {
            MemoryStream message = new MemoryStream();
            byte[] header = new byte[8];
            type = 0;
            do
            {
                if (!ReadFully(stream, header, 8))
                    return null;
                type = header[0];
                byte[] body = new byte[((header[2] << 8) | header[3]) - 8];
                if (!ReadFully(stream, body, body.Length))
                    return null;
                message.Write(body, 0, body.Length);
            }
            while ((header[1] & 0x01) == 0);
            return message.ToArray();
        }

        private static bool ReadFully(Stream stream, byte[] buffer, int count)
        {
            for (int read = 0, n; read < count; read += n)
                if ((n = stream.Read(buffer, read, count - read)) == 0)
                    return false;
            return true;
        }

        private static void Send(Stream stream, byte[] data)
        {
            byte packetId = 1;
            int offset = 0;
            do
            {
                int length = Math.Min(PacketSize - 8, data.Length - offset);
                bool last = offset + length == data.Length;
                byte[] packet = new byte[length + 8];
                packet[0] = Reply;
                packet[1] = (byte)(last ? 0x01 : 0x00);
                packet[2] = (byte)((length + 8) >> 8);
                packet[3] = (byte)(length + 8);
                packet[6] = packetId++;
                Array.Copy(data, offset, packet, 8, length);
                stream.Write(packet, 0, packet.Length);
                offset += length;
            }
            while (offset < data.Length);
        }

        /// <summary>
        /// Version 15.0.2000, encryption not supported (so no TLS follows), instance ok, no MARS.
        /// </summary>
        private static Tokens PreLoginReply()
        {
            Tokens reply = new Tokens();
            // Always reports that encryption is not supported, so, unlike SQL Server, no TLS is
            // ever negotiated, and a client that requires encryption cannot connect.
            reply.Bytes(0x00, 0x00, 21, 0x00, 0x06, 0x01, 0x00, 27, 0x00, 0x01, 0x02, 0x00, 28, 0x00, 0x01, 0x04, 0x00, 29, 0x00, 0x01, 0xFF);
            reply.Bytes(15, 0, 0x07, 0xD0, 0, 0, 0x02, 0x00, 0x00);
            return reply;
        }

        private static ushort U16(byte[] data, int offset)
        {
            return BitConverter.ToUInt16(data, offset);
        }

        private static string LoginString(byte[] login, int field)
        {
            return Encoding.Unicode.GetString(login, U16(login, field), U16(login, field + 2) * 2);
        }

        private bool Login(byte[] login, Tokens reply)
        {
            string loginUser = LoginString(login, 40);
            byte[] secret = new byte[U16(login, 46) * 2];
            for (int i = 0; i < secret.Length; i++)
            {
                int b = login[U16(login, 44) + i] ^ 0xA5;
                secret[i] = (byte)((b << 4) | (b >> 4));
            }
            if (loginUser != user || Encoding.Unicode.GetString(secret) != password)
            {
                reply.Error(18456, 1, 14, "Login failed for user '" + loginUser + "'.");
                reply.Done(TokenDone, DoneError);
                return false;
            }
            string database = LoginString(login, 68);
            // The requested database is accepted without checking that it exists. SQL Server
            // refuses the login for an unknown database.
            reply.EnvChange(1, database.Length == 0 ? "master" : database, "master");
            reply.Byte(TokenEnvChange).UShort(8).Bytes(7, 5, 0x09, 0x04, 0xD0, 0x00, 0x34, 0);
            reply.EnvChange(4, BitConverter.ToInt32(login, 8).ToString(), PacketSize.ToString());
            string name = "SqlServerStandIn";
            reply.Byte(TokenLoginAck).UShort(10 + name.Length * 2).Bytes(1, 0x74, 0x00, 0x00, 0x04).BVarChar(name).Bytes(15, 0, 0x07, 0xD0);
            reply.Done(TokenDone, 0);
            return true;
        }

        /// <summary>
        /// Runs the sp_executesql call that UNIBackupSQL sends: the statement, the parameter
        /// declarations, then @DbName and @BackupFile, all NVARCHAR. Anything else ends the
        /// connection.
        /// </summary>
        private void RunRpc(byte[] rpc, Tokens reply)
        {
            int pos = BitConverter.ToInt32(rpc, 0);
            // Only the sp_executesql procedure id is accepted. Any other RPC throws, which closes
            // the connection, where SQL Server would return an error token.
            if (U16(rpc, pos) != 0xFFFF || U16(rpc, pos + 2) != 10)
                throw new IOException("only sp_executesql is served");
            pos += 6;
            string statement = null;
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            while (pos < rpc.Length)
            {
                string name = Encoding.Unicode.GetString(rpc, pos + 1, rpc[pos] * 2);
                pos += 1 + rpc[pos] * 2 + 1;
                if (rpc[pos] != 0xE7)
                    throw new IOException("parameter type 0x" + rpc[pos].ToString("X2") + " is not supported");
                pos += 1 + 2 + 5;
                int length = U16(rpc, pos);
                string value = Encoding.Unicode.GetString(rpc, pos + 2, length);
                pos += 2 + length;
                statement = statement ?? value;
                parameters[name] = value;
            }
            Match match = Statement.Match(statement);
            if (!match.Success)
                throw new IOException("statement not served: " + statement);
            if (Run(match.Groups[1].Value == "BACKUP", parameters[match.Groups[2].Value], parameters[match.Groups[3].Value], reply))
            {
                reply.Byte(TokenReturnStatus).Bytes(0, 0, 0, 0);
                reply.Done(TokenDoneProc, 0);
            }
            else
            {
                reply.Done(TokenDoneProc, DoneError);
            }
        }

        private static readonly Regex Statement = new Regex(@"^(BACKUP|RESTORE) DATABASE (@\w+) (?:TO|FROM) DISK = (@\w+)");

        /// <summary>
        /// Backs up or restores a database by copying its file. Errors go into reply, and false
        /// is returned.
        /// </summary>
        private bool Run(bool backup, string database, string file, Tokens reply)
        {
            // A backup is a plain byte copy of <name>.mdf rather than a SQL Server backup set, and
            // a restore overwrites that file with the copy. Text after the DISK parameter, such as
            // WITH options, is never read.
            string databaseFile = Path.Combine(dataFolder, database + ".mdf");
            string backupFile = Path.IsPathRooted(file) ? file : Path.Combine(backupFolder, file);
            if (backup && !File.Exists(databaseFile))
            {
                reply.Error(911, 11, 16, "Database '" + database + "' does not exist. Make sure that the name is entered correctly.");
            }
            else if (!backup && !File.Exists(backupFile))
            {
                reply.Error(3201, 2, 16, "Cannot open backup device '" + backupFile + "'. Operating system error 2(The system cannot find the file specified.).");
            }
            else
            {
                try
                {
                    if (backup)
                        File.Copy(databaseFile, backupFile, true);
                    else
                        File.Copy(backupFile, databaseFile, true);
                    return true;
                }
                catch (Exception e)
                {
                    reply.Error(3201, 1, 16, "Cannot open backup device '" + backupFile + "'. Operating system error (" + e.Message + ").");
                }
            }
            reply.Error(3013, 1, 16, (backup ? "BACKUP" : "RESTORE") + " DATABASE is terminating abnormally.");
            return false;
        }

        /// <summary>Builds the tokens of one reply message.</summary>
        private class Tokens
        {
            private readonly MemoryStream data = new MemoryStream();

            public Tokens Byte(byte b) { data.WriteByte(b); return this; }
            public Tokens Bytes(params byte[] bytes) { data.Write(bytes, 0, bytes.Length); return this; }
            public Tokens UShort(int value) { return Bytes(BitConverter.GetBytes((ushort)value)); }
            public Tokens Int(int value) { return Bytes(BitConverter.GetBytes(value)); }
            public Tokens BVarChar(string text) { Byte((byte)text.Length); return Bytes(Encoding.Unicode.GetBytes(text)); }
            public Tokens UsVarChar(string text) { UShort(text.Length); return Bytes(Encoding.Unicode.GetBytes(text)); }

            public void EnvChange(byte type, string newValue, string oldValue)
            {
                Byte(TokenEnvChange).UShort(3 + (newValue.Length + oldValue.Length) * 2).Byte(type).BVarChar(newValue).BVarChar(oldValue);
            }

            /// <summary>An ERROR token.</summary>
            public void Error(int number, byte state, byte severity, string text)
            {
                string server = Environment.MachineName;
                Byte(TokenError).UShort(4 + 1 + 1 + 2 + text.Length * 2 + 1 + server.Length * 2 + 1 + 4);
                Int(number).Byte(state).Byte(severity).UsVarChar(text).BVarChar(server).BVarChar(string.Empty).Int(1);
            }

            public void Done(byte token, ushort status)
            {
                Byte(token).UShort(status).UShort(0).Bytes(new byte[8]);
            }

            public byte[] ToArray() { return data.ToArray(); }
        }
    }
}
