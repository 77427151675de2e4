// Stand-in for the outside library Common: only the string resource the upgrade program reads.
namespace Common
{
    public static class StringResource
    {
        public static string Upgrade_ConfigurationPath
        {
            get
            {
                return "-ConfigurationPath";
            }
        }
    }
}
