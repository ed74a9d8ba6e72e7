/*
 * Wraps an equality delegate and a hash delegate into an IEqualityComparer, so sets, dictionaries
 * and LINQ operators can compare objects by ad-hoc rules.
 */
using System;
using System.Collections.Generic;

namespace Telrovik.Client.Extensions
{
    internal static class EqualityExtensions
    {
        public static EqualityComparer<T> GetQualityComparer<T>(Func<T, T, bool> equalityComparer, Func<T, int> hashcodeGenerator)
        {
            return new EqualityComparer<T>(equalityComparer, hashcodeGenerator);
        }

        public class EqualityComparer<T> : IEqualityComparer<T>
        {
            private readonly Func<T, T, bool> equalityComparer;
            private readonly Func<T, int> hashcodeGenerator;

            public EqualityComparer(Func<T, T, bool> equalityComparer, Func<T, int> hashcodeGenerator)
            {
                // Null delegates fail here instead of at the first comparison.
                this.equalityComparer = equalityComparer ?? throw new ArgumentNullException(nameof(equalityComparer));
                this.hashcodeGenerator = hashcodeGenerator ?? throw new ArgumentNullException(nameof(hashcodeGenerator));
            }
            public bool Equals(T x, T y) => equalityComparer(x, y);

            /// <summary>
            /// Objects the equality delegate treats as equal must get equal hashes, or hash-based
            /// collections will not find the match.
            /// </summary>
            public int GetHashCode(T obj) => hashcodeGenerator(obj);
        }
    }
}
