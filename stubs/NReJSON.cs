// Stand-in for NReJSON, which no registry here serves: the two IDatabase extension calls that
// M.Common's RedisHelper makes, sending RedisJSON's JSON.GET and JSON.SET through StackExchange.Redis.
using StackExchange.Redis;
using System.Linq;
using System.Threading.Tasks;

namespace NReJSON
{
    public class JsonSetResult
    {
        public bool IsSuccess { get; set; }
    }

    public static class DatabaseExtensions
    {
        public static Task<RedisResult> JsonGetAsync(this IDatabase db, RedisKey key, params string[] path)
        {
            return db.ExecuteAsync("JSON.GET", new object[] { key }.Concat(path).ToArray());
        }

        public static async Task<JsonSetResult> JsonSetAsync(this IDatabase db, RedisKey key, string json, string path)
        {
            RedisResult result = await db.ExecuteAsync("JSON.SET", key, path, json);
            return new JsonSetResult { IsSuccess = (string)result == "OK" };
        }
    }
}
