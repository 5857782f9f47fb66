using System.Reflection;

namespace AlsaZo.Utility
{
    /// <summary>
    /// Access to the application information
    /// </summary>
    public class AssemblyInfoAccessor
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public AssemblyInfoAccessor()
        {
        }

        /// <summary>
        /// Product name
        /// </summary>
        public static string ProductName
        {
            get
            {
                // GetExecutingAssembly is the assembly containing this class, and false means
                // attributes inherited from base types are not searched.
                object[] aattribs = System.Reflection.Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyProductAttribute),
                    false);
                // With no product attribute the result is an empty string rather than null.
                return (aattribs.Length == 0) ? "" : ((AssemblyProductAttribute)aattribs[0]).Product;
            }
        }

        /// <summary>
        /// Full version string of the form, #major#.#minor#.#revision#.#build#
        /// </summary>
        public static string FullVersion
        {
            get
            {
                return System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
            }
        }

        /// <summary>
        /// Three digits version string of the form, #major#.#minor#.#build#
        /// </summary>
        public static string Version
        {
            get
            {
                System.Version v = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;
                return string.Format("{0}.{1}.{2}", v.Major, v.Minor, v.Build);
            }
        }

        /// <summary>
        /// Copyright aviso string
        /// </summary>
        public static string Copyright
        {
            get
            {
                object[] aattribs = System.Reflection.Assembly.GetExecutingAssembly().GetCustomAttributes(
                    typeof(AssemblyCopyrightAttribute), false);
                return (aattribs.Length == 0) ? "" : ((AssemblyCopyrightAttribute)aattribs[0]).Copyright;
            }
        }

        /// <summary>
        /// Company name string
        /// </summary>
        public static string CompanyName
        {
            get
            {
                object[] aattribs = System.Reflection.Assembly.GetExecutingAssembly().GetCustomAttributes(
                    typeof(AssemblyCompanyAttribute), false);
                // Returns an empty string when the assembly has no company attribute.
                return (aattribs.Length == 0) ? "" : ((AssemblyCompanyAttribute)aattribs[0]).Company;
            }
        }
    }
}
