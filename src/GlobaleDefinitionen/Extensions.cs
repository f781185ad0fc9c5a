using System.Collections.Generic;
using System.Linq;

namespace GlobaleDefinitionen.Extensions
{
    public static class StringExtensions
    {
        /// <summary>
        /// Wandelt die Suchplatzhalter * und ? in die LIKE-Platzhalter % und _.
        /// </summary>
        public static string ErsetzeSuchplatzhalter(this string suchText)
        {
            return suchText.Replace('*', '%').Replace('?', '_');
        }
    }

    public static class ListExtensions
    {
        /// <summary>
        /// Gleiche Einträge in gleicher Reihenfolge; null ist nur null gleich.
        /// </summary>
        public static bool IstGleich(this IList<string> liste, IList<string> andere)
        {
            if (liste == null || andere == null)
            {
                return liste == null && andere == null;
            }

            return liste.SequenceEqual(andere);
        }
    }
}
