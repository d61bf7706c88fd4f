// Stand-in for SQL Server: a small server that speaks SQL Server's wire protocol (TDS 7.4) on
// 127.0.0.1 and hands the SQL, translated from the T-SQL that this project uses, to SQLite.
// Usage: mono SqlServerStandIn.exe PORT DATA_FOLDER SCHEMA_SCRIPT
using System;
using System.Threading;

namespace SqlServerStandIn
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length != 3)
            {
                Console.Error.WriteLine("Usage: SqlServerStandIn.exe PORT DATA_FOLDER SCHEMA_SCRIPT");
                return 2;
            }

            TdsServer server = new TdsServer(int.Parse(args[0]), args[1], args[2]);
            server.Start();
            Console.WriteLine("SQL Server stand-in listening on 127.0.0.1:" + server.Port);
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
