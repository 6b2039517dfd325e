namespace UTMTool2
{
    /// <summary>
    /// Version and build of the app's own assembly (Major.Minor and the build number).
    /// </summary>
    public class VersionInfo : IVersionInfo
    {
        private readonly System.Version _version = typeof(VersionInfo).Assembly.GetName().Version;

        public string GetVersion()
        {
            return _version.ToString(2);
        }

        public string GetBuild()
        {
            return _version.Build.ToString();
        }
    }
}
