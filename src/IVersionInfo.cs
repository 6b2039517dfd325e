/*
 * Declares a contract for reporting a version string and a build string.
 */
namespace UTMTool2
{
    public interface IVersionInfo
    {
        string GetVersion();
        string GetBuild();
    }
}
