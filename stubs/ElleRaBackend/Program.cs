// Stand-in for the ElleRa REST backend (the servers in URLConstants cannot be had).
// It serves only what the client calls: POST /auth/login, POST /auth/reg, GET /Test/Get
// and DELETE /UsersAdmin/Delete, with users and issued tokens held in memory.
using System;
using System.IO;
using System.Linq;
using System.Threading;

namespace ElleRaBackend
{
    public static class Program
    {
        /// <summary>
        /// dotnet run --project stubs/ElleRaBackend -- port users-file ("email password" a line)
        /// </summary>
        public static void Main(string[] args)
        {
            var users = File.ReadAllLines(args[1])
                .Select(line => line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries))
                .Where(pair => pair.Length == 2)
                .ToDictionary(pair => pair[0], pair => pair[1]);

            var backend = new Backend(int.Parse(args[0]), users);
            var stopped = new ManualResetEventSlim();
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; stopped.Set(); };

            backend.Start();
            Console.WriteLine($"Backend stand-in listening on http://127.0.0.1:{args[0]} ({users.Count} users), Ctrl+C stops it");
            stopped.Wait();
            backend.Stop();
        }
    }
}
