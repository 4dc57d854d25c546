/*
 * Holds seven static predicates that test Placeholder objects, kept in the partial ActionToolMenu
 * class and shared by all its instances.
 */
using braroMex.braroMexCore.Classes;

namespace braroMex.IXVIVEL.Utility
{
    public partial class ActionToolMenu
    {
        /// <summary>
        /// Each field starts null, so invoking one before it is assigned throws a
        /// NullReferenceException.
        /// </summary>
        private static System.Predicate<Placeholder> placeholderFilter1;
        private static System.Predicate<Placeholder> placeholderFilter2;
        private static System.Predicate<Placeholder> placeholderFilter3;
        private static System.Predicate<Placeholder> placeholderFilter4;
        private static System.Predicate<Placeholder> placeholderFilter5;
        private static System.Predicate<Placeholder> placeholderFilter6;
        private static System.Predicate<Placeholder> placeholderFilter7;
    }
}
