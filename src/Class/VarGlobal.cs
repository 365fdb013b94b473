using System.Configuration;

namespace SoftwareApotek.Class
{
    /// <summary>
    /// Settings from the exe's App.config. Constring is the main database; Constring2 holds the
    /// copy of the sales.
    /// </summary>
    public static class VarGlobal
    {
        public static string Constring = ConfigurationManager.ConnectionStrings["Constring"].ConnectionString;
        public static string Constring2 = ConfigurationManager.ConnectionStrings["Constring2"].ConnectionString;
        public static string Operator = ConfigurationManager.AppSettings["Operator"];
    }
}
