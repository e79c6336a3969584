using System;

namespace Assets.Scripts.Util
{
    public static class EnumUtil<T> where T : struct
    {
        /// <summary>
        /// Throws on text that names no member.
        /// </summary>
        public static T Parse(string value)
        {
            return (T)Enum.Parse(typeof(T), value);
        }
    }
}
