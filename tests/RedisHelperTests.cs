/*
 * Exercises RedisHelper.Instance against a live server. It covers plain strings with and without
 * expiry, typed reads of stored JSON, read-through loaders that fill the cache on a miss,
 * RedisJSON documents read whole or by path, and the JSON forms counted as empty. Each test uses
 * fresh random keys, so runs don't see each other's data.
 */
using M.Common.Helpers;
using Newtonsoft.Json.Linq;
using System;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

namespace M.Common.Tests
{
    /// <summary>
    /// Runs against the Garnet server that tests/run.sh starts on the address in App.config.
    /// </summary>
    public class RedisHelperTests
    {
        /// <summary>
        /// The "test:" prefix and a GUID without hyphens keep keys distinct across tests and runs.
        /// </summary>
        private static string NewKey()
        {
            return "test:" + Guid.NewGuid().ToString("N");
        }

        [Fact]
        public async Task Strings_SetThenGet_AndExpire()
        {
            var key = NewKey();
            Assert.True(await RedisHelper.Instance.Set(key, "giá trị"));
            Assert.Equal("giá trị", await RedisHelper.Instance.Get(key));

            Assert.True(await RedisHelper.Instance.Set(key, "ngắn", TimeSpan.FromSeconds(1)));
            Assert.Equal("ngắn", await RedisHelper.Instance.Get(key));
            // Waiting 1.5 seconds leaves half a second past the one-second expiry before the key
            // is read again.
            await Task.Delay(1500);
            Assert.Null(await RedisHelper.Instance.Get(key));

            // A link that drops after connecting reads as no cache instead of throwing.
            var cache = RedisHelper.Instance;
            ((IDisposable)typeof(RedisHelper).GetField("_redis", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(cache)).Dispose();
            Assert.Null(await cache.Get(key));
            Assert.False(await cache.Set(key, "x"));
        }

        [Fact]
        public async Task GetTyped_ReadsStoredJson_OrDefault()
        {
            var key = NewKey();
            await RedisHelper.Instance.Set(key, "{\"FileName\":\"a.pdf\",\"ErrorCode\":\"01\"}");
            // The stored text is deserialized into the requested type; a missing key gives the
            // type's default, null for a class and 0 for int.
            var value = await RedisHelper.Instance.Get<FileUploadInfo>(key);
            Assert.Equal("a.pdf", value.FileName);
            Assert.Equal("01", value.ErrorCode);
            Assert.Null(await RedisHelper.Instance.Get<FileUploadInfo>(NewKey()));
            Assert.Equal(0, await RedisHelper.Instance.Get<int>(NewKey()));
        }

        [Fact]
        public async Task Loaders_RunOnlyOnAMiss()
        {
            var calls = 0;
            var expiry = TimeSpan.FromMinutes(1);
            var asyncKey = NewKey();
            Func<Task<int[]>> asyncLoader = () => { calls++; return Task.FromResult(new[] { 1, 2 }); };
            Assert.Equal(new[] { 1, 2 }, await RedisHelper.Instance.GetAsync(asyncKey, asyncLoader, expiry));
            Assert.Equal(new[] { 1, 2 }, await RedisHelper.Instance.GetAsync(asyncKey, asyncLoader, expiry));
            // The second call finds the cached array, so the loader runs once.
            Assert.Equal(1, calls);

            var key = NewKey();
            Func<int[]> loader = () => { calls++; return new[] { 3 }; };
            Assert.Equal(new[] { 3 }, await RedisHelper.Instance.GetAsync(key, loader, expiry));
            // The synchronous Get reads the value GetAsync stored, so the sync loader also runs
            // only once.
            Assert.Equal(new[] { 3 }, RedisHelper.Instance.Get(key, loader, expiry));
            Assert.Equal(2, calls);

            // A stored empty array or object counts as a miss.
            await RedisHelper.Instance.Set(key, "[]");
            Assert.Equal(new[] { 3 }, RedisHelper.Instance.Get(key, loader, expiry));
            await RedisHelper.Instance.Set(key, "{}");
            Assert.Equal(new[] { 3 }, await RedisHelper.Instance.GetAsync(key, loader, expiry));
            Assert.Equal(4, calls);
            // Each miss reruns the loader and stores its result as JSON, so "{}" is replaced by
            // "[3]".
            Assert.Equal("[3]", await RedisHelper.Instance.Get(key));
        }

        [Fact]
        public async Task JsonDocuments_SetThenGetWholeOrPart()
        {
            var key = NewKey();
            Assert.True(await RedisHelper.Instance.SetJson(key, "{\"a\":1,\"b\":[\"x\"]}", "$"));
            // Comparing parsed trees makes the check independent of how the server formats the
            // returned text.
            Assert.True(JToken.DeepEquals(JToken.Parse("{\"a\":1,\"b\":[\"x\"]}"), JToken.Parse(await RedisHelper.Instance.GetJson(key))));
            // A JSONPath query returns its matches as an array, so "$.a" gives "[1]".
            Assert.Equal("[1]", await RedisHelper.Instance.GetJson(key, "$.a"));
        }

        /// <summary>
        /// Null, empty text, an empty array or object, and the JSON literals "" and null all count
        /// as empty; a container holding anything, even a null member, does not.
        /// </summary>
        [Theory]
        [InlineData(null, true)]
        [InlineData("", true)]
        [InlineData("[]", true)]
        [InlineData("{}", true)]
        [InlineData("\"\"", true)]
        [InlineData("null", true)]
        [InlineData("[0]", false)]
        [InlineData("{\"a\":null}", false)]
        public void JsonIsNullOrEmpty_CoversEveryEmptyForm(string json, bool expected)
        {
            Assert.Equal(expected, RedisHelper.Instance.JsonIsNullOrEmpty(json));
        }
    }
}
