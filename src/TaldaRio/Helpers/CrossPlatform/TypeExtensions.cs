using System;

namespace TaldaRio.Helpers.CrossPlatform
{
    public static class TypeExtensions
    {
        /// <summary>
        /// Type.IsAssignableFrom in one form for every platform's reflection API.
        /// </summary>
        public static bool IsAssignableFromX(this Type type, Type other)
        {
            return type.IsAssignableFrom(other);
        }
    }
}
