using System;

public sealed class AppVersion
{
    /// <summary>
    /// Revision is never assigned here, so it stays 0 and ToString gives "major.minor.build.0".
    /// </summary>
    public AppVersion(int major, int minor, int build)
    {
        this.major = major;
        this.minor = minor;
        this.build = build;
    }

    public AppVersion(int major, int minor, int build, int revision)
    {
        this.major = major;
        this.minor = minor;
        this.build = build;
        this.revision = revision;
    }

    /// <summary>
    /// System.Version reports -1 for an unset build or revision, and that -1 is copied unchanged,
    /// e.g. new Version(1, 2) prints as "1.2.-1.-1".
    /// </summary>
    public AppVersion(Version version)
    {
        this.major = version.Major;
        this.minor = version.Minor;
        this.build = version.Build;
        this.revision = version.Revision;
    }

    public AppVersion(AppVersion version)
    {
        this.major = version.Major();
        this.minor = version.Minor();
        this.build = version.Build();
        this.revision = version.Revision();
    }

    public int Major()
    {
        return this.major;
    }

    public int Minor()
    {
        return this.minor;
    }

    public int Build()
    {
        return this.build;
    }

    public int Revision()
    {
        return this.revision;
    }

    public override string ToString()
    {
        return string.Format("{0}.{1}.{2}.{3}", new object[]
        {
            this.Major(),
            this.Minor(),
            this.Build(),
            this.Revision()
        });
    }

    private readonly int major;

    private readonly int minor;

    private readonly int build;

    private readonly int revision;
}
