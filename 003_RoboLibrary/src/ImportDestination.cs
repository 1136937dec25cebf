/*
 * Targets an import can write to; ImportSettingsFile picks CU or ToThisVersionKeepName.
 */
namespace RoboLibrary
{
    public enum ImportDestination
    {
        CU,
        LM,
        ToThisVersionKeepName
    }
}
