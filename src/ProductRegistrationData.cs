public sealed class ProductRegistrationData : RegistrationData
{
    private string productCode;

    public string ProductCode()
    {
        return this.productCode;
    }

    public void ProductCode(string value)
    {
        this.productCode = value;
    }

    /// <summary>
    /// Only a code of exactly 8 characters is split, e.g. "ABCD&lt;--&gt;EFGH"; null or any other
    /// length gives empty.
    /// </summary>
    public string FormattedProductCode()
    {
        if (this.ProductCode() == null || this.ProductCode().Length != 8)
        {
            return string.Empty;
        }
        return this.ProductCode().Substring(0, 4) + "<-->" + this.ProductCode().Substring(4, 4);
    }

    /// <summary>
    /// The product code follows every base field, so ReadFrom must read the base first.
    /// </summary>
    public override void WriteTo(BinaryBuffer buffer)
    {
        base.WriteTo(buffer);
        buffer.WriteString(this.ProductCode());
    }

    public override void ReadFrom(BinaryBuffer buffer)
    {
        base.ReadFrom(buffer);
        this.ProductCode(buffer.ReadString());
    }
}
