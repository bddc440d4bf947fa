/*
 * Wraps one process-wide StackExchange.Redis connection with string, RedisJSON and cache-aside
 * helpers. Every read of Instance rechecks the configuration and reconnects when Redis is enabled
 * and the connection is missing or down, logging a connection failure instead of throwing. Each
 * operation first checks IsConnected and, when it is false, returns null, false or default. The
 * cache-aside methods instead call the factory directly. Cached objects are stored as JSON text
 * through Newtonsoft.Json, and JsonIsNullOrEmpty decides which stored values count as a miss.
 */
using StackExchange.Redis;
using System;
using System.Configuration;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NReJSON;

namespace M.Common.Helpers
{
    public class RedisHelper
    {
        private static RedisHelper _instance;
        /// <summary>
        /// Stays null until a connect attempt returns, and is swapped on each reconnect.
        /// </summary>
        ConnectionMultiplexer _redis;

        /// <summary>
        /// False both before any connection exists and while the multiplexer reports itself
        /// disconnected.
        /// </summary>
        private bool IsConnected => _redis != null && _redis.IsConnected;

        /// <summary>
        /// Singleton connect
        /// </summary>
        public static RedisHelper Instance
        {
            get
            {
                // CompareExchange stores the new object only if none is set yet, so concurrent
                // first calls end up sharing one instance and any losing thread's object is
                // discarded.
                if (_instance == null) Interlocked.CompareExchange(ref _instance, new RedisHelper(), null);
                try
                {
                    string connectionString = ConfigurationManager.AppSettings["redis-config"];
                    // Reconnects only when UseRedis is exactly "1". With any other value _redis is
                    // left as it is, and the operations fall back to their disconnected results.
                    if (ConfigurationManager.AppSettings["UseRedis"] == "1" && (_instance._redis == null || !_instance._redis.IsConnected))
                    {
                        // The replaced connection is disposed once, even when two threads reconnect
                        // at the same time. IsConnected follows the live state of the connection.
                        Interlocked.Exchange(ref _instance._redis, ConnectionMultiplexer.Connect(connectionString ?? ""))?.Dispose();
                    }
                }
                catch (Exception ex)
                {
                    LogHelper.WriteLog("Lỗi connect: " + ex.Message + "|" + ex.StackTrace, "Common/ConnectRedis", 2);
                }
                // The instance is returned even after a failed connect, so callers depend on the
                // IsConnected check inside each method.
                return _instance;
            }
        }
        public async Task<string> Get(string key)
        {
            if (!IsConnected) return null;
            // A missing key converts to a null string.
            return await _redis.GetDatabase().StringGetAsync(key);
        }

        public async Task<bool> Set(string key, string value, int timeout = 30)
        {
            if (!IsConnected) return false;
            // timeout is in seconds and defaults to 30.
            return await _redis.GetDatabase().StringSetAsync(key, value, expiry: TimeSpan.FromSeconds(timeout));
        }
        public async Task<bool> Set(string key, string value, TimeSpan timexp)
        {
            if (!IsConnected) return false;
            return await _redis.GetDatabase().StringSetAsync(key, value, expiry: timexp);
        }

        public async Task<T> Get<T>(string key)
        {
            if (!IsConnected) return default(T);
            var data = await _redis.GetDatabase().StringGetAsync(key);
            // A missing or empty value gives default(T). Anything else is deserialized as JSON
            // into T.
            return !string.IsNullOrEmpty(data) ? JsonConvert.DeserializeObject<T>(data) : default(T);
        }

        public async Task<T> GetAsync<T>(string key, Func<Task<T>> func, TimeSpan timexp)
        {
            // Without a connection the factory runs on every call and nothing is stored.
            if (!IsConnected) return await func();
            var data = await _redis.GetDatabase().StringGetAsync(key);
            // A stored [], {}, "" or null counts as a miss, so such results are fetched again on
            // every call.
            if (string.IsNullOrEmpty(data) || JsonIsNullOrEmpty(data))
            {
                var entity = await func();
                // The fresh value is written as JSON with the given expiry. If the write reports
                // failure, the caller receives default(T) instead of the fetched value.
                return await SetAsync<T>(key, entity, timexp);
            }
            else
                return JsonConvert.DeserializeObject<T>(data);
        }


        /// <summary>
        /// Same flow as the overload above, but with a synchronous factory.
        /// </summary>
        public async Task<T> GetAsync<T>(string key, Func<T> func, TimeSpan timexp)
        {
            if (!IsConnected) return func();
            var data = await _redis.GetDatabase().StringGetAsync(key);
            if (string.IsNullOrEmpty(data) || JsonIsNullOrEmpty(data))
            {
                var entity = func();
                return await SetAsync(key, entity, timexp);
            }
            else
                return JsonConvert.DeserializeObject<T>(data);
        }

        /// <summary>
        /// Blocking form of the cache-aside read, using StringGet and the synchronous Set&lt;T&gt;.
        /// </summary>
        public T Get<T>(string key, Func<T> func, TimeSpan timexp)
        {
            if (!IsConnected) return func();
            var data = _redis.GetDatabase().StringGet(key);
            if (string.IsNullOrEmpty(data) || JsonIsNullOrEmpty(data))
            {
                var entity = func();
                return Set(key, entity, timexp);
            }
            else
                return JsonConvert.DeserializeObject<T>(data);
        }

        private async Task<T> SetAsync<T>(string key, T value, TimeSpan timexp)
        {
            if (!IsConnected) return default(T);
            // Returning the value itself after a successful write lets the cache-aside methods
            // pass it straight back.
            return await _redis.GetDatabase().StringSetAsync(key, JsonConvert.SerializeObject(value), timexp) ? value : default(T);
        }

        private T Set<T>(string key, T value, TimeSpan timexp)
        {
            if (!IsConnected) return default(T);
            return _redis.GetDatabase().StringSet(key, JsonConvert.SerializeObject(value), timexp) ? value : default(T);
        }

        public async Task<string> GetJson(string key, params string[] path)
        {
            if (!IsConnected) return null;
            // Reads through NReJSON's JSON commands at the given paths and casts the reply to
            // string.
            return (string)await _redis.GetDatabase().JsonGetAsync(key, path);
        }

        public async Task<bool> SetJson(string key, string json, string path)
        {
            if (!IsConnected) return false;
            // Success follows the IsSuccess flag of the result returned by NReJSON.
            return (await _redis.GetDatabase().JsonSetAsync(key, json, path)).IsSuccess;
        }
        public bool JsonIsNullOrEmpty(string json)
        {
            //check hết mọi dạng null, empty
            if (string.IsNullOrEmpty(json)) return true;
            // JToken.Parse throws on text that is not JSON, so a non-JSON value under a key makes
            // the cache-aside methods throw.
            var jtoken = JToken.Parse(json);
            return (jtoken == null
                     || (jtoken.Type == JTokenType.Array && !jtoken.HasValues)
                     || (jtoken.Type == JTokenType.Object && !jtoken.HasValues)
                     || (jtoken.Type == JTokenType.String && jtoken.ToString() == String.Empty)
                     || (jtoken.Type == JTokenType.Null));
        }
    }
}
