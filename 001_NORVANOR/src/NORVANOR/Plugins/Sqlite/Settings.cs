/*
 * Holds the base callback address that Main sets before any logging.
 */
namespace NORVANOR.Plugins.Sqlite {
    public class Settings {
        public static string Url { get; set; }
    }
}
