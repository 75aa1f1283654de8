// Stand-in for UserClassLibrary, which no package registry serves: the members the program calls.
namespace UserClassLibrary
{
    public static class ConvertHelper
    {
        /// <summary>
        /// The value as text; null gives "".
        /// </summary>
        public static string GetString(object value)
        {
            return value == null ? "" : value.ToString();
        }
    }
}
