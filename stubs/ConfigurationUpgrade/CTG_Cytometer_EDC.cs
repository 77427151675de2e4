// Stand-in for the outside library CTG_Cytometer_EDC: only the two switches the upgrade program sets.
namespace CTG_Cytometer_EDC
{
    public static class CTG_CytometerConfigDeploymentSetting
    {
        public static bool NeedCreateDirectory;
    }

    public static class CTG_MergeLog
    {
        public static bool IsNeedLog;
    }
}
