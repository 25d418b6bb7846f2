using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Globalization;
using System.Resources;

[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
[DebuggerNonUserCode]
internal sealed class ResourceStrings
{
	private static ResourceManager resourceManager;

	private static CultureInfo culture;

	internal ResourceStrings()
	{
	}

	internal static ResourceManager GetResourceManager()
	{
		if (resourceManager == null)
		{
			resourceManager = new ResourceManager(StringTable.Get(510253304), typeof(ResourceStrings).Assembly);
		}
		return resourceManager;
	}

	internal static CultureInfo GetCulture()
	{
		return culture;
	}

	internal static void SetCulture(CultureInfo value)
	{
		culture = value;
	}
}
