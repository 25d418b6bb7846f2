using System;

public sealed class TrialPolicy
{
    public static DateTime GetStartDate()
    {
        return TrialPolicy.startDate;
    }

    public static DateTime GetEndDate()
    {
        return TrialPolicy.endDate;
    }

    public static int GetMaxCount()
    {
        return TrialPolicy.maxCount;
    }

    private static readonly DateTime startDate = new DateTime(2020, 1, 1);

    private static readonly DateTime endDate = TrialPolicy.GetStartDate().AddDays(32767.0);

    private static readonly int maxCount = int.MaxValue;
}
