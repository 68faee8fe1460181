using System;

namespace VelnoLia.Infrastructure.Cookies
{
    /// <summary>
    /// Wrapper class for setting and/or getting Cookies using ICookie.
    /// </summary>
    public interface ICookieManager
    {
        /// <summary>
        /// Gets the specified value from the cookie.
        /// </summary>
        /// <typeparam name="T">The type of object to return.</typeparam>
        /// <param name="key">The key to check and return.</param>
        T Get<T>(string key);

        /// <summary>
        /// Retrieves or creates the specified value from the cookie.
        /// </summary>
        /// <typeparam name="T">The type of object to return.</typeparam>
        /// <param name="key">The key to check and return.</param>
        /// <param name="acquirer">A Func to set an initial value to.</param>
        /// <param name="expireTime">The amount of days it will last until it expires.</param>
        T GetOrSet<T>(string key, Func<T> acquirer, int? expireTime = null);

        /// <summary>
        /// Retrieves or creates the specified value from the cookie.
        /// </summary>
        /// <typeparam name="T">The type of object to return.</typeparam>
        /// <param name="key">The key to check and return.</param>
        /// <param name="acquirer">A Func to set an initial value to.</param>
        /// <param name="expireDateTime">The DateTime it will last until it expires.</param>
        T GetOrSet<T>(string key, Func<T> acquirer, DateTime? expireDateTime);

        /// <summary>
        /// Sets the specified value by the key until a number of days.
        /// </summary>
        /// <typeparam name="T">The type of object to set.</typeparam>
        /// <param name="key">The key of the value to set.</param>
        /// <param name="value">The value to set.</param>
        /// <param name="expireTimeInDays">The amount of days to expire in.</param>
        void Set<T>(string key, T value, int? expireTimeInDays = null);

        /// <summary>
        /// Sets the specified value by the key until a number of days.
        /// </summary>
        /// <typeparam name="T">The type of object to set.</typeparam>
        /// <param name="key">The key of the value to set.</param>
        /// <param name="value">The value to set.</param>
        /// <param name="expireDateTime">The DateTime to expire when set.</param>
        void Set<T>(string key, T value, DateTime? expireDateTime);

        /// <summary>
        /// Contains the specified key.
        /// </summary>
        /// <param name="key">The key to search for.</param>
        bool Contains(string key);

        /// <summary>
        /// Removes the value with the specified key from the cache.
        /// </summary>
        /// <param name="key">The key to remove.</param>
        void Remove(string key);
    }
}
