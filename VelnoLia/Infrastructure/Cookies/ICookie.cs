using System;
using System.Collections.Generic;

namespace VelnoLia.Infrastructure.Cookies
{
    /// <summary>
    /// Wrapper interface for HttpCookie or similar variables.
    /// </summary>
    public interface ICookie
    {
        /// <summary>
        /// Gets the keys on this <see cref="ICookie"/>
        /// </summary>
        /// <value>
        /// The keys.
        /// </value>
        ICollection<string> Keys { get; }

        /// <summary>
        /// Gets the value of the cookie.
        /// </summary>
        /// <param name="key">The key.</param>
        string Get(string key);

        /// <summary>
        /// Creates a cookie and sets the given value until X amount of days has passed.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="value">The value.</param>
        /// <param name="expireTimeInDays">The amount of days to expire in.</param>
        void Set(string key, string value, int? expireTimeInDays);

        /// <summary>
        /// Creates a cookie and sets the given value until a specific day has been reached.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="value">The value.</param>
        /// <param name="expireDateTime">The DateTime to where the cookie will last.</param>
        void Set(string key, string value, DateTime? expireDateTime);

        /// <summary>
        /// Creates a cookie based on <see cref="CookieOptions"/>.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="value">The value.</param>
        /// <param name="cookieOptions">Any cookie options.</param>
        void Set(string key, string value, CookieOptions cookieOptions);

        /// <summary>
        /// Determines whether the cookie contains the given key.
        /// </summary>
        /// <param name="key">The <see cref="ICookie"/>.</param>
        /// <returns>
        ///   <c>true</c> if contains the specified key; otherwise, <c>false</c>.
        /// </returns>
        bool Contains(string key);

        /// <summary>
        /// Deletes the specified key.
        /// </summary>
        /// <param name="key">The <see cref="ICookie"/> to delete them from.</param>
        void Remove(string key);
    }
}
