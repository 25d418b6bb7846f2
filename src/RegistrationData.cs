using System;

/// <summary>
/// Each getter and setter pair shares one overloaded name.
/// </summary>
public class RegistrationData
{
    public int VersionMajor()
    {
        return this.versionMajor;
    }

    public void VersionMajor(int value)
    {
        this.versionMajor = value;
    }

    public int VersionMinor()
    {
        return this.versionMinor;
    }

    public void VersionMinor(int value)
    {
        this.versionMinor = value;
    }

    public int VersionBuild()
    {
        return this.versionBuild;
    }

    public void VersionBuild(int value)
    {
        this.versionBuild = value;
    }

    public string ProductName()
    {
        return this.productName;
    }

    public void ProductName(string value)
    {
        this.productName = value;
    }

    public string CustomerName()
    {
        return this.customerName;
    }

    public void CustomerName(string value)
    {
        this.customerName = value;
    }

    public string CustomerEmail()
    {
        return this.customerEmail;
    }

    public void CustomerEmail(string value)
    {
        this.customerEmail = value;
    }

    public DateTime StartDate()
    {
        return this.startDate;
    }

    public void StartDate(DateTime value)
    {
        this.startDate = value;
    }

    public DateTime EndDate()
    {
        return this.endDate;
    }

    public void EndDate(DateTime value)
    {
        this.endDate = value;
    }

    public string LicenseCode()
    {
        return this.licenseCode;
    }

    public void LicenseCode(string value)
    {
        this.licenseCode = value;
    }

    public bool IsTrial()
    {
        return this.isTrial;
    }

    public void IsTrial(bool value)
    {
        this.isTrial = value;
    }

    public int UserCount()
    {
        return this.userCount;
    }

    public void UserCount(int value)
    {
        this.userCount = value;
    }

    /// <summary>
    /// This write order is the stored format. ReadFrom must match it field for field, and
    /// subclasses append after it, so inserting or reordering fields breaks data already written.
    /// </summary>
    public virtual void WriteTo(BinaryBuffer buffer)
    {
        buffer.WriteInt32(this.VersionMajor());
        buffer.WriteInt32(this.VersionMinor());
        buffer.WriteInt32(this.VersionBuild());
        buffer.WriteString(this.ProductName());
        buffer.WriteString(this.CustomerName());
        buffer.WriteString(this.CustomerEmail());
        buffer.WriteDateTime(this.StartDate());
        buffer.WriteDateTime(this.EndDate());
        buffer.WriteString(this.LicenseCode());
        buffer.WriteBool(this.IsTrial());
        buffer.WriteInt32(this.UserCount());
    }

    /// <summary>
    /// The reads mirror WriteTo exactly. A buffer from a different field order is misread without
    /// notice as long as the types line up.
    /// </summary>
    public virtual void ReadFrom(BinaryBuffer buffer)
    {
        this.VersionMajor(buffer.ReadInt32());
        this.VersionMinor(buffer.ReadInt32());
        this.VersionBuild(buffer.ReadInt32());
        this.ProductName(buffer.ReadString());
        this.CustomerName(buffer.ReadString());
        this.CustomerEmail(buffer.ReadString());
        this.StartDate(buffer.ReadDateTime());
        this.EndDate(buffer.ReadDateTime());
        this.LicenseCode(buffer.ReadString());
        this.IsTrial(buffer.ReadBool());
        this.UserCount(buffer.ReadInt32());
    }

    private int versionMajor;

    private int versionMinor;

    private int versionBuild;

    /// <summary>
    /// Dates not yet set are DateTime.MinValue and are written as such.
    /// </summary>
    private DateTime startDate;

    private DateTime endDate;

    private bool isTrial;

    private int userCount;

    /// <summary>
    /// The strings start empty rather than null, so an object that was never filled still writes
    /// four strings. Only a setter given null changes that.
    /// </summary>
    private string productName = string.Empty;

    private string customerName = string.Empty;

    private string customerEmail = string.Empty;

    private string licenseCode = string.Empty;
}
