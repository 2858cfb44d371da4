/*
 * Static wrappers over the application-wide HttpRuntime.Cache: one lookup, three Insert overloads
 * that differ only in expiration policy, and removal of either one key or every key. All of these
 * calls share that single process-wide cache, so any other code that uses HttpRuntime.Cache sees
 * the keys set here.
 */
using System;
using System.Web;
using System.Web.Caching;
using System.Collections;
namespace CalraNor.Common
{
    public class CacheHelper
    {
        /// <summary>
        /// 获得缓存
        /// </summary>
        /// <param name="CacheKey"></param>
        /// <returns></returns>
        public static object GetCache(string CacheKey)
        {
            System.Web.Caching.Cache objCache = HttpRuntime.Cache;
            // The indexer yields null when the key is absent or has already expired.
            return objCache[CacheKey];
        }

        /// <summary>
        /// 添加无失效时间缓存
        /// </summary>
        /// <param name="CacheKey"></param>
        /// <param name="objObject"></param>
        public static void SetCache(string CacheKey, object objObject)
        {
            System.Web.Caching.Cache objCache = HttpRuntime.Cache;
            // Insert replaces any existing entry under the same key. With no expiration arguments,
            // the item stays until it is removed or the cache evicts it.
            objCache.Insert(CacheKey, objObject);
        }

        /// <summary>
        /// 添加相对过期时间缓存
        /// </summary>
        /// <param name="CacheKey"></param>
        /// <param name="objObject"></param>
        /// <param name="Timeout"></param>
        public static void SetCache(string CacheKey, object objObject, TimeSpan Timeout)
        {
            System.Web.Caching.Cache objCache = HttpRuntime.Cache;
            // This is sliding expiration. Because the absolute time is DateTime.MaxValue, the item
            // lives until Timeout passes with no access, for example 10 minutes after its last
            // read. NotRemovable keeps it from being evicted under memory pressure.
            objCache.Insert(CacheKey, objObject, null, DateTime.MaxValue, Timeout, System.Web.Caching.CacheItemPriority.NotRemovable, null);
        }

        /// <summary>
        /// 添加绝对时间过期缓存
        /// Cache.NoSlidingExpiration:指定此 Item 不使用可调过期。
        /// (无绝对过期时间设置DateTime.MaxValue)
        /// </summary>
        /// <param name="CacheKey"></param>
        /// <param name="objObject"></param>
        /// <param name="absoluteExpiration"></param>
        /// <param name="slidingExpiration"></param>
        public static void SetCache(string CacheKey, object objObject, System.DateTime absoluteExpiration, TimeSpan slidingExpiration)
        {
            System.Web.Caching.Cache objCache = HttpRuntime.Cache;
            // Insert throws ArgumentException when both a real absolute time and a nonzero sliding
            // span are given, so one of them must be Cache.NoAbsoluteExpiration or
            // Cache.NoSlidingExpiration.
            objCache.Insert(CacheKey, objObject, null, absoluteExpiration,
                slidingExpiration);
        }

        /// <summary>
        /// 清除指定CacheKey的Cache
        /// </summary>
        /// <param name="CacheKey"></param>
        public static void RemoveAllCache(string CacheKey)
        {
            System.Web.Caching.Cache _cache = HttpRuntime.Cache;
            // Only the given key is removed, and a key that is not present is ignored.
            _cache.Remove(CacheKey);
        }

        /// <summary>
        /// 清除所有Cache
        /// </summary>
        public static void RemoveAllCache()
        {
            Cache _cache = HttpRuntime.Cache;
            IDictionaryEnumerator CacheEnum = _cache.GetEnumerator();
            while (CacheEnum.MoveNext())
            {
                // Each enumerated key is removed through its string form.
                _cache.Remove(CacheEnum.Key.ToString());
            }
        }
    }
}
