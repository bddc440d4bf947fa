// Stand-in for Enyim.Caching (EnyimMemcached), which no registry here serves: a small client of
// memcached's text protocol on localhost:11211, memcached's default port, with only the members
// that M.Common's CacheHelper calls. Values are stored as JSON text.
using Newtonsoft.Json;
using System;
using System.IO;
using System.Net.Sockets;
using System.Text;

namespace Enyim.Caching.Memcached
{
    public enum StoreMode
    {
        Set
    }
}

namespace Enyim.Caching
{
    public class MemcachedClient : IDisposable
    {
        private readonly TcpClient client = new TcpClient("localhost", 11211);
        private readonly StreamReader reader;

        public MemcachedClient()
        {
            reader = new StreamReader(client.GetStream(), Encoding.UTF8);
        }

        public bool Store(Memcached.StoreMode mode, string key, object value, DateTime expiresAt)
        {
            string json = JsonConvert.SerializeObject(value);
            // An expiry this far past 30 days is read by memcached as an absolute Unix time.
            long exptime = new DateTimeOffset(expiresAt).ToUnixTimeSeconds();
            Send(mode.ToString().ToLowerInvariant() + " " + key + " 0 " + exptime + " " + Encoding.UTF8.GetByteCount(json) + "\r\n" + json + "\r\n");
            return reader.ReadLine() == "STORED";
        }

        public T Get<T>(string key)
        {
            Send("get " + key + "\r\n");
            // A hit is "VALUE <key> <flags> <bytes>", the data line, then "END"; a miss is "END".
            if (!reader.ReadLine().StartsWith("VALUE ")) return default(T);
            string json = reader.ReadLine();
            reader.ReadLine();
            return JsonConvert.DeserializeObject<T>(json);
        }

        private void Send(string command)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(command);
            client.GetStream().Write(bytes, 0, bytes.Length);
        }

        public void Dispose()
        {
            client.Dispose();
        }
    }
}
